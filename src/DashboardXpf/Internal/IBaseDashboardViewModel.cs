using DevExpress.DashboardWpf.Internal;

namespace DevExpress.DashboardXpf.Internal {
	/// <summary>
	/// What the dashboard control's template and docking behavior read from the dashboard view
	/// model: the title and the root of the item layout tree.
	/// </summary>
	public interface IBaseDashboardViewModel {
		DevExpress.Mvvm.BindableBase Title { get; }
		IDashboardItemWrapper Layout { get; }
	}
}
