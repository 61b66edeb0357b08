/*
 * Describes one series for the range control: its chart type, data source table, value column,
 * argument colour and a tag object. RangeItemViewModelXpf.GetSeriesPoints fills one of these for
 * each series template and series axis point.
 */
using System.Windows.Media;
using DevExpress.DashboardCommon.ViewModel;

namespace DevExpress.DashboardXpf {
    public class RangeControlSeriesPoint : IRangeControlSeriesPoint {
        public Color ArgumentColor {
            get;
            set;
        }
        public string ColorDataMember {
            // Names the colour column that ChartColorXPFPropertyDescriptor adds to the data table.
            get { return ChartColorXPFPropertyDescriptor.ColorMember; }
        }
        public object DataSource {
            get;
            set;
        }
        public ChartSeriesType SeriesType {
            get;
            set;
        }
        public object Tag {
            get;
            set;
        }
        public string ValueDataMember {
            get;
            set;
        }
    }
}
