/*
 * Base class for behaviors that map a grid's current or selected rows onto the item's master
 * filter state. The state is held by the controller and is read from it on every access.
 */
namespace DevExpress.DashboardXpf {
    using System.Collections;
    using DevExpress.DashboardCommon;

    public abstract class GridInteractivityBehavior {
        readonly IGridInteractivityController controller;
        public abstract object CurrentItem { get; set; }
        public abstract IList SelectedItems { get; }
        public abstract void BeginUpdate();
        public abstract void EndUpdate();
        protected IGridInteractivityController Controller { get { return controller; } }
        protected DashboardItemState ItemState { get { return controller.ItemState; } }
		protected GridInteractivityBehavior(IGridInteractivityController controller) {
			this.controller = controller;
		}
        /// <summary>
        /// The default does nothing, for behaviors with no filter of their own to clear.
        /// </summary>
        public virtual void ClearMasterFilter() {
        }
    }
}
