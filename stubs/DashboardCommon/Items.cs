// Stand-in for the vendor core's dashboard item model (DashboardCommon): items of every kind,
// their data items (dimensions and measures), cards, gauges and interactivity options. Only the
// members src/ calls, plus the settings the stand-in's dashboard file holds (data source, data
// items, kind-specific options); ItemViewModels.cs turns them into view models and
// Native/DataEngine.cs into data.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.DashboardCommon.Native;
using DevExpress.DashboardCommon.Server;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.DataProcessing;

namespace DevExpress.DashboardCommon {
	public abstract class DashboardItem {
		/// <summary>
		/// Unique name of the item in its dashboard; item states and layout nodes refer to it.
		/// </summary>
		public string ComponentName { get; set; }
		/// <summary>
		/// The caption; the component name stands in when it is not set.
		/// </summary>
		public string Name { get; set; }
		public bool ShowCaption { get; set; } = true;
		public DashboardItemGroup Group { get; set; }
		/// <summary>
		/// The view model of the item as it shows before any drill-down.
		/// </summary>
		public DashboardItemViewModel CreateViewModel() {
			return CreateViewModel(new ItemViewModelContext());
		}
		internal DashboardItemViewModel CreateViewModel(ItemViewModelContext context) {
			DashboardItemViewModel viewModel = ItemViewModelFactory.Create(this, context);
			viewModel.Caption = Name ?? ComponentName;
			viewModel.ShowCaption = ShowCaption;
			return viewModel;
		}
	}

	/// <summary>
	/// A data field of an item: a dimension or a measure. UniqueId names it in the item's data
	/// (axis dimensions, measures); DataMember is the field of the data source rows it reads.
	/// Format is a .NET-style format: "N2", "F0", "C2", "P1", "E3", "G", "D" with an optional
	/// unit suffix K, M, B or A (auto), or any custom format string ("yyyy-MM", "0.0#").
	/// </summary>
	public abstract class DataItem {
		protected DataItem(string uniqueId, string dataMember) {
			UniqueId = uniqueId;
			DataMember = dataMember;
		}
		public string UniqueId { get; set; }
		public string DataMember { get; set; }
		public string Name { get; set; }
		public string Format { get; set; }
		public string DisplayName { get { return Name ?? DataMember ?? UniqueId; } }
		/// <summary>
		/// The value format that Format describes.
		/// </summary>
		public ValueFormatViewModel CreateValueFormatViewModel() {
			return ValueFormatParser.Parse(Format);
		}
	}

	/// <summary>
	/// A dimension: rows are grouped by its values.
	/// </summary>
	public class Dimension : DataItem {
		public Dimension(string uniqueId, string dataMember) : base(uniqueId, dataMember) {
		}
	}

	/// <summary>
	/// A measure: its values are summarized by SummaryType over the rows of each group.
	/// </summary>
	public class Measure : DataItem {
		public Measure(string uniqueId, string dataMember, SummaryType summaryType) : base(uniqueId, dataMember) {
			SummaryType = summaryType;
		}
		public SummaryType SummaryType { get; set; }
	}

	public class DimensionCollection : Collection<Dimension> {
	}

	public class MeasureCollection : Collection<Measure> {
	}

	/// <summary>
	/// A card or a gauge: an actual value measured against an optional target. Its delta in the
	/// item's data has the element's UniqueId.
	/// </summary>
	public abstract class KpiElement {
		public string UniqueId { get; set; }
		public string Name { get; set; }
		public Measure ActualValue { get; set; }
		public Measure TargetValue { get; set; }
		public string DisplayName {
			get { return Name ?? (ActualValue != null ? ActualValue.DisplayName : UniqueId); }
		}
	}

	public class Card : KpiElement {
	}

	public class Gauge : KpiElement {
		/// <summary>
		/// Explicit scale bounds; null scales the gauge to its values.
		/// </summary>
		public double? Minimum { get; set; }
		public double? Maximum { get; set; }
	}

