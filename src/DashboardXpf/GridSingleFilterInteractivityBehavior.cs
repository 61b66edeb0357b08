/*
 * Single-row master filtering: the current row index is the filter, and changing it replaces the
 * filter values with that row's values.
 */
namespace DevExpress.DashboardXpf {
    using System.Collections;

    public class GridSingleFilterInteractivityBehavior : GridInteractivityBehavior {
        object currentItem;

        public override IList SelectedItems { get { return null; } }
        public override object CurrentItem {
            get { return currentItem; }
            set { 
                if(object.Equals(value, currentItem))
                    return;
                if(value == null) {
                    // Setting null after a row was current selects row 0 rather than clearing the
                    // filter.
                    if(currentItem != null)
                        SetCurrentItem(0);
                }
                else {
                    // Any non-null value must be a boxed int row index, or the cast throws.
                    int newValue = (int)value;
                    if(currentItem != null) {
                        int oldValue = (int)currentItem;
                        if(oldValue != newValue)
                            SetCurrentItem(newValue);
                    }
                    else
                        SetCurrentItem(newValue);
                }
            }
        }
        void SetCurrentItem(int newValue) {
            // Clearing before adding keeps exactly one set of filter values, the new row's, before
            // listeners are told.
            currentItem = newValue;
            ItemState.MasterFilterValues.Clear();
            ItemState.MasterFilterValues.Add(Controller.GetValues(newValue));
            Controller.RaiseMasterFilterSet();
        }
        public GridSingleFilterInteractivityBehavior(IGridInteractivityController controller)
            : base(controller) {
        }

        public override void BeginUpdate() {
            // Restores the current row from the first stored filter values without raising an
            // event.
            if(Controller.ItemState.MasterFilterValues.Count > 0)
                currentItem = Controller.GetValueIndex(ItemState.MasterFilterValues[0]);
        }
        public override void EndUpdate() {
        }
    }
}
