using DevExpress.Xpf.Docking;

namespace DevExpress.DashboardWpf.Internal {
	/// <summary>
	/// Root of the dashboard's layout tree; it builds its docking groups and items into a group.
	/// </summary>
	public interface IDashboardItemWrapper {
		void CreateLayout(LayoutGroup group, DockLayoutManagerDashboardBehavior behavior);
	}
}