	/// <summary>
	/// Keeps only the rows whose DataMember field equals the value of the named dashboard
	/// parameter (or is one of its values when the parameter holds a list).
	/// </summary>
	public class DashboardParameterFilter {
		public string DataMember { get; set; }
		public string ParameterName { get; set; }
	}

	public abstract class DataDashboardItem : DashboardItem {
		readonly List<DashboardParameterFilter> parameterFilters = new List<DashboardParameterFilter>();
		/// <summary>
		/// The item's interactivity options; never null.
		/// </summary>
		public abstract FilterableDashboardItemInteractivityOptions InteractivityOptionsBase { get; }
		public IDashboardDataSource DataSource { get; set; }
		public IList<DashboardParameterFilter> ParameterFilters { get { return parameterFilters; } }
		public DashboardItemMasterFilterMode MasterFilterMode {
			get {
				DashboardItemInteractivityOptions options = InteractivityOptionsBase as DashboardItemInteractivityOptions;
				return options != null ? options.MasterFilterMode : DashboardItemMasterFilterMode.None;
			}
		}
		public bool IsDrillDownEnabled {
			get {
				DashboardItemInteractivityOptions options = InteractivityOptionsBase as DashboardItemInteractivityOptions;
				return options != null && options.IsDrillDownEnabled;
			}
		}
		/// <summary>
		/// The dimensions a selection or a drill-down walks through, outermost first.
		/// </summary>
		public IList<Dimension> SelectionDimensionList { get { return GetSelectionDimensions().ToList(); } }
		/// <summary>
		/// Set for items that show one of several elements (panes, layers, pies); null otherwise.
		/// </summary>
		public IElementContainer ElementContainer { get; set; }
		public event EventHandler<RequestDrillDownParametersEventArgs> RequestDrillDownParameters;
		public event EventHandler<RequestDrillDownControllerEventArgs> RequestDrillDownController;
		protected abstract IEnumerable<Dimension> GetSelectionDimensions();
		/// <summary>
		/// Every dimension of the item.
		/// </summary>
		internal abstract IEnumerable<Dimension> GetDimensions();
		/// <summary>
		/// The measures whose values the item's data holds, cards' and gauges' included.
		/// </summary>
		internal abstract IEnumerable<Measure> GetMeasures();
		/// <summary>
		/// The cards or gauges whose deltas the item's data holds.
		/// </summary>
		internal virtual IEnumerable<KpiElement> GetKpiElements() {
			return Enumerable.Empty<KpiElement>();
		}
		/// <summary>
		/// The axes of the item's data at the drill-down level: their names and dimensions,
		/// outermost first.
		/// </summary>
		internal abstract IList<KeyValuePair<string, IList<Dimension>>> GetAxes(int drillDownLevel);
		/// <summary>
		/// True when the data must hold the values of every level of every axis, not only those
		/// of the axis roots and deepest points.
		/// </summary>
		internal virtual bool RequiresAllTotals { get { return false; } }
		/// <summary>
		/// The dimensions an axis shows: with drill-down on the axis that drills, only the one at
		/// the drill-down level.
		/// </summary>
		internal IList<Dimension> ApplyDrillDown(IList<Dimension> dimensions, int drillDownLevel) {
			if(!IsDrillDownEnabled || dimensions.Count == 0)
				return dimensions;
			IList<Dimension> selection = SelectionDimensionList;
			if(selection.Count == 0 || !selection.SequenceEqual(dimensions))
				return dimensions;
			return new List<Dimension> { dimensions[Math.Max(0, Math.Min(drillDownLevel, dimensions.Count - 1))] };
		}
		internal static IList<KeyValuePair<string, IList<Dimension>>> Axes(params object[] nameDimensionPairs) {
			List<KeyValuePair<string, IList<Dimension>>> axes = new List<KeyValuePair<string, IList<Dimension>>>();
			for(int i = 0; i + 1 < nameDimensionPairs.Length; i += 2)
				axes.Add(new KeyValuePair<string, IList<Dimension>>((string)nameDimensionPairs[i], (IList<Dimension>)nameDimensionPairs[i + 1]));
			return axes;
		}
		static readonly object uniqueIdLock = new object();
		/// <summary>
		/// Gives every data item, card and gauge without a UniqueId one that is unique in the
		/// item. Data requests may run on several threads at once, so this is serialized.
		/// </summary>
		internal void EnsureUniqueIds() {
			lock(uniqueIdLock)
				EnsureUniqueIdsCore();
		}
		void EnsureUniqueIdsCore() {
			HashSet<string> used = new HashSet<string>();
			List<DataItem> dataItems = GetDimensions().Cast<DataItem>().Concat(GetMeasures()).ToList();
			foreach(DataItem dataItem in dataItems)
				if(dataItem.UniqueId != null)
					used.Add(dataItem.UniqueId);
			int index = 0;
			foreach(DataItem dataItem in dataItems)
				if(dataItem.UniqueId == null) {
					while(used.Contains("DataItem" + index))
						index++;
					dataItem.UniqueId = "DataItem" + index;
					used.Add(dataItem.UniqueId);
				}
			index = 0;
			foreach(KpiElement element in GetKpiElements())
				if(element.UniqueId == null) {
					while(used.Contains("Element" + index))
						index++;
					element.UniqueId = "Element" + index;
					used.Add(element.UniqueId);
				}
		}
	}

