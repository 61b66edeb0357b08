// Stand-in for the vendor docking layout (Xpf.Docking, Xpf.Docking.Base): only the members src/
// calls.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Docking.Base;

namespace DevExpress.Xpf.Docking.Base {
	public abstract class BaseLayoutItem : ContentControl {
		public static readonly DependencyProperty ItemWidthProperty = DependencyProperty.Register("ItemWidth", typeof(GridLength), typeof(BaseLayoutItem), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));
		public static readonly DependencyProperty ItemHeightProperty = DependencyProperty.Register("ItemHeight", typeof(GridLength), typeof(BaseLayoutItem), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));
		public bool AllowSizing { get; set; }
	}
}

namespace DevExpress.Xpf.Docking {
	/// <summary>
	/// The docking area; it shows the item tree under LayoutRoot.
	/// </summary>
	public class DockLayoutManager : Control {
		public LayoutGroup LayoutRoot { get; set; }
	}
	public class LayoutPanel : BaseLayoutItem {
	}
	public class LayoutGroup : BaseLayoutItem {
		readonly ObservableCollection<BaseLayoutItem> items = new ObservableCollection<BaseLayoutItem>();
		public Orientation Orientation { get; set; }
		public bool AllowExpand { get; set; }
		public void Add(BaseLayoutItem item) {
			items.Add(item);
		}
	}
}
