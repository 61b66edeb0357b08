// Stand-in for the vendor core's pie data controllers (DashboardCommon.Viewer): one pie per series
// axis point and measure, slices by argument point (or by measure when the measures are the
// arguments). Only the members src/ calls.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardCommon.ViewModel;

namespace DevExpress.DashboardCommon.Viewer {
	public abstract class PieViewerDataControllerBase : ChartViewerDataControllerBase {
		readonly PieDashboardItemViewModel viewModel;
		protected PieViewerDataControllerBase(PieDashboardItemViewModel viewModel, MultiDimensionalData data, ChartSeriesConfiguratorCache configuratorCache, IDictionary<string, IList> drillDownState, bool isDesignMode)
			: base(viewModel, data, configuratorCache, drillDownState, isDesignMode) {
			this.viewModel = viewModel;
		}
		protected PieDashboardItemViewModel ViewModel { get { return viewModel; } }
		protected string[] ValueDataMembers { get { return viewModel.ValueDataMembers ?? new string[0]; } }
		/// <summary>
		/// The value column of each pie made for a series point.
		/// </summary>
		public virtual string[] GetAllValueDataMembers() {
			return ValueDataMembers;
		}
		/// <summary>
		/// The title of each pie made for the series point, in GetAllValueDataMembers order: the
		/// series point's texts, with the measure's name added when it tells the pies apart.
		/// </summary>
		public virtual string[] GetValueDisplayNames(AxisPoint seriesPoint) {
			string seriesText = seriesPoint == null ? string.Empty : string.Join(" - ", GetRootPathDisplayTexts(seriesPoint));
			string[] members = ValueDataMembers;
			return members.Select(member => {
				MeasureDescriptor measure = Data.GetMeasureDescriptorByID(member);
				string measureName = measure != null ? measure.Name : member;
				if(string.IsNullOrEmpty(seriesText))
					return measureName;
				return members.Length > 1 ? seriesText + " - " + measureName : seriesText;
			}).ToArray();
		}
		/// <summary>
		/// Slices are colored by argument point.
		/// </summary>
		public override Color GetColor(ISeries series, AxisPoint argumentPoint, object tag) {
			if(argumentPoint == null || argumentPoint.Parent == null)
				return ViewerPalette.GetColor(Data, 0);
			return ViewerPalette.GetColor(Data, GetArgumentAxisPoints().IndexOf(argumentPoint));
		}
	}

	/// <summary>
	/// Pies with arguments and without series dimensions: one pie per measure.
	/// </summary>
	public class PieViewerOnlyArgumentsDataController : PieViewerDataControllerBase {
		public PieViewerOnlyArgumentsDataController(PieDashboardItemViewModel viewModel, MultiDimensionalData data, ChartSeriesConfiguratorCache configuratorCache, IDictionary<string, IList> drillDownState, bool isDesignMode)
			: base(viewModel, data, configuratorCache, drillDownState, isDesignMode) {
		}
	}

	/// <summary>
	/// Pies with arguments and series dimensions: one pie per series point and measure.
	/// </summary>
	public class PieViewerArgumentsAndSeriesDataController : PieViewerDataControllerBase {
		public PieViewerArgumentsAndSeriesDataController(PieDashboardItemViewModel viewModel, MultiDimensionalData data, ChartSeriesConfiguratorCache configuratorCache, IDictionary<string, IList> drillDownState, bool isDesignMode)
			: base(viewModel, data, configuratorCache, drillDownState, isDesignMode) {
		}
	}

	/// <summary>
	/// Pies that show one element, a measure, at a time: per series point only the pie of the
	/// measure at the selected element index (the first when the index is out of range).
	/// </summary>
	public class PieViewerElementSelectionEnabledDataController : PieViewerDataControllerBase {
		public PieViewerElementSelectionEnabledDataController(PieDashboardItemViewModel viewModel, MultiDimensionalData data, ChartSeriesConfiguratorCache configuratorCache, IDictionary<string, IList> drillDownState, bool isDesignMode)
			: base(viewModel, data, configuratorCache, drillDownState, isDesignMode) {
		}
		int SelectedIndex {
			get {
				int index = ViewModel.ContentDescription != null ? ViewModel.ContentDescription.SelectedElementIndex : 0;
				return index >= 0 && index < ValueDataMembers.Length ? index : 0;
			}
		}
		public override string[] GetAllValueDataMembers() {
			return ValueDataMembers.Skip(SelectedIndex).Take(1).ToArray();
		}
		public override string[] GetValueDisplayNames(AxisPoint seriesPoint) {
			return base.GetValueDisplayNames(seriesPoint).Skip(SelectedIndex).Take(1).ToArray();
		}
	}

	/// <summary>
	/// Pies whose slices are the measures: one pie per series point, a row per measure (the row
	/// object is the measure's index in ValueDataMembers), the measure's name as the argument and
	/// its value in the "Value" column.
	/// </summary>
	public class PieViewerOnlySeriesDataController : PieViewerDataControllerBase {
		public const string ValueMember = "Value";
		public PieViewerOnlySeriesDataController(PieDashboardItemViewModel viewModel, MultiDimensionalData data, ChartSeriesConfiguratorCache configuratorCache, IDictionary<string, IList> drillDownState, bool isDesignMode)
			: base(viewModel, data, configuratorCache, drillDownState, isDesignMode) {
		}
		public override string[] GetAllValueDataMembers() {
			return new[] { ValueMember };
		}
		public override string[] GetValueDisplayNames(AxisPoint seriesPoint) {
			string seriesText = seriesPoint == null ? string.Empty : string.Join(" - ", GetRootPathDisplayTexts(seriesPoint));
			return new[] { string.IsNullOrEmpty(seriesText) ? string.Join(", ", ValueDataMembers.Select(GetMeasureName)) : seriesText };
		}
		string GetMeasureName(string measureId) {
			MeasureDescriptor measure = Data.GetMeasureDescriptorByID(measureId);
			return measure != null ? measure.Name : measureId;
		}
		public override ChartMultiDimensionalDataSourceBase GetDataSourceXPF(ISeries series, ChartSeriesTemplateViewModel seriesTemplate) {
			MultiDimensionalData seriesData = Data.GetSlice(series.Point);
			string[] members = ValueDataMembers;
			ChartMultiDimensionalDataSourceBase source = new ChartMultiDimensionalDataSourceBase(Enumerable.Range(0, members.Length).Cast<object>(), row => ViewerPalette.GetColor(Data, (int)row));
			source.AddColumn(ArgumentMember, typeof(string), row => GetMeasureName(members[(int)row]));
			source.AddColumn(ValueMember, typeof(object), row => {
				MeasureDescriptor measure = Data.GetMeasureDescriptorByID(members[(int)row]);
				return measure == null ? null : seriesData.GetValue(measure).Value;
			});
			return source;
		}
	}
}