	/// <summary>
	/// Interactivity options every data item has.
	/// </summary>
	public class FilterableDashboardItemInteractivityOptions {
		public bool IgnoreMasterFilters { get; set; }
	}

	/// <summary>
	/// Options of items that can act as a master filter or drill down.
	/// </summary>
	public class DashboardItemInteractivityOptions : FilterableDashboardItemInteractivityOptions {
		public DashboardItemMasterFilterMode MasterFilterMode { get; set; }
		public bool IsDrillDownEnabled { get; set; }
	}

	public class ChartInteractivityOptions : DashboardItemInteractivityOptions {
		public TargetDimensions TargetDimensions { get; set; }
	}

	public interface IElementContainer {
		IList<string> ElementNames { get; }
		int SelectedElementIndex { get; }
		bool ElementSelectionEnabled { get; }
	}

	/// <summary>
	/// The measures of an item that shows one of them at a time, named by their display names;
	/// the first is selected at first.
	/// </summary>
	public class MeasureElementContainer : IElementContainer {
		readonly IList<Measure> measures;
		public MeasureElementContainer(IList<Measure> measures) {
			this.measures = measures;
		}
		public IList<string> ElementNames { get { return measures.Select(m => m.DisplayName).ToList(); } }
		public int SelectedElementIndex { get { return 0; } }
		public bool ElementSelectionEnabled { get { return true; } }
	}

	/// <summary>
	/// Asks for the drill-down state the item's data request is built with.
	/// </summary>
	public class RequestDrillDownParametersEventArgs : EventArgs {
		public IDrillDownController Parameters { get; set; }
	}

	/// <summary>
	/// Asks for the controller that tracks the item's drill-down.
	/// </summary>
	public class RequestDrillDownControllerEventArgs : EventArgs {
		public IDrillDownController Controller { get; set; }
	}

	/// <summary>
	/// Items whose options are master filter mode, drill-down and ignore-master-filters.
	/// </summary>
	public abstract class InteractiveDataDashboardItem : DataDashboardItem {
		readonly DashboardItemInteractivityOptions interactivityOptions;
		protected InteractiveDataDashboardItem() : this(new DashboardItemInteractivityOptions()) {
		}
		internal InteractiveDataDashboardItem(DashboardItemInteractivityOptions interactivityOptions) {
			this.interactivityOptions = interactivityOptions;
		}
		public override FilterableDashboardItemInteractivityOptions InteractivityOptionsBase { get { return interactivityOptions; } }
		internal DashboardItemInteractivityOptions InteractivityOptionsInternal { get { return interactivityOptions; } }
	}

