// Stand-in for the vendor core's chart viewer layer (DashboardCommon.Viewer): series keys and
// configurators, label strings, the series data sources and the data controllers of charts,
// scatter charts and range filters. They read the "Argument" and "Series" axes of the
// multidimensional data. Only the members src/ calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardCommon.ViewModel;

namespace DevExpress.DashboardCommon.Viewer {
	/// <summary>
	/// Identifies one series: its series axis point, its value axis and its (first) value measure.
	/// </summary>
	public interface ISeries {
		object AxisY { get; }
		AxisPoint Point { get; }
		string ValueDataMember { get; }
	}

	/// <summary>
	/// The texts a point label is built from.
	/// </summary>
	public class ChartPointLabelStrings {
		public string Argument { get; set; }
		public string Series { get; set; }
		public string Value { get; set; }
		public string Percent { get; set; }
	}

	/// <summary>
	/// Knows how the values of one series template are shown in labels and crosshairs.
	/// </summary>
	public class ChartSeriesConfigurator {
		ChartSeriesConfigurator(ChartSeriesTemplateViewModel viewModel, string argumentDataMember, bool ignoreEmptyArgument) {
			ViewModel = viewModel;
			ArgumentDataMember = argumentDataMember;
			IgnoreEmptyArgument = ignoreEmptyArgument;
		}
		public static ChartSeriesConfigurator CreateInstance(ChartSeriesTemplateViewModel viewModel, string argumentDataMember, bool ignoreEmptyArgument) {
			return new ChartSeriesConfigurator(viewModel, argumentDataMember, ignoreEmptyArgument);
		}
		public ChartSeriesTemplateViewModel ViewModel { get; private set; }
		public string ArgumentDataMember { get; private set; }
		/// <summary>
		/// True when points with an empty argument are left out of the series.
		/// </summary>
		public bool IgnoreEmptyArgument { get; private set; }
		/// <summary>
		/// Range series show their two values in two labels; other series show one value.
		/// </summary>
		bool IsRange {
			get { return ViewModel.SeriesType == ChartSeriesViewModelType.RangeArea || ViewModel.SeriesType == ChartSeriesViewModelType.SideBySideRangeBar; }
		}
		/// <summary>
		/// The names of the values of a financial series, in DataMembers order; null for others.
		/// </summary>
		string[] FinancialValueNames {
			get {
				switch(ViewModel.SeriesType) {
					case ChartSeriesViewModelType.HighLowClose:
						return new[] { "High", "Low", "Close" };
					case ChartSeriesViewModelType.CandleStick:
					case ChartSeriesViewModelType.Stock:
						return new[] { "Open", "High", "Low", "Close" };
					default:
						return null;
				}
			}
		}
		public void SetSeriesName(object[] values, string seriesName, ChartPointLabelStrings firstStrings, ChartPointLabelStrings secondStrings) {
			firstStrings.Series = seriesName;
			secondStrings.Series = seriesName;
		}
		public void SetValueString(object[] values, string[] displayValues, ChartPointLabelStrings firstStrings, ChartPointLabelStrings secondStrings) {
			if(displayValues.Length == 0)
				return;
			if(IsRange && displayValues.Length > 1) {
				firstStrings.Value = displayValues[0];
				secondStrings.Value = displayValues[1];
				return;
			}
			string[] names = FinancialValueNames;
			string text = names != null ? JoinNamed(names, displayValues) : displayValues[0];
			firstStrings.Value = text;
			secondStrings.Value = text;
		}
		/// <summary>
		/// The value part of a crosshair line, appended to the series name: ": 10" for one value,
		/// ": 10 - 20" for a range, ": Open: 1, High: 2, ..." for a financial series and
		/// ": 10, Weight: 3" for a bubble.
		/// </summary>
		public string GetCrosshairValueString(string[] displayTexts) {
			if(displayTexts.Length == 0)
				return string.Empty;
			string[] names = FinancialValueNames;
			if(names != null)
				return ": " + JoinNamed(names, displayTexts);
			if(IsRange && displayTexts.Length > 1)
				return string.Format(": {0} - {1}", displayTexts[0], displayTexts[1]);
			if(ViewModel.SeriesType == ChartSeriesViewModelType.Bubble && displayTexts.Length > 1)
				return string.Format(": {0}, Weight: {1}", displayTexts[0], displayTexts[1]);
			return ": " + displayTexts[0];
		}
		static string JoinNamed(string[] names, string[] texts) {
			int count = Math.Min(names.Length, texts.Length);
			return string.Join(", ", Enumerable.Range(0, count).Select(i => names[i] + ": " + texts[i]));
		}
	}

