/*
 * Turns a loaded multidimensional data slice into bindable chart state: panes, Y axes, series
 * items, legend entries, scale options and axis formatters, all rebuilt from scratch in
 * OnDataLoaded. Each series item carries a holder that keys a configurator cache, and later draw
 * callbacks use that holder to find the configurator and slice the stored data back down to a
 * single point. Mouse and keyboard events reach the class through command properties created once
 * in the constructor, and hit-tested points become axis point tuples for the base selection logic.
 * Custom draw and crosshair handlers depend on mdData, dataController and configuratorCache, which
 * only a completed load sets up.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Native;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.DashboardCommon.Viewer;
using DevExpress.DataAccess.Native.Data;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Charts;

namespace DevExpress.DashboardXpf {
    public class ChartItemViewModelXpf : BaseDashboardItemViewModelXpf {
        /// <summary>
        /// Rebuilt on each load with a non-null data slice; the draw, crosshair, legend and
        /// formatting helpers all read it, so they assume a load has already succeeded.
        /// </summary>
        protected AxesChartViewerDataController dataController;
        /// <summary>
        /// Shared by every point label to turn the chart-supplied percent value into the percent
        /// part of the label text.
        /// </summary>
        NumericAxisPercentFormatter percentFormatter = new NumericAxisPercentFormatter();

        public override DashboardItemType ItemType { get { return DashboardItemType.Chart; } }

        /// <summary>
        /// The pane, axis, legend, series and pane-visibility collections are readonly and bound
        /// through the enumerable properties below, so each load clears and refills the same
        /// instances instead of replacing them.
        /// </summary>
        readonly ObservableCollection<PaneViewModelXpf> panesList = new ObservableCollection<PaneViewModelXpf>();
        readonly ObservableCollection<AxisYViewModelXpf> axesYList = new ObservableCollection<AxisYViewModelXpf>();
        readonly ObservableCollection<LegendItem> legendItems = new ObservableCollection<LegendItem>();
        readonly ObservableCollection<ChartSeriesItem> seriesList = new ObservableCollection<ChartSeriesItem>();
        /// <summary>
        /// Maps each series holder to the configurator built from its series template; filled
        /// during OnDataLoaded and read by OnCustomDrawSeriesPoint and
        /// GetCrosshairLabelElementText.
        /// </summary>
        readonly ChartSeriesConfiguratorCache configuratorCache = new ChartSeriesConfiguratorCache();
        readonly ObservableCollection<VisibilityInPaneItem> panesVisibility = new ObservableCollection<VisibilityInPaneItem>();

        /// <summary>
        /// The slice most recently loaded; point-level values are found by slicing it first by a
        /// series holder's point and then by a series point's tag.
        /// </summary>
        MultiDimensionalData mdData;
        /// <summary>
        /// Backing field for the lazy Formatter property; set to null on every load so the next
        /// read builds it again for the current argument type.
        /// </summary>
        FormatterBase formatter;
        /// <summary>
        /// Names of the axes that interactivity acts on, returned by TargetAxis; decided once in
        /// the constructor from the item's interactivity options.
        /// </summary>
        string[] targetAxis;

        /// <summary>
        /// Starts with only the argument axis as the target, then widens it from the item's target
        /// dimensions: Series gives only the series axis, Points gives both, and any other value,
        /// or an item that is not a chart item, keeps the argument default.
        /// </summary>
        public ChartItemViewModelXpf(object parent, string itemName, DashboardItem dashboardItem)
            : base(parent, itemName) {
            LegendViewModel = ViewModelSource.Create<ChartLegendViewModelXpf>();
            targetAxis = new string[] { "Argument" };
            var chartDashboardItem = dashboardItem as ChartDashboardItem;
            if (chartDashboardItem != null) {
                var targetDimensions = chartDashboardItem.InteractivityOptions.TargetDimensions;
                switch (targetDimensions) {
                    case TargetDimensions.Series:
                        this.targetAxis = new string[] { "Series" };
                        break;
                    case TargetDimensions.Points:
                        this.targetAxis = new string[] { "Argument", "Series" };
                        break;
                }
            }
            // Each command comes from a virtual factory, so a subclass can change how an event is
            // handled without touching the public command properties the view binds to.
            CustomDrawSeriesPointCommand = CreateCustomDrawSeriesPointCommand();
            CustomDrawCrosshairCommand = CreateCustomDrawCrosshairCommand();
            MouseUpCommand = CreateMouseUpCommand();
            MouseDoubleClickCommand = CreateMouseDoubleClickCommand();
            KeyUpCommand = CreateKeyUpCommand();
            KeyDownCommand = CreateKeyDownCommand();
        }
        public override DashboardLayoutItem CreateLayoutItem() {
            return new ChartDashboardLayoutItem();
        }
        /// <summary>
        /// Fills the crosshair label of each element with the series name and the formatted values
        /// of every data member at that point, or hides the element when all of those values
        /// display as empty.
        /// </summary>
        public void OnCustomDrawCrosshair(CustomDrawCrosshairEventArgs e) {
            string argText = string.Empty;
            foreach (CrosshairElementGroup cGroup in e.CrosshairElementGroups) {
                foreach (CrosshairElement cElement in cGroup.CrosshairElements) {
                    // The series point's tag holds its axis point and the series tag holds its
                    // ChartSeriesItem; the two nested GetSlice calls narrow the data to that
                    // series and then to that argument.
                    AxisPoint ap = (AxisPoint)cElement.SeriesPoint.Tag;
                    Series series = cElement.Series;
                    MultiDimensionalData slice = mdData.GetSlice(((ChartSeriesItem)series.Tag).Holder.Point).GetSlice(ap);
                    ChartSeriesTemplateViewModel vm = ((ChartSeriesItem)cElement.Series.Tag).Holder.ViewModel;
                    // One display text per data member, so a series with several value members,
                    // such as a range or financial series, shows all of them.
                    string[] displayTexts = new string[vm.DataMembers.Length];
                    for (int column = 0; column < vm.DataMembers.Length; column++) {
                        MeasureDescriptor md = mdData.GetMeasureDescriptorByID(vm.DataMembers[column]);
                        MeasureValue data = slice.GetValue(md);
                        displayTexts[column] = data.DisplayText;
                    }
                    // When every display text is null or empty the point has no data to show, so
                    // the element is hidden instead of showing a blank row.
                    if (displayTexts.Any(text => !string.IsNullOrEmpty(text))) {
                        string argumentText = dataController.GetSeriesPointArgumentText(ap, ", ");
                        // argText remembers the last header written, so a header is set only when
                        // the argument text changes; for example, three elements that share the
                        // argument text "A" set the header once, on the first of them.
                        if (argText != argumentText)
                            cElement.LabelElement.HeaderText = argText = argumentText;
                        cElement.LabelElement.Text = GetCrosshairLabelElementText(series, ap, displayTexts);
                        System.Windows.Media.Color color = GetPointColor(cElement.Series, cElement.SeriesPoint);
                        SolidColorBrush brush = new SolidColorBrush(color);
                        // Freezing makes the WPF brush immutable, which lets the chart use it
                        // without tracking changes.
                        brush.Freeze();
                        cElement.LabelElement.MarkerBrush = brush;
                    }
                    else cElement.Visible = false;
                }
            }
        }
        /// <summary>
        /// A click is handled only when the base class check accepts the mouse event and a hit test
        /// finds a series point; the single tuple is passed on as a one-item list.
        /// </summary>
        public void OnChartMouseUp(ItemEventArgsBase<MouseButtonEventArgs> args) {
            if(CheckMouseButtonEventArgs(args.OriginalEvent)) {
                ChartControl chart = args.Sender as ChartControl;
                AxisPointTuple axisPointTuple = GetAxisPointTuple(chart, args.OriginalEvent.GetPosition(chart));
                if(axisPointTuple != null)
                    ProcessMouseClick(new List<AxisPointTuple>() { axisPointTuple });
            }
        }
        /// <summary>
        /// Only the left button counts; clicks that hit no series point are ignored.
        /// </summary>
        public void OnChartMouseDoubleClick(ItemEventArgsBase<MouseButtonEventArgs> args) {
            if (args.OriginalEvent.ChangedButton == MouseButton.Left) {
                ChartControl chart = args.Sender as ChartControl;
                AxisPointTuple axisPointTuple = GetAxisPointTuple(chart, args.OriginalEvent.GetPosition(chart));
                if (axisPointTuple != null) ProcessMouseDoubleClick(args.OriginalEvent, axisPointTuple);
            }
        }
        public void OnChartKeyDown(KeyEventArgs args) {
            ProcessKeyDown(args);
        }
        public void OnChartKeyUp(KeyEventArgs args) {
            ProcessKeyUp(args);
        }
        public ICommand CustomDrawSeriesPointCommand { get; set; }
        public ICommand CustomDrawCrosshairCommand { get; set; }
        public ICommand MouseUpCommand { get; set; }
        public ICommand MouseDoubleClickCommand { get; set; }
        public ICommand KeyDownCommand { get; set; }
        public ICommand KeyUpCommand { get; set; }

        protected virtual ICommand CreateCustomDrawSeriesPointCommand() {
            return new DelegateCommand<CustomDrawSeriesPointEventArgs>((args) => OnCustomDrawSeriesPoint(args));
        }
        protected virtual ICommand CreateCustomDrawCrosshairCommand() {
            return new DelegateCommand<CustomDrawCrosshairEventArgs>((args) => OnCustomDrawCrosshair(args));
        }
        protected virtual ICommand CreateMouseUpCommand() {
            return new DelegateCommand<ItemEventArgsBase<MouseButtonEventArgs>>((args) => OnChartMouseUp(args));
        }
        protected virtual ICommand CreateMouseDoubleClickCommand() {
            return new DelegateCommand<ItemEventArgsBase<MouseButtonEventArgs>>(args => OnChartMouseDoubleClick(args));
        }
        protected virtual ICommand CreateKeyDownCommand() {
            return new DelegateCommand<KeyEventArgs>(args => OnChartKeyDown(args));
        }
        protected virtual ICommand CreateKeyUpCommand() {
            return new DelegateCommand<KeyEventArgs>(args => OnChartKeyUp(args));
        }

        /// <summary>
        /// Builds custom point label text from the series template's content type; series without a
        /// tag, holders not found in the cache, and templates whose content type is None keep the
        /// chart's own label text.
        /// </summary>
        public virtual void OnCustomDrawSeriesPoint(CustomDrawSeriesPointEventArgs args) {
            if (args.Series.Tag == null) return;
            ChartSeriesConfigurator configurator;
            if (configuratorCache.TryGetValue(((ChartSeriesItem)args.Series.Tag).Holder, out configurator)) {
                ChartSeriesTemplateViewModel seriesViewModel = configurator.ViewModel;
                if (seriesViewModel.PointLabel.ContentType != PointLabelContentTypeEx.None) {
                    ChartPointLabelStrings firstStrings = new ChartPointLabelStrings();
                    ChartPointLabelStrings secondStrings = new ChartPointLabelStrings();
                    MultiDimensionalData data = mdData.GetSlice(((ChartSeriesItem)args.Series.Tag).Holder.Point).GetSlice((AxisPoint)args.SeriesPoint.Tag);

                    // values keeps the raw measure values for the configurator's series name and
                    // value logic, while displayValues keeps the formatted texts shown on the
                    // label.
                    object[] values = new object[seriesViewModel.DataMembers.Length];
                    string[] displayValues = new string[seriesViewModel.DataMembers.Length];
                    for (int i = 0; i < seriesViewModel.DataMembers.Length; i++) {
                        MeasureDescriptor descriptor = mdData.GetMeasureDescriptorByID(seriesViewModel.DataMembers[i]);
                        MeasureValue mv = data.GetValue(descriptor);
                        values[i] = mv.Value;
                        displayValues[i] = mv.DisplayText;
                    }

                    // The argument, series, value and percent strings are gathered separately for
                    // a first and a second label, since some chart series supply two label texts
                    // per point.
                    SetArgumentString(args.SeriesPoint, firstStrings, secondStrings);
                    configurator.SetSeriesName(values, args.Series.Name, firstStrings, secondStrings);
                    configurator.SetValueString(values, displayValues, firstStrings, secondStrings);
                    SetPercentString(args.PercentValue, firstStrings, secondStrings);

                    // The pattern refers to the four gathered parts as placeholders 0 to 3 in the
                    // order argument, series, value and percent; an empty pattern leaves the
                    // labels unchanged.
                    string pattern = ChartLabelsConfigurator.ConstructPattern(seriesViewModel.PointLabel.ContentType, configurator);
                    if (!string.IsNullOrEmpty(pattern)) {
                        args.LabelsTexts[0] = string.Format(pattern, firstStrings.Argument, firstStrings.Series, firstStrings.Value, firstStrings.Percent);
                        // The second label text is written only when the chart supplies more than
                        // one.
                        if (args.LabelsTexts.Length > 1)
                            args.LabelsTexts[1] = string.Format(pattern, secondStrings.Argument, secondStrings.Series, secondStrings.Value, secondStrings.Percent);
                    }
                }
            }
        }
        /// <summary>
        /// Crosshair row text is the series name with the configurator's value string for the
        /// display texts appended directly after it, with no separator added here.
        /// </summary>
        protected virtual string GetCrosshairLabelElementText(Series series, AxisPoint argumentAxisPoint, string[] displayTexts) {
            return ((ChartSeriesItem)series.Tag).Holder.SeriesName + configuratorCache.GetConfigurator(((ChartSeriesItem)series.Tag).Holder).GetCrosshairValueString(displayTexts);
        }

        /// <summary>
        /// DateTime arguments reuse the configured axis X label format, categorical arguments get a
        /// default format, and every other argument type gets a numeric format from
        /// GetNumericFormatViewModel.
        /// </summary>
        protected ValueFormatViewModel CreateValueFormatViewModel(ChartArgumentType argumentType) {
            switch (argumentType) {
                case ChartArgumentType.DateTime:
                    return ChartViewModel.Argument.AxisXLabelFormat;
                case ChartArgumentType.Categorical:
                    return new ValueFormatViewModel();
                default:
                    return new ValueFormatViewModel(GetNumericFormatViewModel());
            }
        }
        /// <summary>
        /// Without a configured numeric format this uses Number with precision 2, the data item's
        /// own unit, no group separator, no plus sign, zero significant digits and an empty
        /// currency culture. A configured format is copied field by field, and an Auto unit is
        /// resolved from the argument data item.
        /// </summary>
        protected NumericFormatViewModel GetNumericFormatViewModel() {
            NumericFormatViewModel nFormat = ChartViewModel.Argument.AxisXLabelFormat == null ? null : ChartViewModel.Argument.AxisXLabelFormat.NumericFormat;
            return nFormat == null ? new NumericFormatViewModel(NumericFormatType.Number, 2, dataController.GetArgumentDataItemNumericUnit(), false, false, 0, string.Empty) : new NumericFormatViewModel() {
                FormatType = nFormat.FormatType,
                Precision = nFormat.Precision,
                Unit = nFormat.Unit == DataItemNumericUnit.Auto ? dataController.GetArgumentDataItemNumericUnit() : nFormat.Unit,
                IncludeGroupSeparator = nFormat.IncludeGroupSeparator,
                ForcePlusSign = nFormat.ForcePlusSign,
                SignificantDigits = nFormat.SignificantDigits,
                CurrencyCulture = nFormat.CurrencyCulture
            };
        }
        /// <summary>
        /// Virtual so a subclass can supply another controller; OnDataLoaded casts the result to
        /// AxesChartViewerDataController, so an override must return that type or a subclass of it.
        /// </summary>
        protected virtual ChartViewerDataControllerBase CreateDataController(MultiDimensionalData mdData, ChartSeriesConfiguratorCache configuratorCache, Dictionary<string, System.Collections.IList> drillDownState, bool isDesignMode) {
            return ChartViewerDataControllerFactory.CreateInstance(ChartViewModel, mdData, configuratorCache, drillDownState, isDesignMode);
        }
        protected override DevExpress.DashboardCommon.Native.DashboardRestfulService.DashboardItemDataInfo LoadDataCore(DevExpress.DashboardCommon.Native.DashboardRestfulService.XpfItemState state) {
            return XpfDataService.GetDashboardItemData(state);
        }
        /// <summary>
        /// Clears every collection and the configurator cache first, so a reload never mixes series
        /// or holders from the previous data with the new ones, then rebuilds panes, axes and
        /// series from the chart view model.
        /// </summary>
        protected override void OnDataLoaded(DevExpress.DashboardCommon.Native.DashboardRestfulService.DashboardItemDataInfo result) {
            configuratorCache.Clear();
            panesList.Clear();
            seriesList.Clear();
            legendItems.Clear();
            axesYList.Clear();
            panesVisibility.Clear();
            mdData = result.MDData;
            // Resetting the cached formatter makes the next Formatter read use the argument type
            // of the new data controller.
            formatter = null;
            if (mdData != null) {
                dataController = (AxesChartViewerDataController)CreateDataController(mdData, configuratorCache, GetDrillDownState(), false);
                // With an empty controller the collections stay cleared and the method returns
                // before the axis X, legend, pane visibility, crosshair and label overlap options
                // below are rebuilt.
                if (dataController.IsEmpty) return;
                string seriesMember = ChartViewModel.SummarySeriesMember;
                IEnumerable<AxisPoint> seriesPoints = dataController.GetSeriesAxisPoints(seriesMember);
                // The argument member name is used as the data member of every series and as the
                // property looked up when limiting visible points, so the "Argument" fallback must
                // match the data source's property name.
                string argumentMember = ChartViewModel.Argument.SummaryArgumentMember ?? "Argument";
                foreach (ChartPaneViewModel paneVM in ChartViewModel.Panes) {
                    string name = !string.IsNullOrEmpty(paneVM.Name) ? paneVM.Name : "Pane";
                    // Rotated charts put the pane scroll bar on the far side and others on the
                    // near side.
                    PaneViewModelXpf pane = new PaneViewModelXpf() { Name = name, Alignment = this.ChartViewModel.Rotated ? ScrollBarAlignment.Far : ScrollBarAlignment.Near };
                    panesList.Add(pane);

                    AxisYViewModelXpf axisY = new AxisYViewModelXpf();
                    axisY.ViewModel = paneVM.PrimaryAxisY;
                    // A non-logarithmic axis still gets base 2 so the property always holds a
                    // valid base; the same rule applies to the secondary axis.
                    axisY.LogarithmicBase = paneVM.PrimaryAxisY.Logarithmic ? paneVM.PrimaryAxisY.LogarithmicBase : 2;
                    axisY.Alignment = AxisAlignment.Near;
                    axisY.TitleVisible = paneVM.PrimaryAxisY.Title != null;
                    axisY.Title = paneVM.PrimaryAxisY.Title;
                    axesYList.Add(axisY);
                    // Stays null when the pane has no secondary axis; series that plot on the
                    // secondary axis and every formatter assignment below go through this
                    // variable.
                    AxisYViewModelXpf secondaryAxisY = null;
                    if (paneVM.SecondaryAxisY != null) {
                        secondaryAxisY = new AxisYViewModelXpf();
                        secondaryAxisY.ViewModel = paneVM.SecondaryAxisY;
                        secondaryAxisY.LogarithmicBase = paneVM.SecondaryAxisY.Logarithmic ? paneVM.SecondaryAxisY.LogarithmicBase : 2;
                        secondaryAxisY.Alignment = AxisAlignment.Far;
                        secondaryAxisY.TitleVisible = paneVM.SecondaryAxisY.Title != null;
                        secondaryAxisY.Title = paneVM.SecondaryAxisY.Title;
                        axesYList.Add(secondaryAxisY);
                    }
                    if (ChartViewModel.Argument != null) {
                        // A categorical argument that is not an ordered discrete one is drawn on a
                        // qualitative scale; this flag also turns off auto grid in the scale
                        // options and turns on label staggering and rotation on axis X.
                        ArgumentQualitativeScale = dataController.ArgumentType == ChartArgumentType.Categorical && !ChartViewModel.Argument.IsOrderedDiscrete;
                        if (ChartViewModel.Argument.IsContinuousDateTimeScale) {
                            ScaleOptions = new ContinuousDateTimeScaleOptions() { AutoGrid = !ArgumentQualitativeScale };
                        }
                        else {
                            ScaleOptions = new ManualDateTimeScaleOptions();
                            DateTimeMeasureUnit unit;
                            // Maps the presentation unit to the chart's measure unit one to one;
                            // any unit not listed, including Day itself, falls back to Day.
                            switch (ChartViewModel.Argument.DateTimePresentationUnit) {
                                case DateTimePresentationUnit.Minute:
                                    unit = DateTimeMeasureUnit.Minute;
                                    break;
                                case DateTimePresentationUnit.Hour:
                                    unit = DateTimeMeasureUnit.Hour;
                                    break;
                                case DateTimePresentationUnit.Month:
                                    unit = DateTimeMeasureUnit.Month;
                                    break;
                                case DateTimePresentationUnit.Quarter:
                                    unit = DateTimeMeasureUnit.Quarter;
                                    break;
                                case DateTimePresentationUnit.Second:
                                    unit = DateTimeMeasureUnit.Second;
                                    break;
                                default:
                                    unit = DateTimeMeasureUnit.Day;
                                    break;
                            }
                            // Aggregation is turned off so each data row stays its own point
                            // instead of being combined inside a measure unit.
                            ScaleOptions = new ManualDateTimeScaleOptions() { MeasureUnit = unit, AggregateFunction = DevExpress.Xpf.Charts.AggregateFunction.None, AutoGrid = !ArgumentQualitativeScale };
                        }
                    }
                    else {
                        ScaleOptions = new AutomaticDateTimeScaleOptions();
                    }
                    // The scale options are frozen when possible so the bound object cannot change
                    // after it is handed to the view.
                    ScaleOptions.If(x => x.CanFreeze).Do(x => x.Freeze());
                    // Both flags start true and are combined with AND over every template in the
                    // pane; a pane with no templates therefore gets the percent formatter.
                    bool onlyPercentValues = true;
                    bool onlyScientificValues = true;
                    foreach (ChartSeriesTemplateViewModel seriesTemplate in paneVM.SeriesTemplates) {
                        ChartSeriesConfigurator configurator = ChartSeriesConfigurator.CreateInstance(seriesTemplate, argumentMember, IgnoreEmptyArgument);
                        // Full-stacked area, bar, line and spline area series always show shares
                        // of a total, so they count as percent-only even without the template
                        // flag. For example, a full-stacked bar next to a plain line without the
                        // flag makes the pane not percent-only.
                        onlyPercentValues &= seriesTemplate.OnlyPercentValues || seriesTemplate.SeriesType == ChartSeriesViewModelType.FullStackedArea || seriesTemplate.SeriesType == ChartSeriesViewModelType.FullStackedBar || seriesTemplate.SeriesType == ChartSeriesViewModelType.FullStackedLine || seriesTemplate.SeriesType == ChartSeriesViewModelType.FullStackedSplineArea;
                        onlyScientificValues &= seriesTemplate.OnlyScientificValues;
                        // Every template is crossed with every series axis point, so two templates
                        // and three series points give six series items in the pane, each sharing
                        // that template's configurator.
                        foreach (AxisPoint ap in seriesPoints) {
                            string seriesName = GetSeriesName(dataController, seriesTemplate, ap, paneVM.SpecifySeriesTitlesWithSeriesName);
                            ChartSeriesItem seriesItem = new ChartSeriesItem(pane, seriesTemplate.PlotOnSecondaryAxis ? secondaryAxisY : axisY, seriesTemplate.SeriesType);
                            seriesItem.ArgumentDataMember = argumentMember;
                            seriesItem.ColorDataMember = ChartColorXPFPropertyDescriptor.ColorMember;
                            seriesItem.ValueDataMembers.AddRange(seriesTemplate.DataMembers);
                            seriesItem.Name = seriesName;
                            seriesItem.MarkerVisible = seriesTemplate.ShowPointMarkers;
                            // When the argument is not categorical and a summary argument member
                            // exists, rows whose argument equals this fixed string value are
                            // filtered out of the series.
                            if (IgnoreEmptyArgument) seriesItem.DataFilters.Add(new DataFilter() { Condition = DataFilterCondition.NotEqual, ColumnName = seriesItem.ArgumentDataMember, DataType = typeof(string), Value = "D86D8A6C-0D87-4CA4-9C15-3356A83699B5" });
                            // With IgnoreEmptyPoints on, rows whose first value member is null are
                            // filtered out; a template whose first data member is empty gets no
                            // such filter.
                            if (seriesTemplate.IgnoreEmptyPoints && !string.IsNullOrEmpty(seriesTemplate.DataMembers[0])) seriesItem.DataFilters.Add(new DataFilter() { Condition = DataFilterCondition.NotEqual, ColumnName = seriesTemplate.DataMembers[0], DataType = typeof(object), Value = null });
                            // Only candlestick, high-low-close and stock series list themselves in
                            // the chart legend; the legend entries for other series come from the
                            // controller's legend info in SetLegendAlignment.
                            seriesItem.ShowInLegend = seriesTemplate.SeriesType == ChartSeriesViewModelType.CandleStick || seriesTemplate.SeriesType == ChartSeriesViewModelType.HighLowClose || seriesTemplate.SeriesType == ChartSeriesViewModelType.Stock;
                            seriesItem.LabelsVisibility = seriesTemplate.PointLabel != null && (seriesTemplate.PointLabel.ShowPointLabels || seriesTemplate.PointLabel.ContentType != PointLabelContentTypeEx.None);
                            if (seriesItem.LabelsVisibility) {
                                if (seriesItem.SeriesType == ChartSeriesViewModelType.Bar) {
                                    // Inside maps to a centered bar label and any other position
                                    // puts it outside; bubble labels follow the same rule.
                                    seriesItem.BarLabelPosition = seriesTemplate.PointLabel.Position == PointLabelPosition.Inside ? Bar2DLabelPosition.Center : Bar2DLabelPosition.Outside;
                                }
                                if (seriesItem.SeriesType == ChartSeriesViewModelType.Bubble) {
                                    seriesItem.BubbleLabelPosition = seriesTemplate.PointLabel.Position == PointLabelPosition.Inside ? Bubble2DLabelPosition.Center : Bubble2DLabelPosition.Outside;
                                }
                                // Hide and None keep their meaning and any other overlapping mode
                                // uses the chart default.
                                switch (seriesTemplate.PointLabel.OverlappingMode) {
                                    case PointLabelOverlappingMode.Hide:
                                        seriesItem.LabelsResolveOverlappingMode = ResolveOverlappingMode.HideOverlapped;
                                        break;
                                    case PointLabelOverlappingMode.None:
                                        seriesItem.LabelsResolveOverlappingMode = ResolveOverlappingMode.None;
                                        break;
                                    default:
                                        seriesItem.LabelsResolveOverlappingMode = ResolveOverlappingMode.Default;
                                        break;
                                }
                            }
                            // The holder ties the series to its axis point, first value member,
                            // template and name; it is the key under which the configurator is
                            // cached and the object the draw, crosshair and color code later read
                            // back from the series tag.
                            XPFSeriesHolder seriesHolder = new XPFSeriesHolder() { Point = ap, AxisY = null, ValueDataMember = seriesItem.ValueDataMembers[0], ViewModel = seriesTemplate, SeriesName = seriesItem.Name };
                            seriesItem.Holder = seriesHolder;
                            configuratorCache.Add(seriesHolder, configurator);
                            ChartMultiDimensionalDataSourceBase seriesData = dataController.GetDataSourceXPF(seriesHolder, seriesTemplate);
                            // The added color property is what the ColorDataMember set above binds
                            // to, so each point can take its color from the data.
                            seriesData.Properties.Add(new ChartColorXPFPropertyDescriptor(seriesData));
                            seriesItem.SeriesData = seriesData;
                            bool isLegendSeriesType = (seriesItem.SeriesType == ChartSeriesViewModelType.HighLowClose || seriesItem.SeriesType == ChartSeriesViewModelType.CandleStick || seriesItem.SeriesType == ChartSeriesViewModelType.Stock);
                            // Financial series types skip the single series color; other types use
                            // the first argument's color, lightened for area, step area, spline
                            // area, range area and bubble series.
                            if (!isLegendSeriesType) {
                                System.Drawing.Color firstArgumentColor = seriesData.GetFirstArgumentColor();
                                bool shouldLighten = seriesItem.SeriesType == ChartSeriesViewModelType.Area || seriesItem.SeriesType == ChartSeriesViewModelType.StepArea ||
                                    seriesItem.SeriesType == ChartSeriesViewModelType.SplineArea || seriesItem.SeriesType == ChartSeriesViewModelType.RangeArea || seriesItem.SeriesType == ChartSeriesViewModelType.Bubble;
                                SolidColorBrush solidBrush = new SolidColorBrush(ColorHelper.FromColor(firstArgumentColor, shouldLighten));
                                solidBrush.Freeze();
                                seriesItem.Color = solidBrush;
                            }
                            seriesList.Add(seriesItem);
                        }
                    }
                    // The formatter choice applies to both Y axes of the pane: percent when every
                    // template is percent-only, scientific when every one is scientific-only, and
                    // the general formatter otherwise.
                    if (onlyPercentValues) {
                        axisY.Formatter = new PercentAxisFormatter();
                        if (secondaryAxisY != null)
                            secondaryAxisY.Formatter = new PercentAxisFormatter();
                    }
                    else if (onlyScientificValues) {
                        axisY.Formatter = new ScientificAxisFormatter();
                        if (secondaryAxisY != null)
                            secondaryAxisY.Formatter = new ScientificAxisFormatter();
                    }
                    else {
                        axisY.Formatter = new AxisFormatter();
                        if (secondaryAxisY != null)
                            secondaryAxisY.Formatter = new AxisFormatter();
                    }
                }
                DefaultPane = Panes.FirstOrDefault();
                AxisXVisualRangeMaxValue = null;
                // When visible points are limited and the first series has more points than
                // allowed, the axis X visual range ends at the argument of the last allowed point.
                // For example, a limit of 5 with 12 points reads the argument of index 4; with 5
                // or fewer points the maximum stays null.
                if (ChartViewModel.AxisX.LimitVisiblePoints && seriesList.Count > 0) {
                    ChartMultiDimensionalDataSourceBase seriesData = seriesList[0].SeriesData;
                    if (seriesData.Count > ChartViewModel.AxisX.VisiblePointsCount) {
                        System.ComponentModel.PropertyDescriptor prop = seriesData.Properties[argumentMember];
                        AxisXVisualRangeMaxValue = prop.GetValue(seriesData[ChartViewModel.AxisX.VisiblePointsCount - 1]);
                    }
                }
                // The formatter needs the current data controller, so it is created only after the
                // controller exists.
                AxisXFormatter = CreateAxisXFormatter();
                AxisXFormatter.DataController = dataController;
                SetLegendAlignment(ChartViewModel.Legend);
                // Every pane first gets a hidden entry, then one more entry marks a single pane
                // visible: the first pane for rotated charts, the last otherwise. Three unrotated
                // panes give four entries, the last showing the pane at index 2.
                foreach (PaneViewModelXpf pane in Panes) panesVisibility.Add(new VisibilityInPaneItem() { Pane = pane, Visible = false });
                panesVisibility.Add(new VisibilityInPaneItem() { Pane = panesList[ViewModel.Rotated ? 0 : panesList.Count - 1], Visible = true });
            }
            // Built after the panes loop because the overlap options read
            // ArgumentQualitativeScale, which the loop sets.
            CrosshairOptions = CreateCrosshairOptions();
            AxisXLabelResolveOverlappingOptions = CreateAxisXLabelResolveOverlappingOptions();
        }

        /// <summary>
        /// Axis X labels may stagger or rotate only on a qualitative scale.
        /// </summary>
        AxisLabelResolveOverlappingOptions CreateAxisXLabelResolveOverlappingOptions() {
            return new AxisLabelResolveOverlappingOptions() {
                AllowStagger = ArgumentQualitativeScale,
                AllowRotate = ArgumentQualitativeScale
            };
        }

        /// <summary>
        /// Points are highlighted under the crosshair only when interactivity is enabled; the
        /// argument line and group headers stay hidden.
        /// </summary>
        protected virtual CrosshairOptions CreateCrosshairOptions() {
            return new CrosshairOptions() {
                ShowArgumentLine = false,
                ShowGroupHeaders = false,
                HighlightPoints = IsInteractivityEnabled,
                CrosshairLabelMode = CrosshairLabelMode
            };
        }

        /// <summary>
        /// Each selected tuple contributes only its first axis point, and the whole selection is
        /// replaced with a new collection so the binding sees the change.
        /// </summary>
        protected override void SetSelection(List<AxisPointTuple> values) {
            ObservableCollection<AxisPoint> result = new ObservableCollection<AxisPoint>();
            foreach (AxisPointTuple tuple in values)
                result.Add(tuple.AxisPoints[0]);
            this.SelectedItems = result;
        }
        protected virtual AxisFormatterBase CreateAxisXFormatter() {
            return new AxisXArgumentFormatter(Formatter);
        }
        #region XPF Specific
        public virtual CrosshairOptions CrosshairOptions { get; set; }
        public virtual object AxisXVisualRangeMaxValue { get; set; }
        public virtual DateTimeScaleOptionsBase ScaleOptions { get; set; }
        public virtual bool ArgumentQualitativeScale { get; set; }

        /// <summary>
        /// The crosshair shows one label shared by all series unless a subclass overrides this.
        /// </summary>
        public virtual CrosshairLabelMode CrosshairLabelMode { get { return CrosshairLabelMode.ShowCommonForAllSeries; } }
        public virtual AxisFormatterBase AxisXFormatter { get; set; }
        public virtual AxisLabelResolveOverlappingOptions AxisXLabelResolveOverlappingOptions { get; set; }
        public virtual ObservableCollection<AxisPoint> SelectedItems { get; set; }

        public IEnumerable<VisibilityInPaneItem> PanesVisibility { get { return panesVisibility; } }
        public IEnumerable<PaneViewModelXpf> Panes { get { return panesList; } }
        public IEnumerable<AxisYViewModelXpf> AxesY { get { return axesYList; } }
        public IEnumerable<ChartSeriesItem> Series { get { return seriesList; } }
        public IEnumerable<LegendItem> LegendItems { get { return legendItems; } }
        public virtual PaneViewModelXpf DefaultPane { get; set; }
        public ChartDashboardItemViewModel ChartViewModel { get { return ViewModel; } }
        public ChartDashboardItemViewModel ViewModel { get { return (ChartDashboardItemViewModel)ItemViewModel; } }
        public virtual ChartLegendViewModelXpf LegendViewModel { get; set; }
        /// <summary>
        /// A rotated chart lays its panes out horizontally, otherwise vertically.
        /// </summary>
        public Orientation PaneLayoutDirection { get { return ChartViewModel.Rotated ? Orientation.Horizontal : Orientation.Vertical; } }
        public bool EnableAxisXNavigation { get { return ChartViewModel.AxisX.EnableZooming || ChartViewModel.AxisX.LimitVisiblePoints; } }
        /// <summary>
        /// A non-logarithmic axis X reports base 10 so the bound value is never empty.
        /// </summary>
        public int? AxisXLogarithmicBase { get { return ChartViewModel.AxisX.Logarithmic ? ChartViewModel.AxisX.LogarithmicBase : (int?)10; } }
        /// <summary>
        /// Returns null while the axis is visible so the view keeps its default visibility, and
        /// false to hide it; the title visibility works the same way.
        /// </summary>
        public bool? AxisXVisible { get { return ChartViewModel.AxisX.Visible ? (bool?)null : false; } }
        public bool? AxisXTitleVisible { get { return ChartViewModel.AxisX.Title != null ? (bool?)null : false; } }
        public string AxisXTitle { get { return ChartViewModel.AxisX.Title == null ? string.Empty : ChartViewModel.AxisX.Title; } }

        protected ChartArgumentType ArgumentType { get { return this.dataController.ArgumentType; } }
        protected MultiDimensionalData MdData { get { return this.mdData; } }
        protected internal FormatterBase Formatter {
            get {
                // The formatter is created lazily from the argument type and cached until the next
                // load.
                if (formatter == null)
                    formatter = FormatterBase.CreateFormatter(CreateValueFormatViewModel(ArgumentType));
                return formatter;
            }
            set { this.formatter = value; }
        }
        /// <summary>
        /// Empty arguments are filtered only when a summary argument member exists and the argument
        /// is not categorical.
        /// </summary>
        bool IgnoreEmptyArgument {
            get {
                if (string.IsNullOrEmpty(ChartViewModel.Argument.SummaryArgumentMember)) return false;
                return ChartViewModel.Argument.Type != ChartArgumentType.Categorical;
            }
        }
        protected override string[] TargetAxis { get { return targetAxis; } }
        /// <summary>
        /// Fills the legend items only when the legend is visible, then places the legend from its
        /// inside or outside position; a position without a case below leaves the previous
        /// placement.
        /// </summary>
        void SetLegendAlignment(ChartLegendViewModel legend) {
            if (legend.Visible) {
                IList<Tuple<string, System.Drawing.Color>> legendInfo = dataController.GetLegendInfo();
                foreach (var info in legendInfo) {
                    var brush = new SolidColorBrush(ColorHelper.FromColor(info.Item2));
                    brush.Freeze();
                    legendItems.Add(new LegendItem() {
                        Text = info.Item1,
                        Color = brush
                    });
                }
            }
            // Inside positions stay within the diagram, using Top or Bottom vertically.
            if (legend.IsInsideDiagram)
                switch (legend.InsidePosition) {
                    case ChartLegendInsidePosition.TopLeftHorizontal:
                        LegendViewModel.HorizontalPosition = HorizontalPosition.Left;
                        LegendViewModel.VerticalPosition = VerticalPosition.Top;
                        LegendViewModel.Orientation = Orientation.Horizontal;
                        break;
                    case ChartLegendInsidePosition.TopCenterHorizontal:
                        LegendViewModel.HorizontalPosition = HorizontalPosition.Center;
                        LegendViewModel.VerticalPosition = VerticalPosition.Top;
                        LegendViewModel.Orientation = Orientation.Horizontal;
                        break;
                    case ChartLegendInsidePosition.TopRightHorizontal:
                        LegendViewModel.HorizontalPosition = HorizontalPosition.Right;
                        LegendViewModel.VerticalPosition = VerticalPosition.Top;
                        LegendViewModel.Orientation = Orientation.Horizontal;
                        break;
                    case ChartLegendInsidePosition.BottomLeftHorizontal:
                        LegendViewModel.HorizontalPosition = HorizontalPosition.Left;
                        LegendViewModel.VerticalPosition = VerticalPosition.Bottom;
                        LegendViewModel.Orientation = Orientation.Horizontal;
                        break;
                    case ChartLegendInsidePosition.BottomCenterHorizontal:
                        LegendViewModel.HorizontalPosition = HorizontalPosition.Center;
                        LegendViewModel.VerticalPosition = VerticalPosition.Bottom;
                        LegendViewModel.Orientation = Orientation.Horizontal;
                        break;
                    case ChartLegendInsidePosition.BottomRightHorizontal:
                        LegendViewModel.HorizontalPosition = HorizontalPosition.Right;
                        LegendViewModel.VerticalPosition = VerticalPosition.Bottom;
                        LegendViewModel.Orientation = Orientation.Horizontal;
                        break;
                    case ChartLegendInsidePosition.TopLeftVertical:
                        LegendViewModel.HorizontalPosition = HorizontalPosition.Left;
                        LegendViewModel.VerticalPosition = VerticalPosition.Top;
                        LegendViewModel.Orientation = Orientation.Vertical;
                        break;
                    case ChartLegendInsidePosition.TopCenterVertical:
                        LegendViewModel.HorizontalPosition = HorizontalPosition.Center;
                        LegendViewModel.VerticalPosition = VerticalPosition.Top;
                        LegendViewModel.Orientation = Orientation.Vertical;
                        break;
                    case ChartLegendInsidePosition.TopRightVertical:
                        LegendViewModel.HorizontalPosition = HorizontalPosition.Right;
                        LegendViewModel.VerticalPosition = VerticalPosition.Top;
                        LegendViewModel.Orientation = Orientation.Vertical;
                        break;
                    case ChartLegendInsidePosition.BottomLeftVertical:
                        LegendViewModel.HorizontalPosition = HorizontalPosition.Left;
                        LegendViewModel.VerticalPosition = VerticalPosition.Bottom;
                        LegendViewModel.Orientation = Orientation.Vertical;
                        break;
                    case ChartLegendInsidePosition.BottomCenterVertical:
                        LegendViewModel.HorizontalPosition = HorizontalPosition.Center;
                        LegendViewModel.VerticalPosition = VerticalPosition.Bottom;
                        LegendViewModel.Orientation = Orientation.Vertical;
                        break;
                    case ChartLegendInsidePosition.BottomRightVertical:
                        LegendViewModel.HorizontalPosition = HorizontalPosition.Right;
                        LegendViewModel.VerticalPosition = VerticalPosition.Bottom;
                        LegendViewModel.Orientation = Orientation.Vertical;
                        break;
                }
            else
                switch (legend.OutsidePosition) {
                    case ChartLegendOutsidePosition.TopLeftHorizontal:
                        LegendViewModel.HorizontalPosition = HorizontalPosition.Left;
                        LegendViewModel.VerticalPosition = VerticalPosition.TopOutside;
                        LegendViewModel.Orientation = Orientation.Horizontal;
                        break;
                    case ChartLegendOutsidePosition.TopCenterHorizontal:
                        LegendViewModel.HorizontalPosition = HorizontalPosition.Center;
                        LegendViewModel.VerticalPosition = VerticalPosition.TopOutside;
                        LegendViewModel.Orientation = Orientation.Horizontal;
                        break;
                    case ChartLegendOutsidePosition.TopRightHorizontal:
                        LegendViewModel.HorizontalPosition = HorizontalPosition.Right;
                        LegendViewModel.VerticalPosition = VerticalPosition.TopOutside;
                        LegendViewModel.Orientation = Orientation.Horizontal;
                        break;
                    case ChartLegendOutsidePosition.BottomLeftHorizontal:
                        LegendViewModel.HorizontalPosition = HorizontalPosition.Left;
                        LegendViewModel.VerticalPosition = VerticalPosition.BottomOutside;
                        LegendViewModel.Orientation = Orientation.Horizontal;
                        break;
                    case ChartLegendOutsidePosition.BottomCenterHorizontal:
                        LegendViewModel.HorizontalPosition = HorizontalPosition.Center;
                        LegendViewModel.VerticalPosition = VerticalPosition.BottomOutside;
                        LegendViewModel.Orientation = Orientation.Horizontal;
                        break;
                    case ChartLegendOutsidePosition.BottomRightHorizontal:
                        LegendViewModel.HorizontalPosition = HorizontalPosition.Right;
                        LegendViewModel.VerticalPosition = VerticalPosition.BottomOutside;
                        LegendViewModel.Orientation = Orientation.Horizontal;
                        break;
                    case ChartLegendOutsidePosition.TopLeftVertical:
                        LegendViewModel.HorizontalPosition = HorizontalPosition.LeftOutside;
                        LegendViewModel.VerticalPosition = VerticalPosition.Top;
                        LegendViewModel.Orientation = Orientation.Vertical;
                        break;
                    case ChartLegendOutsidePosition.TopRightVertical:
                        LegendViewModel.HorizontalPosition = HorizontalPosition.RightOutside;
                        LegendViewModel.VerticalPosition = VerticalPosition.Top;
                        LegendViewModel.Orientation = Orientation.Vertical;
                        break;
                    case ChartLegendOutsidePosition.BottomLeftVertical:
                        LegendViewModel.HorizontalPosition = HorizontalPosition.LeftOutside;
                        LegendViewModel.VerticalPosition = VerticalPosition.Bottom;
                        LegendViewModel.Orientation = Orientation.Vertical;
                        break;
                    case ChartLegendOutsidePosition.BottomRightVertical:
                        LegendViewModel.HorizontalPosition = HorizontalPosition.RightOutside;
                        LegendViewModel.VerticalPosition = VerticalPosition.Bottom;
                        LegendViewModel.Orientation = Orientation.Vertical;
                        break;
                }
            // Null leaves the legend's default visibility in place; false hides it.
            this.LegendViewModel.Visible = legend.Visible ? (bool?)null : false;
        }
        /// <summary>
        /// Without an argument color dimension the marker uses the series color, worked out and
        /// lightened by the same series type rule as in OnDataLoaded; otherwise the controller
        /// supplies a color per point.
        /// </summary>
        Color GetPointColor(Series series, SeriesPoint seriesPoint) {
            if (ChartViewModel.ArgumentColorDimension == null) {
                System.Drawing.Color firstArgumentColor = ((ChartMultiDimensionalDataSourceBase)series.DataSource).GetFirstArgumentColor();
                ChartSeriesViewModelType seriesType = ((ChartSeriesItem)series.Tag).Holder.ViewModel.SeriesType;
                bool shouldLighten = seriesType == ChartSeriesViewModelType.Area ||
                    seriesType == ChartSeriesViewModelType.StepArea ||
                    seriesType == ChartSeriesViewModelType.SplineArea ||
                    seriesType == ChartSeriesViewModelType.RangeArea ||
                    seriesType == ChartSeriesViewModelType.Bubble;
                return ColorHelper.FromColor(firstArgumentColor, shouldLighten);
            }
            return ColorHelper.FromColor(dataController.GetColor(((ChartSeriesItem)series.Tag).Holder, (AxisPoint)seriesPoint.Tag, seriesPoint.Tag));
        }
        /// <summary>
        /// With a summary series member the name joins the axis point's root path texts with " - ",
        /// such as "North - Retail"; without one it is the template name or "Series". Adding the
        /// template name turns "North - Retail" into "North - Retail - Sales" for a template named
        /// Sales.
        /// </summary>
        string GetSeriesName(AxesChartViewerDataController dataController, ChartSeriesTemplateViewModel seriesViewModel, AxisPoint axisPoint, bool specifySeriesTitleWithSeriesName) {
            string name;
            if (ChartViewModel.SummarySeriesMember != null)
                name = string.Join(" - ", dataController.GetRootPathDisplayTexts(axisPoint));
            else
                name = string.IsNullOrEmpty(seriesViewModel.Name) ? "Series" : seriesViewModel.Name;
            if (specifySeriesTitleWithSeriesName)
                name = string.Format("{0} - {1}", name, seriesViewModel.Name);
            return name;
        }
        /// <summary>
        /// Non-categorical arguments go through the cached Formatter, categorical ones through the
        /// controller's display text; both labels get the same argument text.
        /// </summary>
        void SetArgumentString(SeriesPoint seriesPoint, ChartPointLabelStrings firstLabel, ChartPointLabelStrings secondLabel) {
            object arg = GetSeriesPointArgument(seriesPoint);
            string argText = ArgumentType != ChartArgumentType.Categorical ? Formatter.Format(arg) : dataController.GetArgumentDisplayText(arg);
            firstLabel.Argument = argText;
            secondLabel.Argument = argText;
        }
        void SetPercentString(object value, ChartPointLabelStrings firstLabel, ChartPointLabelStrings secondLabel) {
            string percentText = percentFormatter.Format(value);
            firstLabel.Percent = percentText;
            secondLabel.Percent = percentText;
        }
        /// <summary>
        /// Hit-tests the chart at the mouse position and wraps the hit point's axis point, or
        /// returns null when no series point is under the cursor.
        /// </summary>
        AxisPointTuple GetAxisPointTuple(ChartControl chartControl, System.Windows.Point point) {
            SeriesPoint seriesPoint = chartControl.CalcHitInfo(point).SeriesPoint;
            return seriesPoint == null ? null : new AxisPointTuple((AxisPoint)seriesPoint.Tag);
        }
        /// <summary>
        /// Reads the argument in the form that matches the argument type: the DateTime argument for
        /// dates, the numeric argument for the numerical types, and the plain argument for
        /// categorical and any other type.
        /// </summary>
        object GetSeriesPointArgument(SeriesPoint point) {
            switch (ArgumentType) {
                case ChartArgumentType.DateTime: return point.DateTimeArgument;
                case ChartArgumentType.Numerical:
                case ChartArgumentType.NumericalAutoDetect:
                case ChartArgumentType.NumericalDate:
                case ChartArgumentType.NumericalQuarter: return point.NumericalArgument;
                case ChartArgumentType.Categorical:
                default: return point.Argument;
            }
        }
        #endregion
    }
}