	/// <summary>
	/// A grid: one row per combination of its dimensions' values, one column per dimension,
	/// measure, delta column and sparkline column, in that order (GridColumns.cs); its format
	/// rules are in FormatRules.cs.
	/// </summary>
	public partial class GridDashboardItem : InteractiveDataDashboardItem {
		readonly DimensionCollection dimensions = new DimensionCollection();
		readonly MeasureCollection measures = new MeasureCollection();
		public DimensionCollection Dimensions { get { return dimensions; } }
		public MeasureCollection Measures { get { return measures; } }
		public bool WordWrap { get; set; }
		public GridColumnWidthMode ColumnWidthMode { get; set; }
		protected override IEnumerable<Dimension> GetSelectionDimensions() {
			return dimensions;
		}
		internal override IEnumerable<Dimension> GetDimensions() {
			return SparklineArgument == null ? dimensions : dimensions.Concat(new[] { SparklineArgument });
		}
		internal override IEnumerable<Measure> GetMeasures() {
			return measures.Concat(GetColumnMeasures());
		}
		internal override IList<KeyValuePair<string, IList<Dimension>>> GetAxes(int drillDownLevel) {
			IList<Dimension> shown = ApplyDrillDown(dimensions, drillDownLevel);
			return SparklineArgument == null ? Axes("Default", shown) : Axes("Default", shown, "Sparkline", (IList<Dimension>)new List<Dimension> { SparklineArgument });
		}
	}

	/// <summary>
	/// What charts and pies share: arguments, series dimensions and the target dimensions of
	/// their interactivity.
	/// </summary>
	public abstract class ChartDashboardItemBase : InteractiveDataDashboardItem {
		readonly DimensionCollection arguments = new DimensionCollection();
		readonly DimensionCollection seriesDimensions = new DimensionCollection();
		protected ChartDashboardItemBase() : base(new ChartInteractivityOptions()) {
		}
		public ChartInteractivityOptions InteractivityOptions { get { return (ChartInteractivityOptions)InteractivityOptionsInternal; } }
		public DimensionCollection Arguments { get { return arguments; } }
		public DimensionCollection SeriesDimensions { get { return seriesDimensions; } }
		protected override IEnumerable<Dimension> GetSelectionDimensions() {
			switch(InteractivityOptions.TargetDimensions) {
				case TargetDimensions.Series:
					return seriesDimensions;
				case TargetDimensions.Points:
					return arguments.Concat(seriesDimensions);
				default:
					return arguments;
			}
		}
		internal override IEnumerable<Dimension> GetDimensions() {
			return arguments.Concat(seriesDimensions);
		}
		internal override IList<KeyValuePair<string, IList<Dimension>>> GetAxes(int drillDownLevel) {
			return Axes("Argument", ApplyDrillDown(arguments, drillDownLevel), "Series", ApplyDrillDown(seriesDimensions, drillDownLevel));
		}
	}

	/// <summary>
	/// A chart: one series of SeriesType per measure and series value, one point per argument.
	/// </summary>
	public class ChartDashboardItem : ChartDashboardItemBase {
		readonly MeasureCollection values = new MeasureCollection();
		public MeasureCollection Values { get { return values; } }
		public ChartSeriesViewModelType SeriesType { get; set; }
		public bool Rotated { get; set; }
		public bool ShowLegend { get; set; } = true;
		internal override IEnumerable<Measure> GetMeasures() {
			return values;
		}
	}

	/// <summary>
	/// A scatter chart: one point per argument, placed by its X and Y measures and sized by the
	/// optional weight.
	/// </summary>
	public class ScatterChartDashboardItem : ChartDashboardItemBase {
		public Measure AxisXMeasure { get; set; }
		public Measure AxisYMeasure { get; set; }
		public Measure Weight { get; set; }
		internal override IEnumerable<Measure> GetMeasures() {
			return new[] { AxisXMeasure, AxisYMeasure, Weight }.Where(m => m != null);
		}
		internal override IList<KeyValuePair<string, IList<Dimension>>> GetAxes(int drillDownLevel) {
			return Axes("Argument", ApplyDrillDown(Arguments, drillDownLevel), "Series", (IList<Dimension>)new List<Dimension>());
		}
	}

