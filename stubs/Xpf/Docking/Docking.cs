// Stand-in for the vendor docking layout (Xpf.Docking, Xpf.Docking.Base): only the members src/
// calls. It presents what it holds in its plainest form: the manager shows LayoutRoot, a group
// lays out its items in a Grid along its Orientation, sized by ItemWidth/ItemHeight (star weights,
// Auto), and a panel shows its Content as any ContentControl does. No docking, floating or sizing.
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
	public class DockLayoutManager : ContentControl {
		public LayoutGroup LayoutRoot {
			get { return (LayoutGroup)Content; }
			set { Content = value; }
		}
	}
	public class LayoutPanel : BaseLayoutItem {
	}
	/// <summary>
	/// Shows its items side by side (Horizontal) or one above another (Vertical), each in a
	/// column or row as wide or high as its ItemWidth or ItemHeight.
	/// </summary>
	public class LayoutGroup : BaseLayoutItem {
		readonly ObservableCollection<BaseLayoutItem> items = new ObservableCollection<BaseLayoutItem>();
		readonly System.Windows.Controls.Grid panel = new System.Windows.Controls.Grid();
		Orientation orientation;
		public LayoutGroup() {
			Content = panel;
		}
		public Orientation Orientation {
			get { return orientation; }
			set {
				orientation = value;
				ArrangeItems();
			}
		}
		public bool AllowExpand { get; set; }
		public void Add(BaseLayoutItem item) {
			items.Add(item);
			ArrangeItems();
		}
		void ArrangeItems() {
			panel.Children.Clear();
			panel.ColumnDefinitions.Clear();
			panel.RowDefinitions.Clear();
			for(int i = 0; i < items.Count; i++) {
				BaseLayoutItem item = items[i];
				bool horizontal = orientation == Orientation.Horizontal;
				if(horizontal)
					panel.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)item.GetValue(ItemWidthProperty) });
				else
					panel.RowDefinitions.Add(new RowDefinition { Height = (GridLength)item.GetValue(ItemHeightProperty) });
				System.Windows.Controls.Grid.SetColumn(item, horizontal ? i : 0);
				System.Windows.Controls.Grid.SetRow(item, horizontal ? 0 : i);
				panel.Children.Add(item);
			}
		}
	}
}
