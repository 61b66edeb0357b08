namespace DevExpress.DashboardXpf {
	/// <summary>
	/// Kind of a dashboard item as its view model reports it (BaseDashboardItemViewModelXpf.ItemType).
	/// The docking behavior looks an item's style up by this value.
	/// </summary>
	public enum DashboardItemType {
		Group,
		TextBox,
		Image,
		BoundImage,
		Grid,
		Chart,
		Scatter,
		Pie,
		Card,
		Gauge,
		Pivot,
		Map,
		Treemap,
		Range,
		ComboBox,
		ListBox,
		TreeView,
		CustomItem
	}
}