	/// <summary>
	/// Pies: one pie per measure and series value, one slice per argument (per measure when the
	/// item has no arguments).
	/// </summary>
	public class PieDashboardItem : ChartDashboardItemBase {
		readonly MeasureCollection values = new MeasureCollection();
		public MeasureCollection Values { get { return values; } }
		public PieType PieType { get; set; }
		public PieValueType LabelContentType { get; set; } = PieValueType.ArgumentAndPercent;
		public PieValueType TooltipContentType { get; set; } = PieValueType.ArgumentValueAndPercent;
		internal override IEnumerable<Measure> GetMeasures() {
			return values;
		}
	}

	/// <summary>
	/// Cards and gauges: one element per series value for each card or gauge.
	/// </summary>
	public abstract class KpiDashboardItem<TElement> : InteractiveDataDashboardItem where TElement : KpiElement {
		readonly DimensionCollection seriesDimensions = new DimensionCollection();
		readonly Collection<TElement> elements = new Collection<TElement>();
		public DimensionCollection SeriesDimensions { get { return seriesDimensions; } }
		protected Collection<TElement> Elements { get { return elements; } }
		public ContentArrangementMode ContentArrangementMode { get; set; }
		public int ContentLineCount { get; set; } = 3;
		protected override IEnumerable<Dimension> GetSelectionDimensions() {
			return seriesDimensions;
		}
		internal override IEnumerable<Dimension> GetDimensions() {
			return seriesDimensions;
		}
		internal override IEnumerable<Measure> GetMeasures() {
			return elements.SelectMany(e => new[] { e.ActualValue, e.TargetValue }).Where(m => m != null);
		}
		internal override IEnumerable<KpiElement> GetKpiElements() {
			return elements.Cast<KpiElement>();
		}
		internal override IList<KeyValuePair<string, IList<Dimension>>> GetAxes(int drillDownLevel) {
			return Axes("Default", ApplyDrillDown(seriesDimensions, drillDownLevel));
		}
	}

	public class CardDashboardItem : KpiDashboardItem<Card> {
		public Collection<Card> Cards { get { return Elements; } }
	}

	public class GaugeDashboardItem : KpiDashboardItem<Gauge> {
		public Collection<Gauge> Gauges { get { return Elements; } }
		public GaugeViewType ViewType { get; set; }
		public bool ShowGaugeCaptions { get; set; } = true;
	}

	/// <summary>
	/// Filter elements (combo boxes, list boxes, tree views): their values are the values of their
	/// dimensions; what is selected filters the other items.
	/// </summary>
	public abstract class FilterElementDashboardItem : DataDashboardItem {
		readonly FilterableDashboardItemInteractivityOptions interactivityOptions = new FilterableDashboardItemInteractivityOptions();
		readonly DimensionCollection filterDimensions = new DimensionCollection();
		public override FilterableDashboardItemInteractivityOptions InteractivityOptionsBase { get { return interactivityOptions; } }
		public DimensionCollection FilterDimensions { get { return filterDimensions; } }
		/// <summary>
		/// True when one value at a time is selected.
		/// </summary>
		public abstract bool IsSingleSelection { get; }
		public bool ShowAllValue { get; set; } = true;
		/// <summary>
		/// Whether an "All" entry is shown: only single-selection elements have one.
		/// </summary>
		public bool ActualShowAllValue { get { return IsSingleSelection && ShowAllValue; } }
		public bool EnableSearch { get; set; }
		protected override IEnumerable<Dimension> GetSelectionDimensions() {
			return filterDimensions;
		}
		internal override IEnumerable<Dimension> GetDimensions() {
			return filterDimensions;
		}
		internal override IEnumerable<Measure> GetMeasures() {
			return Enumerable.Empty<Measure>();
		}
		internal override IList<KeyValuePair<string, IList<Dimension>>> GetAxes(int drillDownLevel) {
			return Axes("Default", (IList<Dimension>)filterDimensions);
		}
	}

	public class ComboBoxDashboardItem : FilterElementDashboardItem {
		public ComboBoxDashboardItemType ComboBoxType { get; set; }
		public override bool IsSingleSelection { get { return ComboBoxType == ComboBoxDashboardItemType.Standard; } }
	}

