/*
 * Builds the pie chart view model for a dashboard item in the WPF viewer and handles its
 * interactivity. GetDataSource uses a data controller to turn multidimensional data into pie items
 * and point items, and caches both for lookup. When the chart binds, OnBoundDataChanged stores the
 * sum of each chart series, and GetFormattedLabel divides by that sum to build percent labels and
 * tooltips. Mouse moves highlight elements and SetSelection marks them selected, both according to
 * the view model's selection mode. The selected list lets each new selection first clear the
 * previous one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Native;
using DevExpress.DashboardCommon.Native.DashboardRestfulService;
using DevExpress.DashboardCommon.Viewer;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.DashboardXpf.Internal;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Core;

namespace DevExpress.DashboardXpf {
    public class PieItemViewModelXpf : KpiItemViewModelXpf, IPieItemViewModel {
        /// <summary>
        /// Created once and passed to the chart data controller factory on every data load, so it
        /// lasts across reloads.
        /// </summary>
        protected readonly ChartSeriesConfiguratorCache configuratorCache = new ChartSeriesConfiguratorCache();
        /// <summary>
        /// Maps a series axis point to its pie and is rebuilt by GetDataSource. When there are
        /// several value members, a later pie for the same axis point replaces the earlier one.
        /// SetSelection indexes this map directly, so the axis points passed to it must come from
        /// the current data.
        /// </summary>
        readonly Dictionary<AxisPoint, PieItem> pieCache = new Dictionary<AxisPoint, PieItem>();
        /// <summary>
        /// Keyed by the data items that the controller returns for each pie. Equal keys from
        /// different pies overwrite one another, and the last one written is kept.
        /// </summary>
        readonly Dictionary<object, PiePointItem> pointCache = new Dictionary<object, PiePointItem>();
        /// <summary>
        /// Elements marked selected by the last SetSelection call, so the next call can unmark
        /// them.
        /// </summary>
        readonly List<IKpiInteractivityElement> selected = new List<IKpiInteractivityElement>();
        /// <summary>
        /// Sum of each chart series' non-NaN point values, filled when the chart binds its data. A
        /// series with no entry here gets no custom label and an empty tooltip text.
        /// </summary>
        readonly Dictionary<Series, double> seriesCache = new Dictionary<Series, double>();
        /// <summary>
        /// Left null when the dashboard item passed to the constructor is not a PieDashboardItem.
        /// </summary>
        readonly string[] targetAxis;

        /// <summary>
        /// Maps the item's interactivity target dimensions to axis names: Series gives "Series",
        /// Points gives "Argument" then "Series", and any other value gives "Argument".
        /// </summary>
        public PieItemViewModelXpf(object parent, string itemName, DashboardItem dashboardItem) : base(parent, itemName) {
            PieDashboardItem dashboardPieItem = dashboardItem as PieDashboardItem;
            if(dashboardPieItem != null) {
                TargetDimensions dimensions = dashboardPieItem.InteractivityOptions.TargetDimensions;
                switch(dimensions) {
                    case TargetDimensions.Series:
                        targetAxis = new string[] { "Series" };
                        break;
                    case TargetDimensions.Points:
                        targetAxis = new string[] { "Argument", "Series" };
                        break;
                    default:
                        targetAxis = new string[] { "Argument" };
                        break;
                }
            }
        }

        public override DashboardItemType ItemType {
            get { return DashboardItemType.Pie; }
        }

        /// <summary>
        /// Assigned by GetDataSource only when there is data and at least one value member.
        /// GetSeriesAxisPoints depends on it.
        /// </summary>
        internal PieViewerDataControllerBase DataController { get; set; }

        /// <summary>
        /// A direct cast, so it throws if ItemViewModel holds any other view model type.
        /// </summary>
        internal PieDashboardItemViewModel ViewModel {
            get { return (PieDashboardItemViewModel)ItemViewModel; }
        }

        protected override string[] TargetAxis {
            get { return targetAxis; }
        }

        public void ChangeHighlighting(PiePointItem pointItem, bool value) {
            pointItem.IsHighlighted = value;
        }

        public override DashboardLayoutItem CreateLayoutItem() {
            return new PieDashboardLayoutItem();
        }

        /// <summary>
        /// Returns null when the object is not a key in the point cache.
        /// </summary>
        public object GetPiePointItem(object obj) {
            PiePointItem result = null;
            pointCache.TryGetValue(obj, out result);
            return result;
        }

        /// <summary>
        /// The sender must be a ChartControl. Each series total is stored again on every bind, so
        /// it follows the current points. For example, points 10, NaN and 30 give a total of 40.
        /// </summary>
        public virtual void OnBoundDataChanged(EventToCommandEventArgs args) {
            SeriesCollection allSeries = ((ChartControl)args.Sender).Diagram.Series;
            foreach(Series series in allSeries) {
                seriesCache[series] = series.Points.Where(x => !double.IsNaN(x.Value)).Sum(x => x.Value);
            }
        }

        public virtual void OnCustomDrawSeriesPoint(EventToCommandEventArgs args) {
            var typedArgs = args.Cast<CustomDrawSeriesPointEventArgs>();
            // Points that fail these checks keep the chart's default label text.
            if(typedArgs == null || typedArgs.Series.Tag == null || !seriesCache.ContainsKey(typedArgs.Series))
                return;
            typedArgs.LabelText = GetFormattedLabel(typedArgs.Series, typedArgs.SeriesPoint, ViewModel.LabelContentType);
        }

        public virtual void OnToolTipOpening(object sender, ChartToolTipEventArgs args) {
            // The pattern is cleared because Hint already holds the composed text. With content
            // type None the tooltip is cancelled.
            args.Hint = GetFormattedLabel(args.Series, args.SeriesPoint, ViewModel.TooltipContentType);
            args.Pattern = string.Empty;

            if(ViewModel.TooltipContentType == PieValueType.None) {
                args.Cancel = true;
            }
        }

        /// <summary>
        /// Returns null when the mouse button check rejects the event, or when no point is under
        /// the cursor in Argument or Points mode. In Points mode the tuple holds the pie's axis
        /// point and then the point's axis point; SetSelection reads them in that order.
        /// </summary>
        protected override AxisPointTuple GetAxisPointTuple(IKpiInteractivityElement sender, EventToCommandEventArgs args) {
            PieItemMouseEventArgs pieMouseArgs = PieItemMouseEventArgsConverter.Convert(args) as PieItemMouseEventArgs;
            if(!CheckMouseButtonEventArgs((MouseButtonEventArgs)pieMouseArgs.OriginalEvent))
                return null;

            AxisPointTuple result = null;
            PiePointItem piePoint = pieMouseArgs.PiePoint;
            PieItem pie = pieMouseArgs.Pie;

            switch(ViewModel.SelectionMode) {
                case ChartSelectionModeViewModel.Argument:
                    if(piePoint != null) {
                        result = new AxisPointTuple(piePoint.AxisPoint);
                    }
                    break;
                case ChartSelectionModeViewModel.Series:
                    result = new AxisPointTuple(pie.AxisPoint);
                    break;
                case ChartSelectionModeViewModel.Points:
                    if(piePoint != null) {
                        AxisPoint pointAP = piePoint.AxisPoint;
                        if(pointAP != null)
                            result = new AxisPointTuple(new List<AxisPoint> {pie.AxisPoint, pointAP});
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// Both caches are cleared before the empty-data check, so an empty result also leaves no
        /// cached items. In that case DataController keeps its previous value.
        /// </summary>
        protected override IEnumerable GetDataSource(DashboardItemDataInfo dataInfo) {
            pieCache.Clear();
            pointCache.Clear();
            List<IKpiInteractivityElement> result = new List<IKpiInteractivityElement>();
            if(dataInfo.MDData == null || ViewModel.ValueDataMembers.Length == 0)
                return result;
            DataController = (PieViewerDataControllerBase)ChartViewerDataControllerFactory.CreateInstance(ViewModel, dataInfo.MDData, configuratorCache, GetDrillDownState(), false);


            string summarySeriesMember = ViewModel.SummarySeriesMember;

            IEnumerable<AxisPoint> seriesAxisPoints = GetSeriesAxisPoints(summarySeriesMember);

            foreach(var axisPoint in seriesAxisPoints) {
                var selectionValues = DataController.GetRootPathUniqueValues(axisPoint);
                var allValueDataMembers = DataController.GetAllValueDataMembers();
                var valueDisplayNames = DataController.GetValueDisplayNames(axisPoint);
                // One pie is built for each pair of series axis point and value member. For
                // example, 2 series axis points and 3 value members give 6 pies, each titled with
                // its value's display name.
                for(int i = 0; i < allValueDataMembers.Length; i++) {
                    var series = PrepareSeries(selectionValues, axisPoint, allValueDataMembers[i], valueDisplayNames[i]);

                    IList<PieSeriesItem> seriesCollection = new List<PieSeriesItem> { series };
                    // ViewModelSource.Create builds the DevExpress MVVM runtime view model type
                    // for PieItem, with the initializer values applied.
                    var pie = ViewModelSource.Create(() => new PieItem(this, axisPoint) {Series = seriesCollection, ShowTitle = ViewModel.ShowPieCaptions, Title = valueDisplayNames[i]});

                    var axisDimensionItems = DataController.GetDataSourceXPF(series, null);
                    // The series data source keeps a reference to its pie and to this view model.
                    series.DataSource = new PieDataTypedList(pie, axisDimensionItems) { Owner = this };

                    for(int j = 0; j < axisDimensionItems.Count; j++) {
                        object dataItem = axisDimensionItems[j];
                        // Registers each slice so that lookups by data item, or by axis point when
                        // the item is one, find its point item.
                        pointCache[dataItem] = CreatePiePointItem(pie, dataItem, axisPoint);
                    }

                    result.Add(pie);
                    pieCache[axisPoint] = pie;
                }
            }

            return result;
        }

        protected IEnumerable<AxisPoint> GetSeriesAxisPoints(string seriesMember) {
            return DataController.GetSeriesAxisPoints(seriesMember);
        }

        protected override DashboardItemDataInfo LoadDataCore(XpfItemState state) {
            return XpfDataService.GetDashboardItemData(state);
        }

        /// <summary>
        /// When no slice is under the cursor, piePoint is null and With returns a null axis point.
        /// Argument mode highlights the matching slice in every pie, while Points mode only
        /// highlights it within the hovered pie.
        /// </summary>
        protected override void OnMouseMoveOverride(IKpiInteractivityElement sender, EventToCommandEventArgs args) {
            PieItemMouseEventArgs pieMouseArgs = PieItemMouseEventArgsConverter.Convert(args) as PieItemMouseEventArgs;
            PiePointItem piePoint = pieMouseArgs.PiePoint;
            AxisPoint piePointAxisPoint = piePoint.With(x => x.AxisPoint);
            PieItem pieItem = pieMouseArgs.Pie;

            switch(ViewModel.SelectionMode) {
                case ChartSelectionModeViewModel.Argument:
                    pointCache.Values.Where(x => x.AxisPoint.Equals(piePointAxisPoint)).ForEach(x => SetHighlighted(x, true));
                    break;
                case ChartSelectionModeViewModel.Series:
                    SetHighlighted(pieItem, true);
                    break;
                case ChartSelectionModeViewModel.Points:
                    pointCache.Values.Where(x => x.AxisPoint.Equals(piePointAxisPoint) && x.Pie == pieItem).ForEach(x => SetHighlighted(x, true));
                    break;
            }
        }

        /// <summary>
        /// Clears the previous selection before any mode is applied, so a call with an empty list
        /// deselects everything. Argument and Points modes look up the point cache by axis point,
        /// so they only match slices whose data item is that axis point.
        /// </summary>
        protected override void SetSelection(List<AxisPointTuple> values) {
            selected.ForEach(x => { x.IsSelected = false; });
            selected.Clear();

            switch(ViewModel.SelectionMode) {
                case ChartSelectionModeViewModel.Argument:
                    foreach(AxisPointTuple tuple in values) {
                        foreach(AxisPoint axisPoint in tuple.AxisPoints) {
                            PiePointItem pointItem = null;
                            if(pointCache.TryGetValue(axisPoint, out pointItem)) {
                                pointItem.IsSelected = true;
                                selected.Add(pointItem);
                            }
                        }
                    }
                    break;
                case ChartSelectionModeViewModel.Series:
                    foreach(AxisPointTuple tuple in values) {
                        foreach(AxisPoint axisPoint in tuple.AxisPoints) {
                            // Series mode indexes the pie cache without a check, so every axis
                            // point in these tuples must be a current series axis point.
                            pieCache[axisPoint].IsSelected = true;
                            selected.Add(pieCache[axisPoint]);
                        }
                    }
                    break;
                case ChartSelectionModeViewModel.Points:
                    foreach(AxisPointTuple tuple in values) {
                        // Only the pie and point pairs built by GetAxisPointTuple in Points mode
                        // have two elements. Tuples of any other length are ignored.
                        if(tuple.AxisPoints.Count == 2) {
                            PieItem pi = pieCache[tuple.AxisPoints[0]];
                            PiePointItem pointItem = null;
                            if(pointCache.TryGetValue(tuple.AxisPoints[1], out pointItem)) {
                                pointItem.IsSelected = true;
                                selected.Add(pointItem);
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// The checks run in order and the first match decides. Values provided as arguments come
        /// first, then the lack of a series member, and then whether element selection is enabled.
        /// </summary>
        PieLabelControllerBase CreateLabelController() {
            if(ViewModel.ProvideValuesAsArguments) {
                return new PieOnlySeriesLabelController(this);
            }
            if(ViewModel.SummarySeriesMember == null) {
                return new PieOnlyArgumentsLabelController(this);
            }
            if(ViewModel.ContentDescription != null && ViewModel.ContentDescription.ElementSelectionEnabled) {
                return new PieElementSelectionEnabledLabelController(this);
            }
            return new PieArgumentsAndSeriesLabelController(this);
        }


        /// <summary>
        /// When the data item is not itself an AxisPoint, the slice takes the pie's series axis
        /// point, so every point item gets a non-null axis point as long as seriesAxisPoint is not
        /// null.
        /// </summary>
        PiePointItem CreatePiePointItem(PieItem pie, object dataItem, AxisPoint seriesAxisPoint) {
            AxisPoint point = dataItem as AxisPoint;
            if(point == null)
                point = seriesAxisPoint;

            return ViewModelSource.Create(() => new PiePointItem(this, point) {Pie = pie, Argument = dataItem});
        }

        /// <summary>
        /// Builds a new label controller on each call. Percent is the point value divided by the
        /// series total from seriesCache, so a value of 25 out of a total of 200 gives 0.125 before
        /// percent formatting. Value text is the first of the controller's display texts.
        /// </summary>
        string GetFormattedLabel(Series series, SeriesPoint seriesPoint, PieValueType valueType) {
            PieLabelControllerBase controller = CreateLabelController();

            PieDashboardItemViewModel pieViewModel = ViewModel;
            // Numbers are formatted with the culture of the thread that raises the chart event.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            double seriesTotal;
            string valueText = string.Empty;
            string argumentText = string.Empty;
            string percentText = string.Empty;
            if(!seriesCache.TryGetValue(series, out seriesTotal))
                return string.Empty;

            switch(valueType) {
                case PieValueType.Argument:
                    return controller.GetSeriesPointArgumentText(seriesPoint.Tag, ", ");
                case PieValueType.Percent:
                    // A series total of zero makes this division give infinity or NaN rather than
                    // throw.
                    return NumericFormatter.CreateInstance(culture, pieViewModel.PercentFormatViewModel).Format(seriesPoint.Value/seriesTotal);
                case PieValueType.Value:
                    return controller.GetSeriesPointDisplayTexts(series, seriesPoint)[0];
                case PieValueType.ValueAndPercent:
                    valueText = controller.GetSeriesPointDisplayTexts(series, seriesPoint)[0];
                    percentText = NumericFormatter.CreateInstance(culture, pieViewModel.PercentFormatViewModel).Format(seriesPoint.Value/seriesTotal);
                    return string.Format(GetToolTipPattern(valueType), valueText, percentText);
                case PieValueType.ArgumentAndPercent:
                    argumentText = controller.GetSeriesPointArgumentText(seriesPoint.Tag, ", ");
                    percentText = NumericFormatter.CreateInstance(culture, pieViewModel.PercentFormatViewModel).Format(seriesPoint.Value/seriesTotal);
                    return string.Format(GetToolTipPattern(valueType), argumentText, percentText);
                case PieValueType.ArgumentAndValue:
                    argumentText = controller.GetSeriesPointArgumentText(seriesPoint.Tag, ", ");
                    valueText = controller.GetSeriesPointDisplayTexts(series, seriesPoint)[0];
                    return string.Format(GetToolTipPattern(valueType), argumentText, valueText);
                case PieValueType.ArgumentValueAndPercent:
                    argumentText = controller.GetSeriesPointArgumentText(seriesPoint.Tag, ", ");
                    valueText = controller.GetSeriesPointDisplayTexts(series, seriesPoint)[0];
                    percentText = NumericFormatter.CreateInstance(culture, pieViewModel.PercentFormatViewModel).Format(seriesPoint.Value/seriesTotal);
                    return string.Format(GetToolTipPattern(valueType), argumentText, valueText, percentText);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The placeholders follow the argument order of the string.Format calls above. For
        /// example, ArgumentValueAndPercent gives "argument: value (percent)". Single-part types
        /// get an empty pattern but do not use it.
        /// </summary>
        string GetToolTipPattern(PieValueType valueType) {
            switch(valueType) {
                case PieValueType.ValueAndPercent:
                    return "{0} ({1})";
                case PieValueType.ArgumentAndValue:
                case PieValueType.ArgumentAndPercent:
                    return "{0}: {1}";
                case PieValueType.ArgumentValueAndPercent:
                    return "{0}: {1} ({2})";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Tag holds the series axis point, which later identifies the chart series in the label
        /// and tooltip handlers. Outside labels are shown as two columns and every other position
        /// as inside. The argument column falls back to "Argument" when no summary argument member
        /// is set, and colors come from the "Color" column.
        /// </summary>
        PieSeriesItem PrepareSeries(IList selectionValues, AxisPoint axisPoint, string valueDataMember, string seriesName) {
            return new PieSeriesItem(selectionValues, valueDataMember) {
                Tag = axisPoint,
                Name = seriesName,
                PieType = ViewModel.PieType,
                LabelPosition = ViewModel.LabelPosition == PointLabelPosition.Outside?PieLabelPosition.TwoColumns:PieLabelPosition.Inside,
                ArgumentDataMember = ViewModel.Argument.SummaryArgumentMember ?? "Argument",
                ColorDataMember = "Color"
            };
        }

        public bool HasLabels {
            get {
                // Uses only the label content type; the tooltip content type does not affect it.
                return ViewModel.LabelContentType != PieValueType.None;
            }
        }
    }
}
