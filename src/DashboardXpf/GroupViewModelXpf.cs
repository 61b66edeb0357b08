/*
 * View model for a group dashboard item: it reports the Group type and creates no layout item,
 * returning null.
 */
namespace DevExpress.DashboardXpf {
	public class GroupViewModelXpf : BaseDashboardItemViewModelXpf {
		public GroupViewModelXpf(object parent, string itemName)
			: base(parent, itemName) {
		}
		public override DashboardItemType ItemType {
			get { return DashboardItemType.Group; }
		}
		public override DashboardLayoutItem CreateLayoutItem() {
			return null;
		}
	}
}