	public class ListBoxDashboardItem : FilterElementDashboardItem {
		public ListBoxDashboardItemType ListBoxType { get; set; }
		public override bool IsSingleSelection { get { return ListBoxType == ListBoxDashboardItemType.Radio; } }
	}

	public class TreeViewDashboardItem : FilterElementDashboardItem {
		public TreeViewDashboardItemType TreeViewType { get; set; }
		public bool AutoExpandNodes { get; set; }
		public override bool IsSingleSelection { get { return false; } }
	}

	/// <summary>
	/// A range filter: its selection, a range of the argument's values, filters the other items.
	/// </summary>
	public class RangeFilterDashboardItem : DataDashboardItem {
		readonly FilterableDashboardItemInteractivityOptions interactivityOptions = new FilterableDashboardItemInteractivityOptions();
		readonly DimensionCollection seriesDimensions = new DimensionCollection();
		readonly MeasureCollection values = new MeasureCollection();
		public override FilterableDashboardItemInteractivityOptions InteractivityOptionsBase { get { return interactivityOptions; } }
		public Dimension Argument { get; set; }
		public DimensionCollection SeriesDimensions { get { return seriesDimensions; } }
		public MeasureCollection Values { get { return values; } }
		public ChartSeriesViewModelType SeriesType { get; set; } = ChartSeriesViewModelType.Line;
		protected override IEnumerable<Dimension> GetSelectionDimensions() {
			return Argument != null ? new[] { Argument } : new Dimension[0];
		}
		internal override IEnumerable<Dimension> GetDimensions() {
			return GetSelectionDimensions().Concat(seriesDimensions);
		}
		internal override IEnumerable<Measure> GetMeasures() {
			return values;
		}
		internal override IList<KeyValuePair<string, IList<Dimension>>> GetAxes(int drillDownLevel) {
			return Axes("Argument", (IList<Dimension>)GetSelectionDimensions().ToList(), "Series", (IList<Dimension>)seriesDimensions);
		}
	}

	/// <summary>
	/// A treemap: a tile per argument value (nested by argument), sized by each measure.
	/// </summary>
	public class TreemapDashboardItem : InteractiveDataDashboardItem {
		readonly DimensionCollection arguments = new DimensionCollection();
		readonly MeasureCollection values = new MeasureCollection();
		public DimensionCollection Arguments { get { return arguments; } }
		public MeasureCollection Values { get { return values; } }
		public DashboardTreemapLayoutAlgorithm LayoutAlgorithm { get; set; }
		protected override IEnumerable<Dimension> GetSelectionDimensions() {
			return arguments;
		}
		internal override IEnumerable<Dimension> GetDimensions() {
			return arguments;
		}
		internal override IEnumerable<Measure> GetMeasures() {
			return values;
		}
		internal override bool RequiresAllTotals { get { return true; } }
		internal override IList<KeyValuePair<string, IList<Dimension>>> GetAxes(int drillDownLevel) {
			return Axes("Default", ApplyDrillDown(arguments, drillDownLevel));
		}
	}

	/// <summary>
	/// A pivot table: column and row dimensions, values summarized at every level; its format
	/// rules are in FormatRules.cs.
	/// </summary>
	public partial class PivotDashboardItem : DataDashboardItem {
		readonly FilterableDashboardItemInteractivityOptions interactivityOptions = new FilterableDashboardItemInteractivityOptions();
		readonly DimensionCollection columns = new DimensionCollection();
		readonly DimensionCollection rows = new DimensionCollection();
		readonly MeasureCollection values = new MeasureCollection();
		public override FilterableDashboardItemInteractivityOptions InteractivityOptionsBase { get { return interactivityOptions; } }
		public DimensionCollection Columns { get { return columns; } }
		public DimensionCollection Rows { get { return rows; } }
		public MeasureCollection Values { get { return values; } }
		protected override IEnumerable<Dimension> GetSelectionDimensions() {
			return columns.Concat(rows);
		}
		internal override IEnumerable<Dimension> GetDimensions() {
			return columns.Concat(rows);
		}
		internal override IEnumerable<Measure> GetMeasures() {
			return values;
		}
		internal override bool RequiresAllTotals { get { return true; } }
		internal override IList<KeyValuePair<string, IList<Dimension>>> GetAxes(int drillDownLevel) {
			return Axes("Column", (IList<Dimension>)columns, "Row", (IList<Dimension>)rows);
		}
	}