	/// <summary>
	/// Builds label patterns whose placeholders are {0} argument, {1} series, {2} value and
	/// {3} percent.
	/// </summary>
	public static class ChartLabelsConfigurator {
		/// <summary>
		/// Null when labels show nothing.
		/// </summary>
		public static string ConstructPattern(PointLabelContentTypeEx contentType, ChartSeriesConfigurator configurator) {
			switch(contentType) {
				case PointLabelContentTypeEx.Argument:
					return "{0}";
				case PointLabelContentTypeEx.SeriesName:
					return "{1}";
				case PointLabelContentTypeEx.Value:
					return "{2}";
				case PointLabelContentTypeEx.Percent:
					return "{3}";
				case PointLabelContentTypeEx.ArgumentAndValue:
					return "{0}: {2}";
				case PointLabelContentTypeEx.SeriesAndValue:
					return "{1}: {2}";
				case PointLabelContentTypeEx.ArgumentAndPercent:
					return "{0}: {3}";
				case PointLabelContentTypeEx.ArgumentSeriesAndValue:
					return "{0}, {1}: {2}";
				case PointLabelContentTypeEx.ValueAndPercent:
					return "{2}, {3}";
				default:
					return null;
			}
		}
	}

	/// <summary>
	/// The configurator of each series, by series key.
	/// </summary>
	public class ChartSeriesConfiguratorCache : Dictionary<ISeries, ChartSeriesConfigurator> {
		/// <summary>
		/// Null when the series has none.
		/// </summary>
		public ChartSeriesConfigurator GetConfigurator(ISeries series) {
			ChartSeriesConfigurator configurator;
			return series != null && TryGetValue(series, out configurator) ? configurator : null;
		}
	}

	/// <summary>
	/// The points of one series: one row per row object (an argument axis point, or for pies whose
	/// slices are measures, the measure's index), with an argument column, value columns and an
	/// integer ARGB "Color" column.
	/// </summary>
	public class ChartMultiDimensionalDataSourceBase : MultiDimensionalDataSourceBase {
		/// <summary>
		/// The argument value of a point with an empty argument when empty arguments are left out;
		/// the series filters points with this argument away.
		/// </summary>
		public const string EmptyArgumentValue = "D86D8A6C-0D87-4CA4-9C15-3356A83699B5";
		public const string ColorMember = "Color";
		readonly Func<object, Color> getColor;
		internal ChartMultiDimensionalDataSourceBase(IEnumerable<object> rows, Func<object, Color> getColor) : base(rows) {
			this.getColor = getColor;
			AddColumn(ColorMember, typeof(int), row => getColor(row).ToArgb());
		}
		/// <summary>
		/// The color of the first point; Color.Empty for a series without points.
		/// </summary>
		public Color GetFirstArgumentColor() {
			return Count > 0 ? getColor(this[0]) : Color.Empty;
		}
	}

