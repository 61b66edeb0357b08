/*
 * Drives a range filter item in the XPF dashboard. OnDataLoaded builds a
 * RangeFilterViewerDataController and the client range data. UpdateScale then turns that range
 * data into an IRangeClientScale for a given width, and Min, Max, Start, End, FormatText and range
 * validation read that scale, falling back to null, empty, 0 or false until it exists. Range
 * changes go through SetRange to the interactivity controller created in
 * CreateInteractivityController. Changes to SelectionStart and SelectionEnd are grouped: only the
 * first one after an update hands a deferred update to the dashboard control.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Native;
using DevExpress.DashboardCommon.Native.DashboardRestfulService;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.DashboardCommon.Viewer;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardXpf.DataProxies;
using DevExpress.Mvvm.Native;
using DevExpress.XtraEditors;
using DevExpress.Xpf.Charts;
using IntervalValue = DevExpress.DashboardCommon.Viewer.IntervalValue;

namespace DevExpress.DashboardXpf {
    public class RangeItemViewModelXpf : BaseDashboardItemViewModelXpf, IRangeItemViewModelXpf {
        public virtual object SelectionStart {
            get;
            set;
        }
        public virtual object SelectionEnd {
            get;
            set;
        }

        protected virtual void OnSelectionStartChanged() {
            InvalidateSelectionRange();
        }

        protected virtual void OnSelectionEndChanged() {
            InvalidateSelectionRange();
        }

        /// <summary>
        /// True while no deferred selection update is pending. The constructor sets it to true, so
        /// the first start or end change triggers a deferred update.
        /// </summary>
        bool IsSelectionRangeValid { get; set; }

        /// <summary>
        /// Only the first change after an update does anything. It clears the flag, requests a
        /// redraw and passes UpdateSelectionRange to the dashboard control's Add. Further changes
        /// return early until that update runs and sets the flag again.
        /// </summary>
        void InvalidateSelectionRange() {
            if(!IsSelectionRangeValid)
                return;
            IsSelectionRangeValid = false;
            DashboardViewModel.DashboardControl.InvalidateVisual();
            DashboardViewModel.DashboardControl.Add(() => UpdateSelectionRange());
        }

        /// <summary>
        /// Sets the flag back to true after applying, so the next change to start or end again
        /// passes an update to the dashboard control.
        /// </summary>
        void UpdateSelectionRange() {
            SetSelectionRange(SelectionStart, SelectionEnd);
            IsSelectionRangeValid = true;
        }

        public override string[] DateTimePeriodNames {
            // Returns an empty array when the item does not support date-time periods.
            get { return ViewModel.SupportDateTimePeriods ? ViewModel.DateTimePeriods.Select(p => p.Name).ToArray() : new string[0]; }
        }

        /// <summary>
        /// When this is true, ValidateRange compares years as numbers instead of whole dates.
        /// </summary>
        bool IsYearGroupInterval { get { return ViewModel.Argument.DateTimeGroupInterval == DateTimeGroupInterval.Year; } }

        /// <summary>
        /// Shared with the data controller created in OnDataLoaded. GetSeriesPoints stores the
        /// configurator for each RangeSeries here.
        /// </summary>
        readonly ChartSeriesConfiguratorCache configuratorCache = new ChartSeriesConfiguratorCache();

        RangeFilterViewerDataController _dataController;
        RangeControlClientData _rangeData;
        RangeFilterInteractivityController interactivityController;
        IRangeClientScale _scale;

        public string ArgumentDataMember {
            // Falls back to "Argument" when no summary argument member is set.
            get { return ViewModel.Argument.SummaryArgumentMember ?? "Argument"; }
        }
        /// <summary>
        /// A new object is assigned after the master filter is cleared and after a date-time period
        /// is applied. Only its identity changes; it carries no data.
        /// </summary>
        public virtual object ChangeToken {
            get;
            set;
        }
        public virtual DashboardItemDataInfo Data {
            get;
            set;
        }
        public object End {
            get { return _scale == null ? null : _scale.End; }
        }
        public bool IgnoreEmptyArgument {
            // True only when a summary argument member is set and the argument type is not
            // qualitative.
            get { return string.IsNullOrEmpty(ViewModel.Argument.SummaryArgumentMember) ? false : ViewModel.Argument.Type != ChartArgumentType.Qualitative; }
        }
        public bool IsContinuousDateTimeScale {
            get { return ViewModel.Argument.IsContinuousDateTimeScale; }
        }
        public bool IsQualitativeScale {
            // IsReady is checked first because _dataController exists only once data has loaded.
            // Ordered discrete arguments also count as qualitative.
            get { return IsReady ? _dataController.ArgumentType == ChartArgumentType.Qualitative || ViewModel.Argument.IsOrderedDiscrete : false; }
        }
        public bool IsReady {
            get { return ViewModel.IsReady && Data != null; }
        }
        public bool IsValid {
            // Valid only after OnDataLoaded has set _rangeData.
            get { return _rangeData.IsValid; }
        }
        public override DashboardItemType ItemType {
            get { return DashboardItemType.Range; }
        }
        public object Max {
            get { return _scale == null ? null : _scale.Max; }
        }
        public DateTimeMeasureUnit MeasureUnit {
            get {
                // Maps each listed presentation unit to the matching measure unit. Any unit not
                // listed falls back to Day.
                switch(ViewModel.Argument.DateTimePresentationUnit) {
                    case DateTimePresentationUnit.Quarters:
                        return DateTimeMeasureUnit.Quarter;
                    case DateTimePresentationUnit.Months:
                        return DateTimeMeasureUnit.Month;
                    case DateTimePresentationUnit.Hours:
                        return DateTimeMeasureUnit.Hour;
                    case DateTimePresentationUnit.Minutes:
                        return DateTimeMeasureUnit.Minute;
                    case DateTimePresentationUnit.Seconds:
                        return DateTimeMeasureUnit.Second;
                    default:
                        return DateTimeMeasureUnit.Day;
                }
            }
        }
        public object Min {
            get { return _scale == null ? null : _scale.Min; }
        }
        public object Start {
            get { return _scale == null ? null : _scale.Start; }
        }

        public new RangeFilterDashboardItemViewModel ViewModel {
            get { return (RangeFilterDashboardItemViewModel)ItemViewModel; }
        }

        protected override string[] TargetAxis { get { return new string[] { "Argument" }; } }

        public RangeItemViewModelXpf(object parent, string itemName)
            : base(parent, itemName) {
            IsSelectionRangeValid = true;
        }

        public override DashboardLayoutItem CreateLayoutItem() {
            return new RangeDashboardLayoutItem();
        }
        public string FormatText(object value) {
            // Normalizes the value against the scale and turns that position back into text.
            // Returns an empty string while no scale exists.
            if(_scale == null)
                return string.Empty;
            return _scale.ValueToString(_scale.GetNormalizedValue(value));
        }
        public double GetComparableValue(object realValue) {
            return _scale == null ? 0 : _scale.GetNormalizedValue(realValue);
        }
        public NormalizedRangeInfo GetNormalizedInfo(object selectionStart, object selectionEnd) {
            // Each bound is either an IntervalValue, in which case its normalized value is used,
            // or it is unboxed as an int. For example, an IntervalValue at 0.25 and a boxed 1 give
            // the range 0.25 to 1.
            double left = (selectionStart as IntervalValue).Return(x => x.NormalizedValue, () => (int)selectionStart);
            double right = (selectionEnd as IntervalValue).Return(x => x.NormalizedValue, () => (int)selectionEnd);
            return new NormalizedRangeInfo(left, right, RangeControlValidationType.Auto, ChangedBoundType.Both);
        }
        public object GetRealValue(double comparable) {
            // Wraps the comparable value in an IntervalValue that has only its normalized value
            // set, which is the field GetNormalizedInfo reads back.
            return new IntervalValue(null, null, comparable, null);
        }
        public IEnumerable<IRangeControlSeriesPoint> GetSeriesPoints(object axisY) {
            // Builds one point for each pair of series template and series axis point. For
            // example, two templates and three series values give six points.
            var result = new List<IRangeControlSeriesPoint>();
            string argumentDataMember = ViewModel.Argument.SummaryArgumentMember ?? "Argument";
            IEnumerable<AxisPoint> seriesAxisPoints = _dataController.GetSeriesAxisPoints(ViewModel.SummarySeriesMember);
            foreach(ChartSeriesTemplateViewModel seriesTemplate in ViewModel.SeriesTemplates) {
                // One configurator is created per template and reused for all of that template's
                // axis points.
                ChartSeriesConfigurator configurator = ChartSeriesConfigurator.CreateInstance(seriesTemplate, argumentDataMember, IgnoreEmptyArgument);
                foreach(AxisPoint seriesAxisPoint in seriesAxisPoints) {
                    var seriesPoint = new RangeControlSeriesPoint();
                    seriesPoint.SeriesType = seriesTemplate.SeriesType.ToChartSeriesType();
                    seriesPoint.Tag = seriesAxisPoint;
                    // Only the template's first data member is used as the value column.
                    seriesPoint.ValueDataMember = seriesTemplate.DataMembers[0];

                    var seriesData = new RangeSeries(seriesAxisPoint, axisY, seriesTemplate.DataMembers[0]);
                    // The series is registered in the cache that was given to the data controller,
                    // before its data source is built.
                    configuratorCache.Add(seriesData, configurator);
                    ChartMultiDimensionalDataSourceBase dataTable = _dataController.GetDataSourceXPF(seriesData, seriesTemplate);
                    // Adds the colour column whose name RangeControlSeriesPoint.ColorDataMember
                    // reports.
                    dataTable.Properties.Add(new ChartColorXPFPropertyDescriptor(dataTable));
                    seriesPoint.DataSource = dataTable;
                    Color color = dataTable.GetFirstArgumentColor();
                    // Area series are converted with forced opacity. Every other series type keeps
                    // the first argument colour's own alpha.
                    bool forceOpacity = seriesTemplate.SeriesType == ChartSeriesViewModelType.Area;
                    seriesPoint.ArgumentColor = ColorHelper.FromColor(color, forceOpacity);
                    result.Add(seriesPoint);
                }
            }
            return result;
        }
        public void SetRange(object left, object right) {
            // The interactivity controller reports whether it accepted the range. Only when it
            // does is RangeSet raised and the selected date-time period cleared.
            if(interactivityController.SetRange(left, right)) {
                RaiseChanged(ViewModelChangeReason.RangeSet);
                DateTimePeriodSelectedItem = null;
            }
        }
        public bool ValidateSelectionRange(object selectionStart, object selectionEnd) {
            // Returns false when the range data is invalid, without touching the scale.
            return IsValid && ValidateRangeInfo(GetNormalizedInfo(selectionStart, selectionEnd));
        }
        public void SetSelectionRange(object selectionStart, object selectionEnd) {
            if(IsValid)
                SetRange(((IntervalValue)_scale.Min).Left, ((IntervalValue)_scale.Max).Right);
        }
        /// <summary>
        /// Builds a new scale for the width. If the old scale is of the same type, the new scale is
        /// first validated against the old scale's normalized min and max, and the new bounds are
        /// passed to SetRange. The first scale, or a scale of a different type, simply replaces the
        /// old one.
        /// </summary>
        public void UpdateScale(double width) {
            IRangeClientScale newScale = RangeClientHelper.CreateScale(_rangeData, true);
            // Computes the ruler for this width; the ruler object that is returned is not kept.
            newScale.GetRuler(width);
            if(_scale != null && _scale.GetType() == newScale.GetType()) {
                newScale.ValidateRange(new NormalizedRangeInfo(((IntervalValue)_scale.Min).NormalizedValue, ((IntervalValue)_scale.Max).NormalizedValue, DevExpress.XtraEditors.RangeControlValidationType.Auto, DevExpress.XtraEditors.ChangedBoundType.Both));
                SetRange(((IntervalValue)newScale.Min).Left, ((IntervalValue)newScale.Max).Right);
            }
            _scale = newScale;
        }
        protected override InteractivityControllerBase CreateInteractivityController(DataDashboardItem dataDashboardItem) {
            // Kept in a field because SetRange needs the range-specific controller.
            interactivityController = new RangeFilterInteractivityController((RangeFilterDashboardItem)dataDashboardItem);
            return interactivityController;
        }
        protected override DashboardItemDataInfo LoadDataCore(XpfItemState state) {
            return XpfDataService.GetDashboardItemData(state);
        }
        
        #region ClearMasterFilter
        protected override void OnClearMasterFilter() {
            base.OnClearMasterFilter();
            // Resets the scale to the full 0 to 1 span with validation type None, then assigns a
            // new ChangeToken and clears the period selection.
            ValidateRangeInfo(new NormalizedRangeInfo(0, 1, DevExpress.XtraEditors.RangeControlValidationType.None, DevExpress.XtraEditors.ChangedBoundType.Both));
            ChangeToken = new object();
            DateTimePeriodSelectedItem = null;
        }
        #endregion
        protected override void OnDataLoaded(DashboardItemDataInfo result) { 
            // The controller starts with an empty drill-down state and shares configuratorCache
            // with GetSeriesPoints.
            _dataController = new RangeFilterViewerDataController(ViewModel, result.MDData, configuratorCache, new Dictionary<string, IList>(), false);
            var formatter = new RangeFilterFormatter(_dataController, ViewModel);
            _rangeData = RangeFilterDataHelper.CreateRangeData(result.MDData, ViewModel, formatter);
            // Data is assigned last, so by the time IsReady becomes true the controller and the
            // range data both exist.
            Data = result;
        }
        protected bool ValidateRangeInfo(NormalizedRangeInfo rangeInfo) {
            // Returns false while no scale exists yet.
            return _scale.Return(x => x.ValidateRange(rangeInfo), () => false);
        }
        protected override void SelectDateTimePeriodInternal(string name) {
            DashboardDateTimePeriod period = GetPeriod(name);
            // Each of the two dates may be null, which means that side of the period is open.
            DateTime?[] range = DateTimePeriodConterter.ToDate(period);
            if(IsValid && ValidateRange(range)) {
                // SetRange clears DateTimePeriodSelectedItem, so the current selection is saved
                // and restored around the call to keep this period marked as selected.
                var selectedItem = DateTimePeriodSelectedItem;
                SetRange(range[0], range[1]);
                DateTimePeriodSelectedItem = selectedItem;
                ChangeToken = new object();
            }
        }
        DashboardDateTimePeriod GetPeriod(string name) {
            // Copies the named period's start and end limits into new limit objects, keeping Date,
            // Interval, Offset and Relative.
            var period = ViewModel.DateTimePeriods.FirstOrDefault(p => p.Name == name);
            DashboardDateTimePeriodLimit start = null;
            DashboardDateTimePeriodLimit end = null;
            if(period.Start != null) {
                var limit = period.Start;
                start = new DashboardDateTimePeriodLimit {
                    Date = limit.Date,
                    Interval = limit.Interval,
                    Offset = limit.Offset,
                    Relative = limit.Relative
                };
            }
            if(period.End != null) {
                var limit = period.End;
                end = new DashboardDateTimePeriodLimit {
                    Date = limit.Date,
                    Interval = limit.Interval,
                    Offset = limit.Offset,
                    Relative = limit.Relative
                };
            }
            return new DashboardDateTimePeriod {
                Name = period.Name,
                LeftLimit = start,
                RightLimit = end
            };
        }
        /// <summary>
        /// Maps each date to a normalized position from 0 to 1 on the scale, defaulting to 0 and 1
        /// for missing bounds. A bound outside 0 to 1 is replaced by the matching edge and set to
        /// null in the array, and the caller then passes that array on to SetRange. For example, a
        /// start that lies before the data maps to -0.2, which becomes left 0 and an open start.
        /// </summary>
        bool ValidateRange(DateTime?[] range) {
            double left = 0;
            double right = 1;
            if(range[0].HasValue) {
                object value;
                if(IsYearGroupInterval)
                    value = range[0].Value.Year;
                else
                    value = range[0];
                left = _scale.GetNormalizedMinValue(value);
                if(left < 0 || left > 1) {
                    left = 0;
                    range[0] = null;
                }
            }
            if(range[1].HasValue) {
                object value = null;
                if(IsYearGroupInterval)
                    value = range[1].Value.Year;
                else
                    value = range[1];
                right = _scale.GetNormalizedMaxValue(value);
                if(right < 0 || right > 1) {
                    right = 1;
                    range[1] = null;
                }
            }
            var rangeInfo = new NormalizedRangeInfo(left, right, RangeControlValidationType.Auto, ChangedBoundType.Both);
            return _scale.ValidateRange(rangeInfo);
        }
    }
    /// <summary>
    /// Holds one range control series, made of its axis point, Y axis object and value column.
    /// GetSeriesPoints uses it as the key in the configurator cache and passes it to the data
    /// controller.
    /// </summary>
    public class RangeSeries : ISeries {
        readonly AxisPoint axisPoint;
        readonly object axisY;
        readonly string valueDataMember;
        public RangeSeries(AxisPoint axisPoint, object axisY, string valueDataMember) {
            this.axisPoint = axisPoint;
            this.axisY = axisY;
            this.valueDataMember = valueDataMember;
        }
        public object AxisY {
            get { return axisY; }
        }
        public AxisPoint Point {
            get { return axisPoint; }
        }
        public string ValueDataMember {
            get { return valueDataMember; }
        }
    }
}