	/// <summary>
	/// An image taken from the value of its image dimension (binary data, or text put into
	/// UriPattern).
	/// </summary>
	public class BoundImageDashboardItem : InteractiveDataDashboardItem {
		public Dimension ImageDimension { get; set; }
		public ImageDataBindingMode DataBindingMode { get; set; }
		public string UriPattern { get; set; }
		public string DefaultImageBase64 { get; set; }
		public ImageSizeMode SizeMode { get; set; }
		public ImageHorizontalAlignment HorizontalAlignment { get; set; }
		public ImageVerticalAlignment VerticalAlignment { get; set; }
		protected override IEnumerable<Dimension> GetSelectionDimensions() {
			return ImageDimension != null ? new[] { ImageDimension } : new Dimension[0];
		}
		internal override IEnumerable<Dimension> GetDimensions() {
			return GetSelectionDimensions();
		}
		internal override IEnumerable<Measure> GetMeasures() {
			return Enumerable.Empty<Measure>();
		}
		internal override IList<KeyValuePair<string, IList<Dimension>>> GetAxes(int drillDownLevel) {
			return Axes("Default", (IList<Dimension>)GetSelectionDimensions().ToList());
		}
	}

	/// <summary>
	/// Rich text; with a data source its measures' display texts are the document's variables
	/// (named by measure UniqueId).
	/// </summary>
	public class TextBoxDashboardItem : DataDashboardItem {
		readonly FilterableDashboardItemInteractivityOptions interactivityOptions = new FilterableDashboardItemInteractivityOptions();
		readonly MeasureCollection values = new MeasureCollection();
		public override FilterableDashboardItemInteractivityOptions InteractivityOptionsBase { get { return interactivityOptions; } }
		public MeasureCollection Values { get { return values; } }
		/// <summary>
		/// The document as RTF text.
		/// </summary>
		public string Rtf { get; set; }
		protected override IEnumerable<Dimension> GetSelectionDimensions() {
			return Enumerable.Empty<Dimension>();
		}
		internal override IEnumerable<Dimension> GetDimensions() {
			return Enumerable.Empty<Dimension>();
		}
		internal override IEnumerable<Measure> GetMeasures() {
			return values;
		}
		internal override IList<KeyValuePair<string, IList<Dimension>>> GetAxes(int drillDownLevel) {
			return Axes("Default", (IList<Dimension>)new List<Dimension>());
		}
	}

	/// <summary>
	/// A fixed image, embedded (Base64) or by URL.
	/// </summary>
	public class ImageDashboardItem : DashboardItem {
		public string Url { get; set; }
		public string ImageBase64 { get; set; }
		public ImageSizeMode SizeMode { get; set; }
		public ImageHorizontalAlignment HorizontalAlignment { get; set; }
		public ImageVerticalAlignment VerticalAlignment { get; set; }
	}

	/// <summary>
	/// What the four map kinds share: the shapes shown under the data and the navigation lock.
	/// </summary>
	public abstract class MapDashboardItem : InteractiveDataDashboardItem {
		readonly List<DevExpress.Dashboard.Model.MapShapeItem> mapItems = new List<DevExpress.Dashboard.Model.MapShapeItem>();
		public IList<DevExpress.Dashboard.Model.MapShapeItem> MapItems { get { return mapItems; } }
		public bool LockNavigation { get; set; }
		public string ShapeTitleAttributeName { get; set; }
	}

