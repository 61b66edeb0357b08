using DevExpress.Xpf.Charts;

namespace DevExpress.DashboardXpf {
	/// <summary>
	/// Formats a chart axis label value; the axis gives formatters that depend on the visible range
	/// access to it.
	/// </summary>
	public interface IAxisFormatter {
		string Format(object value, Axis2D axis);
	}
}