	/// <summary>
	/// What every chart-like data controller does: reads the series and argument axes, names and
	/// colors series and builds their data sources.
	/// </summary>
	public abstract class ChartViewerDataControllerBase {
		public const string ArgumentAxisName = "Argument";
		public const string SeriesAxisName = "Series";
		public const string DefaultArgumentMember = "Argument";
		readonly ChartDashboardItemBaseViewModel viewModel;
		readonly MultiDimensionalData data;
		readonly ChartSeriesConfiguratorCache configuratorCache;
		protected ChartViewerDataControllerBase(ChartDashboardItemBaseViewModel viewModel, MultiDimensionalData data, ChartSeriesConfiguratorCache configuratorCache, IDictionary<string, IList> drillDownState, bool isDesignMode) {
			this.viewModel = viewModel;
			this.data = data;
			this.configuratorCache = configuratorCache;
		}
		protected MultiDimensionalData Data { get { return data; } }
		public bool IsEmpty { get { return data == null || data.IsEmpty; } }
		public ChartArgumentType ArgumentType {
			get { return viewModel.Argument != null ? viewModel.Argument.Type : ChartArgumentType.Categorical; }
		}
		protected string ArgumentMember {
			get { return viewModel.Argument != null && viewModel.Argument.SummaryArgumentMember != null ? viewModel.Argument.SummaryArgumentMember : DefaultArgumentMember; }
		}
		/// <summary>
		/// The points of the series dimension, or the series axis root (one series) when the item
		/// has no series dimension; empty when the data has no series axis.
		/// </summary>
		public virtual IEnumerable<AxisPoint> GetSeriesAxisPoints(string seriesMember) {
			return GetAxisPoints(SeriesAxisName, seriesMember);
		}
		/// <summary>
		/// The argument points in axis order: the points of the argument dimension, or the argument
		/// axis root when the item has no argument.
		/// </summary>
		protected IList<AxisPoint> GetArgumentAxisPoints() {
			return GetAxisPoints(ArgumentAxisName, viewModel.Argument != null ? viewModel.Argument.SummaryArgumentMember : null);
		}
		IList<AxisPoint> GetAxisPoints(string axisName, string dimensionId) {
			AxisPoint root = data == null ? null : data.GetAxisRoot(axisName);
			if(root == null)
				return new List<AxisPoint>();
			if(dimensionId == null)
				return new List<AxisPoint> { root };
			return root.GetAllAxisPoints(false).Where(p => p.Dimension.ID == dimensionId).ToList();
		}
		/// <summary>
		/// The display texts of the point's root path joined by the separator; empty for a root.
		/// </summary>
		public string GetSeriesPointArgumentText(AxisPoint axisPoint, string separator) {
			return axisPoint == null ? string.Empty : string.Join(separator, GetRootPathDisplayTexts(axisPoint));
		}
		public string[] GetRootPathDisplayTexts(AxisPoint axisPoint) {
			return axisPoint.RootPath.Select(p => p.DisplayText).ToArray();
		}
		public IList GetRootPathUniqueValues(AxisPoint axisPoint) {
			return axisPoint.RootPath.Select(p => p.UniqueValue).ToList();
		}
		/// <summary>
		/// The value the argument column holds for an argument point: for a categorical argument
		/// the point's path text (unique among the points), otherwise the point's value.
		/// </summary>
		protected virtual object GetArgumentValue(AxisPoint argumentPoint, bool ignoreEmptyArgument) {
			if(argumentPoint.Parent == null)
				return null;
			if(ignoreEmptyArgument && DashboardSpecialValues.IsNullValue(argumentPoint.Value))
				return ChartMultiDimensionalDataSourceBase.EmptyArgumentValue;
			if(ArgumentType == ChartArgumentType.Categorical)
				return GetSeriesPointArgumentText(argumentPoint, ", ");
			return argumentPoint.Value;
		}
		/// <summary>
		/// The display text of an argument value as the argument column holds it; the value's own
		/// text when no argument point has that value.
		/// </summary>
		public string GetArgumentDisplayText(object value) {
			foreach(AxisPoint point in GetArgumentAxisPoints()) {
				if(Equals(GetArgumentValue(point, false), value))
					return GetSeriesPointArgumentText(point, ", ");
			}
			return value == null ? string.Empty : value.ToString();
		}
		/// <summary>
		/// The unit an Auto numeric argument format resolves to: the largest unit the biggest
		/// argument value reaches.
		/// </summary>
		public DataItemNumericUnit GetArgumentDataItemNumericUnit() {
			ChartArgumentViewModel argument = viewModel.Argument;
			if(argument != null && argument.AxisXLabelFormat != null && argument.AxisXLabelFormat.NumericFormat != null && argument.AxisXLabelFormat.NumericFormat.Unit != DataItemNumericUnit.Auto)
				return argument.AxisXLabelFormat.NumericFormat.Unit;
			double max = 0;
			foreach(AxisPoint point in GetArgumentAxisPoints())
				if(point.Parent != null)
					max = Math.Max(max, Math.Abs(MultiDimensionalDataSourceBase.ToDouble(point.Value)));
			if(max >= 1e9)
				return DataItemNumericUnit.Billions;
			if(max >= 1e6)
				return DataItemNumericUnit.Millions;
			if(max >= 1e3)
				return DataItemNumericUnit.Thousands;
			return DataItemNumericUnit.Ones;
		}
		/// <summary>
		/// The data of one series: a row per argument point, the argument column, a column per
		/// value measure of the template (or the series' value measure without a template) and the
		/// color column.
		/// </summary>
		public virtual ChartMultiDimensionalDataSourceBase GetDataSourceXPF(ISeries series, ChartSeriesTemplateViewModel seriesTemplate) {
			ChartSeriesConfigurator configurator = configuratorCache.GetConfigurator(series);
			bool ignoreEmptyArgument = configurator != null && configurator.IgnoreEmptyArgument;
			string argumentMember = configurator != null && configurator.ArgumentDataMember != null ? configurator.ArgumentDataMember : ArgumentMember;
			MultiDimensionalData seriesData = data.GetSlice(series.Point);
			IList<AxisPoint> arguments = GetArgumentAxisPoints();
			ChartMultiDimensionalDataSourceBase source = new ChartMultiDimensionalDataSourceBase(arguments.Cast<object>(), row => GetColor(series, (AxisPoint)row, row));
			source.AddColumn(argumentMember, typeof(object), row => GetArgumentColumnValue(seriesData, (AxisPoint)row, ignoreEmptyArgument));
			IEnumerable<string> members = seriesTemplate != null && seriesTemplate.DataMembers != null ? seriesTemplate.DataMembers : new[] { series.ValueDataMember };
			foreach(string member in members) {
				MeasureDescriptor measure = data.GetMeasureDescriptorByID(member);
				if(measure != null)
					source.AddColumn(member, typeof(object), row => seriesData.GetSlice((AxisPoint)row).GetValue(measure).Value);
			}
			return source;
		}
		protected virtual object GetArgumentColumnValue(MultiDimensionalData seriesData, AxisPoint argumentPoint, bool ignoreEmptyArgument) {
			return GetArgumentValue(argumentPoint, ignoreEmptyArgument);
		}
		/// <summary>
		/// A point's color: by argument when the item colors by an argument dimension (the index
		/// of the point's value of that dimension), otherwise by series.
		/// </summary>
		public virtual Color GetColor(ISeries series, AxisPoint argumentPoint, object tag) {
			if(viewModel.ArgumentColorDimension != null && argumentPoint != null) {
				AxisPoint colorPoint = AxisPoint.GetParent(argumentPoint, viewModel.ArgumentColorDimension);
				if(colorPoint != null)
					return ViewerPalette.GetColor(data, data.GetAxisPointsByDimensionId(viewModel.ArgumentColorDimension).IndexOf(colorPoint));
			}
			return ViewerPalette.GetColor(data, GetSeriesColorIndex(series));
		}
		/// <summary>
		/// Position of the series among all series the item shows: templates in order, each crossed
		/// with the series axis points.
		/// </summary>
		protected int GetSeriesColorIndex(ISeries series) {
			if(series == null)
				return -1;
			List<AxisPoint> seriesPoints = GetSeriesAxisPoints(viewModel.SummarySeriesMember).ToList();
			int pointIndex = Math.Max(0, seriesPoints.IndexOf(series.Point));
			ChartSeriesConfigurator configurator = configuratorCache.GetConfigurator(series);
			int templateIndex = configurator != null ? Math.Max(0, GetSeriesTemplates().IndexOf(configurator.ViewModel)) : 0;
			return templateIndex * Math.Max(1, seriesPoints.Count) + pointIndex;
		}
		/// <summary>
		/// Every series template of the item, in display order.
		/// </summary>
		protected virtual IList<ChartSeriesTemplateViewModel> GetSeriesTemplates() {
			return new List<ChartSeriesTemplateViewModel>();
		}
		/// <summary>
		/// The name a series of the template shows at the series point: the point's path texts
		/// joined by " - " when there are series dimensions, else the template's name.
		/// </summary>
		protected string GetSeriesName(ChartSeriesTemplateViewModel template, AxisPoint seriesPoint) {
			if(viewModel.SummarySeriesMember != null && seriesPoint != null)
				return string.Join(" - ", GetRootPathDisplayTexts(seriesPoint));
			return template == null || string.IsNullOrEmpty(template.Name) ? "Series" : template.Name;
		}
	}

