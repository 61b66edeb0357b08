/*
 * Produces label texts for pie points and series by resolving chart objects back to axis points in
 * the view model's multidimensional data. The base controller takes an axis point from a point's
 * or series' Tag, slices the data first by series and then by point, and reads the display text
 * for the series' value data member. Argument text is delegated to the data controller. Three
 * subclasses add nothing over the base. The only-series controller instead treats each point's
 * Argument as an index into the value data members, labelling points with measure names and values
 * from the series slice.
 */
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Charts;
namespace DevExpress.DashboardXpf {
	class PieLabelControllerBase {
		protected PieItemViewModelXpf PieViewModel { get; private set; }
		protected MultiDimensionalData Data { get { return PieViewModel.DataInfo.MDData; } }
		AxisPoint GetAxisPoint(object value) {
			// Accepts either a PiePointItem, whose AxisPoint is used, or an AxisPoint itself;
			// anything else, including null, yields null.
			return (value as PiePointItem).Return(x => x.AxisPoint, () => value as AxisPoint);
		}
		public PieLabelControllerBase(PieItemViewModelXpf viewModel) {
			this.PieViewModel = viewModel;
		}
		public virtual string GetSeriesPointArgumentText(object component, string separator) {
			AxisPoint axisPoint = GetAxisPoint(component);
			return PieViewModel.DataController.GetSeriesPointArgumentText(axisPoint, separator);
		}
		protected AxisPoint GetAxisPointFromSeries(Series series) {
			AxisPoint axisPoint = GetAxisPoint(series.Tag);
			// A series tag may hold a PieSeriesItem rather than an axis point; its Tag then
			// supplies the point, and if neither form matches the result stays null.
			if (axisPoint == null)
				axisPoint = (series.Tag as PieSeriesItem).Return(x => x.Tag, () => null);
			return axisPoint;
		}
		public virtual string[] GetSeriesPointDisplayTexts(Series series, SeriesPoint seriesPoint) {
			AxisPoint seriesAxisPoint = GetAxisPointFromSeries(series);
			// An unresolvable series yields an empty label array instead of failing.
			if (seriesAxisPoint == null)
				return new string[] { };
			AxisPoint pointAxisPoint = GetAxisPoint(seriesPoint.Tag);
			MultiDimensionalData seriesData = Data.GetSlice(seriesAxisPoint).GetSlice(pointAxisPoint);
			MeasureDescriptor measureDescriptor = seriesData.GetMeasureDescriptorByID(series.ValueDataMember);
			return new string[] { seriesData.GetValue(measureDescriptor).DisplayText };
		}
	}
	class PieArgumentsAndSeriesLabelController : PieLabelControllerBase {
		public PieArgumentsAndSeriesLabelController(PieItemViewModelXpf viewModel) : base(viewModel) { }
	}
	class PieElementSelectionEnabledLabelController : PieLabelControllerBase {
		public PieElementSelectionEnabledLabelController(PieItemViewModelXpf viewModel) : base(viewModel) { }
	}
	class PieOnlyArgumentsLabelController : PieLabelControllerBase {
		public PieOnlyArgumentsLabelController(PieItemViewModelXpf viewModel) : base(viewModel) { }
	}
	class PieOnlySeriesLabelController : PieLabelControllerBase {
		public PieOnlySeriesLabelController(PieItemViewModelXpf viewModel) : base(viewModel) { }
		public override string[] GetSeriesPointDisplayTexts(Series series, SeriesPoint seriesPoint) {
			AxisPoint seriesAxisPoint = GetAxisPointFromSeries(series);
			PiePointItem point = seriesPoint.Tag as PiePointItem;
			if (seriesAxisPoint == null || point == null)
				return new string[] { };
			// Argument is unboxed to int and used as an index, so Argument 1 selects the second
			// value data member; a non-int Argument throws on the cast.
			MeasureDescriptor measureDescriptor = Data.GetMeasureDescriptorByID(this.PieViewModel.ViewModel.ValueDataMembers[(int)point.Argument]);
			return new string[] { Data.GetSlice(seriesAxisPoint).GetValue(measureDescriptor).DisplayText };
		}
		public override string GetSeriesPointArgumentText(object component, string separator) {
			PiePointItem point = component as PiePointItem;
			if (point == null)
				return string.Empty;
			return Data.GetMeasureDescriptorByID(this.PieViewModel.ViewModel.ValueDataMembers[(int)point.Argument]).Name;
		}
	}
}
