/*
 * Pairs a legend entry's text with its colour brush.
 */
using System.Windows.Media;

namespace DevExpress.DashboardXpf {
    public class LegendItem {
        public string Text { get; set; }
        public SolidColorBrush Color { get; set; }
    }
}
