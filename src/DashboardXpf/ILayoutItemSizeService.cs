namespace DevExpress.DashboardXpf {
	/// <summary>
	/// Rendered size of the layout item that shows an item view model; the view model uses it as
	/// the size of a single-item export. DashboardLayoutItem registers itself as this service.
	/// </summary>
	public interface ILayoutItemSizeService {
		double ActualWidth { get; }
		double ActualHeight { get; }
	}
}