	/// <summary>
	/// The data controller of items with argument and value axes (charts and scatter charts).
	/// </summary>
	public abstract class AxesChartViewerDataController : ChartViewerDataControllerBase {
		readonly ChartDashboardItemViewModel viewModel;
		protected AxesChartViewerDataController(ChartDashboardItemViewModel viewModel, MultiDimensionalData data, ChartSeriesConfiguratorCache configuratorCache, IDictionary<string, IList> drillDownState, bool isDesignMode)
			: base(viewModel, data, configuratorCache, drillDownState, isDesignMode) {
			this.viewModel = viewModel;
		}
		protected override IList<ChartSeriesTemplateViewModel> GetSeriesTemplates() {
			return viewModel.Panes.SelectMany(p => p.SeriesTemplates).ToList();
		}
		/// <summary>
		/// The legend's entries: one per argument color value when points are colored by argument,
		/// otherwise one per series (template crossed with series point), with the series' color.
		/// </summary>
		public IList<Tuple<string, Color>> GetLegendInfo() {
			List<Tuple<string, Color>> result = new List<Tuple<string, Color>>();
			if(viewModel.ArgumentColorDimension != null) {
				IList<AxisPoint> colorPoints = Data.GetAxisPointsByDimensionId(viewModel.ArgumentColorDimension);
				for(int i = 0; i < colorPoints.Count; i++)
					result.Add(Tuple.Create(colorPoints[i].DisplayText, ViewerPalette.GetColor(Data, i)));
				return result;
			}
			List<AxisPoint> seriesPoints = GetSeriesAxisPoints(viewModel.SummarySeriesMember).ToList();
			IList<ChartSeriesTemplateViewModel> templates = GetSeriesTemplates();
			for(int t = 0; t < templates.Count; t++)
				for(int p = 0; p < seriesPoints.Count; p++)
					result.Add(Tuple.Create(GetSeriesName(templates[t], seriesPoints[p]), ViewerPalette.GetColor(Data, t * seriesPoints.Count + p)));
			return result;
		}
	}

