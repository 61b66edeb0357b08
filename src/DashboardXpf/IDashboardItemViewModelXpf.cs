namespace DevExpress.DashboardXpf {
	/// <summary>
	/// View model of one dashboard item as the layout sees it: it tells its kind and creates the
	/// docking item that hosts it.
	/// </summary>
	public interface IDashboardItemViewModelXpf {
		DashboardItemType ItemType { get; }
		/// <summary>
		/// A new layout item on each call; null for a group, which the layout builds as a
		/// DashboardLayoutGroup instead.
		/// </summary>
		DashboardLayoutItem CreateLayoutItem();
	}
}
