/*
 * Holds legend visibility, position and orientation for the chart.
 */
using System.Windows.Controls;
using DevExpress.Xpf.Charts;

namespace DevExpress.DashboardXpf {
    public class ChartLegendViewModelXpf {
        public ChartLegendViewModelXpf() {
            // Starts hidden, with false rather than null.
            Visible = false;
        }
        public virtual bool? Visible { get; set; }
        public virtual HorizontalPosition HorizontalPosition { get; set; }
        public virtual VerticalPosition VerticalPosition { get; set; }
        public virtual Orientation Orientation { get; set; }
    }
}
