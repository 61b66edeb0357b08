using System;
using System.Windows;
using System.Windows.Input;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.Xpf.Charts;

namespace DevExpress.DashboardXpf {
	/// <summary>
	/// A mouse event on a pie, resolved to the pie and, when the mouse is over a slice, the slice.
	/// </summary>
	public class PieItemMouseEventArgs : EventArgs {
		public PieItemMouseEventArgs(MouseEventArgs originalEvent, PieItem pie, PiePointItem piePoint) {
			OriginalEvent = originalEvent;
			Pie = pie;
			PiePoint = piePoint;
		}
		public MouseEventArgs OriginalEvent { get; private set; }
		public PieItem Pie { get; private set; }
		/// <summary>
		/// Null when the mouse is over the pie but not over a slice.
		/// </summary>
		public PiePointItem PiePoint { get; private set; }
	}
	/// <summary>
	/// Turns a command's mouse event from a pie's chart into PieItemMouseEventArgs.
	/// </summary>
	public static class PieItemMouseEventArgsConverter {
		/// <summary>
		/// The pie is the data context of the element that raised the event. The slice is found by
		/// hit-testing the chart at the mouse position: the chart's points carry their slice items
		/// as tags, because the pie's data list yields slice items as rows. If the sender is not a
		/// chart there is no slice, and a sender without a pie context takes the slice's pie.
		/// </summary>
		public static object Convert(EventToCommandEventArgs args) {
			MouseEventArgs mouseArgs = args.Cast<MouseEventArgs>();
			PiePointItem piePoint = null;
			ChartControl chart = args.Sender as ChartControl;
			if(chart != null && mouseArgs != null) {
				SeriesPoint seriesPoint = chart.CalcHitInfo(mouseArgs.GetPosition(chart)).SeriesPoint;
				if(seriesPoint != null)
					piePoint = seriesPoint.Tag as PiePointItem;
			}
			FrameworkElement element = args.Sender as FrameworkElement;
			PieItem pie = element != null ? element.DataContext as PieItem : null;
			if(pie == null && piePoint != null)
				pie = piePoint.Pie;
			return new PieItemMouseEventArgs(mouseArgs, pie, piePoint);
		}
	}
}
