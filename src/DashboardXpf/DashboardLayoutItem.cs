using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Xpf.Docking;

namespace DevExpress.DashboardXpf {
	/// <summary>
	/// Docking item that shows one dashboard item; its Content is the item's view model. Item view
	/// models create it (or a per-item subclass) through CreateLayoutItem. Once loaded it tells
	/// its view model its rendered size: it registers itself as the view model's
	/// ILayoutItemSizeService, which sizes a single-item export.
	/// </summary>
	public class DashboardLayoutItem : LayoutPanel, ILayoutItemSizeService {
		public DashboardLayoutItem() {
			Loaded += OnLoaded;
		}
		void OnLoaded(object sender, RoutedEventArgs e) {
			ISupportServices viewModel = Content as ISupportServices;
			if(viewModel != null)
				viewModel.ServiceContainer.RegisterService(this);
		}
	}

	/// <summary>
	/// Docking group for a group node of the dashboard layout; its children are laid out along its
	/// Orientation, sized by their weights.
	/// </summary>
	public class DashboardLayoutGroup : LayoutGroup {
	}
}