	/// <summary>
	/// Colors shapes by the measure at the attribute dimension's value matching each shape's
	/// AttributeName attribute.
	/// </summary>
	public class ChoroplethMapDashboardItem : MapDashboardItem {
		readonly MeasureCollection values = new MeasureCollection();
		public Dimension AttributeDimension { get; set; }
		public string AttributeName { get; set; }
		public MeasureCollection Values { get { return values; } }
		protected override IEnumerable<Dimension> GetSelectionDimensions() {
			return AttributeDimension != null ? new[] { AttributeDimension } : new Dimension[0];
		}
		internal override IEnumerable<Dimension> GetDimensions() {
			return GetSelectionDimensions();
		}
		internal override IEnumerable<Measure> GetMeasures() {
			return values;
		}
		internal override IList<KeyValuePair<string, IList<Dimension>>> GetAxes(int drillDownLevel) {
			return Axes("Default", (IList<Dimension>)GetSelectionDimensions().ToList());
		}
	}

	/// <summary>
	/// Maps whose points are placed by latitude and longitude dimensions.
	/// </summary>
	public abstract class GeoPointMapDashboardItemBase : MapDashboardItem {
		public Dimension Latitude { get; set; }
		public Dimension Longitude { get; set; }
		public bool EnableClustering { get; set; }
		protected override IEnumerable<Dimension> GetSelectionDimensions() {
			return new[] { Latitude, Longitude }.Where(d => d != null);
		}
		internal override IEnumerable<Dimension> GetDimensions() {
			return GetSelectionDimensions();
		}
		internal override IList<KeyValuePair<string, IList<Dimension>>> GetAxes(int drillDownLevel) {
			return Axes("Default", (IList<Dimension>)GetSelectionDimensions().ToList());
		}
	}

	public class GeoPointMapDashboardItem : GeoPointMapDashboardItemBase {
		public Measure Value { get; set; }
		internal override IEnumerable<Measure> GetMeasures() {
			return new[] { Value }.Where(m => m != null);
		}
	}

	public class BubbleMapDashboardItem : GeoPointMapDashboardItemBase {
		public Measure Weight { get; set; }
		public Measure Color { get; set; }
		internal override IEnumerable<Measure> GetMeasures() {
			return new[] { Weight, Color }.Where(m => m != null);
		}
	}

	/// <summary>
	/// A pie at each point: segments by the argument's values, or by the measures without one.
	/// </summary>
	public class PieMapDashboardItem : GeoPointMapDashboardItemBase {
		readonly MeasureCollection values = new MeasureCollection();
		public Dimension Argument { get; set; }
		public MeasureCollection Values { get { return values; } }
		public bool IsWeighted { get; set; }
		internal override IEnumerable<Dimension> GetDimensions() {
			return base.GetDimensions().Concat(Argument != null ? new[] { Argument } : new Dimension[0]);
		}
		internal override IEnumerable<Measure> GetMeasures() {
			return values;
		}
		/// <summary>
		/// The argument's values lie under each location, whose own values the pies' sizes read.
		/// </summary>
		internal override bool RequiresAllTotals { get { return Argument != null; } }
		internal override IList<KeyValuePair<string, IList<Dimension>>> GetAxes(int drillDownLevel) {
			return Axes("Default", (IList<Dimension>)GetSelectionDimensions().Concat(Argument != null ? new[] { Argument } : new Dimension[0]).ToList());
		}
	}

	/// <summary>
	/// An item of a kind the dashboard viewer does not know: CustomItemType is its item type code.
	/// Its data holds its dimensions on the "Default" axis and its measures.
	/// </summary>
	public class CustomDashboardItem : InteractiveDataDashboardItem {
		readonly DimensionCollection dimensions = new DimensionCollection();
		readonly MeasureCollection measures = new MeasureCollection();
		public string CustomItemType { get; set; } = "CUSTOM";
		public DimensionCollection Dimensions { get { return dimensions; } }
		public MeasureCollection Measures { get { return measures; } }
		protected override IEnumerable<Dimension> GetSelectionDimensions() {
			return dimensions;
		}
		internal override IEnumerable<Dimension> GetDimensions() {
			return dimensions;
		}
		internal override IEnumerable<Measure> GetMeasures() {
			return measures;
		}
		internal override IList<KeyValuePair<string, IList<Dimension>>> GetAxes(int drillDownLevel) {
			return Axes("Default", ApplyDrillDown(dimensions, drillDownLevel));
		}
	}
}
