/*
 * Holds one node of a dashboard layout tree with its view model and child wrappers, and turns that
 * tree into docking layout elements. CreateLayout recurses from a wrapper into its children in
 * AddChild order. It adds a DashboardLayoutGroup for each group node and a view-model-made layout
 * item for each leaf. Each element is tagged with its wrapper so the layout can be mapped back.
 */
using System.Collections.Generic;
using DevExpress.DashboardCommon;
using System.Linq.Expressions;
using DevExpress.DashboardCommon.Native;
using System.Windows;
using DevExpress.DashboardXpf;
using System.Windows.Controls;
using DevExpress.Xpf.Docking.Base;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Editors;


namespace DevExpress.DashboardWpf.Internal {
    public class DashboardItemWrapper : IDashboardItemWrapper {
        readonly List<DashboardItemWrapper> children = new List<DashboardItemWrapper>();

        public IEnumerable<DashboardItemWrapper> Children { get { return children; } }
        public IDashboardLayoutNode DashboardLayoutNode { get; set; }
        public IDashboardItemViewModelXpf ViewModel { get; set; }

        public void AddChild(DashboardItemWrapper child) {
            children.Add(child);
        }
        public void CreateLayout(LayoutGroup group, DockLayoutManagerDashboardBehavior behavior) {
            IDashboardLayoutNode current = DashboardLayoutNode;
            // Star size goes on the axis the parent group stacks along: width in a horizontal
            // group, height in a vertical one.
            DependencyProperty sizeProperty = group.Orientation == Orientation.Horizontal ? BaseLayoutItem.ItemWidthProperty : BaseLayoutItem.ItemHeightProperty;
            IDashboardItemViewModelXpf viewModel = ViewModel;
            if(current.IsGroup) {
                // A group node with no orientation set is laid out horizontally.
                Orientation orientation = current.Orientation != null ? current.Orientation.Value.ToOrientation() : Orientation.Horizontal;
                var groupItem = new DashboardLayoutGroup {
                    Orientation = orientation,
                    AllowExpand = false,
                    Tag = this,
                    DataContext = viewModel
                };
                // Weights become star sizes, so siblings weighted 1 and 3 get a quarter and three
                // quarters of the space.
                groupItem.SetValue(sizeProperty, new GridLength(current.Weight, GridUnitType.Star));
                // Children are laid out after the group's orientation is set, since each child
                // picks its size property from it.
                foreach(var child in Children)
                    child.CreateLayout(groupItem, behavior);
                group.Add(groupItem);
            }
            else {
                var item = viewModel.CreateLayoutItem();
                item.Name = current.DashboardItemName;
                item.Content = viewModel;
                item.Tag = this;
                // The style is chosen after Name, Content and Tag are set, because SelectStyle
                // receives the item itself.
                item.Style = behavior.SelectStyle(viewModel, item);
                // A fixed element in a vertical group takes its natural height and can't be
                // resized by the user.
                if(viewModel is IFixedElementViewModel && group.Orientation == Orientation.Vertical) {
                    item.SetValue(sizeProperty, GridLength.Auto);
                    item.AllowSizing = false;
                }
                else
                    item.SetValue(sizeProperty, new GridLength(current.Weight, GridUnitType.Star));
                group.Add(item);
            }
        }
    }
}