	public class ChartViewerDataController : AxesChartViewerDataController {
		public ChartViewerDataController(ChartDashboardItemViewModel viewModel, MultiDimensionalData data, ChartSeriesConfiguratorCache configuratorCache, IDictionary<string, IList> drillDownState, bool isDesignMode)
			: base(viewModel, data, configuratorCache, drillDownState, isDesignMode) {
		}
	}

	/// <summary>
	/// A scatter chart's points are its argument points, placed by the X measure (in the argument
	/// column) and the template's measures (Y and, for bubbles, the weight).
	/// </summary>
	public class ScatterChartViewerDataController : AxesChartViewerDataController {
		readonly ScatterChartDashboardItemViewModel scatterViewModel;
		public ScatterChartViewerDataController(ScatterChartDashboardItemViewModel viewModel, MultiDimensionalData data, ChartSeriesConfiguratorCache configuratorCache, IDictionary<string, IList> drillDownState, bool isDesignMode)
			: base(viewModel, data, configuratorCache, drillDownState, isDesignMode) {
			scatterViewModel = viewModel;
		}
		MultiDimensionalData GetPointData(AxisPoint argumentPoint) {
			return Data.GetSlice(argumentPoint);
		}
		string GetText(AxisPoint argumentPoint, string measureId) {
			MeasureDescriptor measure = measureId == null ? null : Data.GetMeasureDescriptorByID(measureId);
			return measure == null ? string.Empty : GetPointData(argumentPoint).GetValue(measure).DisplayText;
		}
		protected override object GetArgumentColumnValue(MultiDimensionalData seriesData, AxisPoint argumentPoint, bool ignoreEmptyArgument) {
			MeasureDescriptor measure = scatterViewModel.AxisXDataMember == null ? null : Data.GetMeasureDescriptorByID(scatterViewModel.AxisXDataMember);
			return measure == null ? null : seriesData.GetSlice(argumentPoint).GetValue(measure).Value;
		}
		/// <summary>
		/// The display texts of the X and Y values of the point.
		/// </summary>
		public IEnumerable<string> GetValueDisplayTexts(AxisPoint argumentPoint) {
			return new[] { GetText(argumentPoint, scatterViewModel.AxisXDataMember), GetText(argumentPoint, scatterViewModel.AxisYDataMember) };
		}
		/// <summary>
		/// The display text of the point's weight; empty without a weight measure.
		/// </summary>
		public string GetWeightDisplayText(AxisPoint argumentPoint) {
			return GetText(argumentPoint, scatterViewModel.WeightDataMember);
		}
		/// <summary>
		/// "argument: x - y", followed by " (weight)" when the chart has a weight.
		/// </summary>
		public string GetCrosshairLabelElementText(AxisPoint argumentPoint) {
			string text = string.Format("{0}: {1}", GetSeriesPointArgumentText(argumentPoint, ", "), string.Join(" - ", GetValueDisplayTexts(argumentPoint)));
			string weight = GetWeightDisplayText(argumentPoint);
			return string.IsNullOrEmpty(weight) ? text : string.Format("{0} ({1})", text, weight);
		}
	}

	public class RangeFilterViewerDataController : ChartViewerDataControllerBase {
		readonly RangeFilterDashboardItemViewModel viewModel;
		public RangeFilterViewerDataController(RangeFilterDashboardItemViewModel viewModel, MultiDimensionalData data, ChartSeriesConfiguratorCache configuratorCache, IDictionary<string, IList> drillDownState, bool isDesignMode)
			: base(viewModel, data, configuratorCache, drillDownState, isDesignMode) {
			this.viewModel = viewModel;
		}
		protected override IList<ChartSeriesTemplateViewModel> GetSeriesTemplates() {
			return viewModel.SeriesTemplates;
		}
	}
}
