using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.DashboardXpf {
	/// <summary>
	/// Editor settings of a grid column shown as bars; the column gives the bar geometry of its
	/// values (zero position, normalized value, bar bounds).
	/// </summary>
	public class BarEditSettings : BaseEditSettings {
		public BarEditSettings(IGridColumnViewModel column) {
			Column = column;
		}
		public IGridColumnViewModel Column { get; private set; }
	}
}
