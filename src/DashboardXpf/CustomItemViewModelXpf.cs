/*
 * Dashboard custom item view model with a fixed item type and a generic layout item.
 */
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.ViewModel;

namespace DevExpress.DashboardXpf {
    public class CustomItemViewModelXpf : BaseDashboardItemViewModelXpf {
        public CustomItemViewModelXpf(object parent, string itemName)
            : base(parent, itemName) {
        }
        public override DashboardItemType ItemType { get { return DashboardItemType.CustomItem; } }
        /// <summary>
        /// A plain DashboardLayoutItem, not a specialised subclass.
        /// </summary>
        public override DashboardLayoutItem CreateLayoutItem() {
            return new DashboardLayoutItem();
        }
    }
}
