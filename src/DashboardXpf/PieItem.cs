using System.Collections;
using DevExpress.DashboardCommon.ViewerData;

namespace DevExpress.DashboardXpf {
	/// <summary>
	/// One pie of a pie item: the series it draws, its caption, and its axis point, which series
	/// selection matches on. Mouse input on it is forwarded to the owning view model like any
	/// other KPI element.
	/// </summary>
	public class PieItem : KpiInteractivityElementBase {
		public PieItem(PieItemViewModelXpf owner, AxisPoint axisPoint) : base(owner, axisPoint) {
		}
		/// <summary>
		/// The series shown in this pie; the view model builds one series per pie.
		/// </summary>
		public IEnumerable Series { get; set; }
		public bool ShowTitle { get; set; }
		public string Title { get; set; }
	}
}
