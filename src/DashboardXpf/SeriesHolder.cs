/*
 * Describes one chart series (its pane, Y axis, type, data members and look) and the series holder
 * that identifies a series by axis point and template view model. For stock-like types, the value
 * data member list is read by position according to the series type.
 */
using System;
using System.Collections.Generic;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.DashboardCommon.Viewer;
using DevExpress.Xpf.Charts;
using System.Windows.Media;
using DevExpress.DashboardCommon.ViewerData;

namespace DevExpress.DashboardXpf {
    public class ChartSeriesItem : IChartSeriesItem {
        private readonly PaneViewModelXpf pane;
        private readonly AxisYViewModelXpf axisY;
        private readonly ChartSeriesViewModelType seriesType;
        /// <summary>
        /// Filled by callers in the order the series type expects: high, low, close for
        /// HighLowClose; otherwise open, high, low, close.
        /// </summary>
        readonly List<string> valueDataMembers = new List<string>();
        readonly DataFilterCollection dataFilters = new DataFilterCollection();

        public ChartMultiDimensionalDataSourceBase SeriesData { get; set; }
        public PaneViewModelXpf Pane { get { return pane; } }
        public AxisYViewModelXpf AxisY { get { return axisY; } }
        public ChartSeriesViewModelType SeriesType { get { return seriesType; } }
        public string ArgumentDataMember { get; set; }
        public string ColorDataMember { get; set; }
        public List<string> ValueDataMembers { get { return valueDataMembers; } }
        /// <summary>
        /// Throws ArgumentOutOfRangeException when no value member has been added.
        /// </summary>
        public string ValueDataMember { get { return valueDataMembers[0]; } }
        /// <summary>
        /// Null when fewer than two value members exist.
        /// </summary>
        public string Value2DataMember { get { return valueDataMembers.Count > 1 ? valueDataMembers[1] : null; } }
        public string OpenValueDataMember { get { return valueDataMembers[0]; } }
        /// <summary>
        /// High, Low and Close shift down one position for HighLowClose, which has no open member;
        /// other types need at least four members here.
        /// </summary>
        public string HighValueDataMember { get { return seriesType == ChartSeriesViewModelType.HighLowClose ? valueDataMembers[0] : valueDataMembers[1]; } }
        public string LowValueDataMember { get { return seriesType == ChartSeriesViewModelType.HighLowClose ? valueDataMembers[1] : valueDataMembers[2]; } }
        public string CloseValueDataMember { get { return seriesType == ChartSeriesViewModelType.HighLowClose ? valueDataMembers[2] : valueDataMembers[3]; } }
        /// <summary>
        /// HighLowClose draws only the close mark; other stock types draw both open and close.
        /// </summary>
        public StockType ShowOpenClose { get { return seriesType == ChartSeriesViewModelType.HighLowClose ? StockType.Close : StockType.Both; } }
        public XPFSeriesHolder Holder { get; set; }
        public string Name { get; set; }
        public DataFilterCollection DataFilters { get { return dataFilters; } }
        public bool ShowInLegend { get; set; }
        public bool LabelsVisibility { get; set; }
        public ResolveOverlappingMode LabelsResolveOverlappingMode { get; set; }
        public bool MarkerVisible { get; set; }
        public SolidColorBrush Color { get; set; }
        public Bar2DLabelPosition BarLabelPosition { get; set; }
        public Bubble2DLabelPosition BubbleLabelPosition { get; set; }
        /// <summary>
        /// The explicit interface member maps the view-model series type with ToChartSeriesType.
        /// </summary>
        ChartSeriesType IChartSeriesItem.SeriesType { get { return this.seriesType.ToChartSeriesType(); } }
        public ChartSeriesItem(PaneViewModelXpf pane, AxisYViewModelXpf axisY, ChartSeriesViewModelType seriesType) {
            this.pane = pane;
            this.axisY = axisY;
            this.seriesType = seriesType;
        }
    }
    public class XPFSeriesHolder : ISeries {
        public object AxisY { get; set; }
        public AxisPoint Point { get; set; }
        public string ValueDataMember { get; set; }
        public string SeriesName { get; set; }
        public ChartSeriesTemplateViewModel ViewModel { get; set; }
        public override bool Equals(object obj) {
            var another = obj as XPFSeriesHolder;
            // Two holders are equal when both their point and their template view model are equal;
            // Point and ViewModel must be set, as both are dereferenced here and in GetHashCode.
            if(another != null)
                return Point.Equals(another.Point) && ViewModel.Equals(another.ViewModel);
            // Any object that is not a holder falls back to reference equality.
            return base.Equals(obj);
        }
        public override int GetHashCode() {
            // Combines the same two fields that Equals compares, so equal holders hash alike.
            return Point.GetHashCode() ^ ViewModel.GetHashCode();
        }
    }
    /// <summary>
    /// Pairs a pane object with a visibility flag.
    /// </summary>
    public class VisibilityInPaneItem {
        public object Pane { get; set; }
        public bool Visible { get; set; }
    }
}
