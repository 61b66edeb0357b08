/*
 * Combo box filter item: a list-box style turns on multi-select and otherwise an optional "(All)"
 * entry goes first.
 */
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardCommon.ViewModel;
using System.Collections.ObjectModel;
using DevExpress.DashboardCommon;

namespace DevExpress.DashboardXpf {
    public class ComboBoxDashboardItemViewModelXpf : FilterElementDashboardItemViewModelXpf<FilterElementData>, IFixedElementViewModel {
        ComboBoxDashboardItemViewModel ViewModel { get { return (ComboBoxDashboardItemViewModel)this.ItemViewModel; } }
        /// <summary>
        /// True for the list-box type, which makes the base class select all items as a list rather
        /// than only the first item.
        /// </summary>
        public override bool IsChecked { get { return ViewModel.ComboBoxType == ComboBoxDashboardItemType.ListBox; } }
        public override DashboardItemType ItemType { get { return DashboardItemType.ComboBox; } }
        public ComboBoxDashboardItemViewModelXpf(object parent, string itemName)
            : base(parent, itemName) {
        }
        public override DashboardLayoutItem CreateLayoutItem() {
            return new ComboBoxDashboardLayoutItem();
        }
        protected override FilterElementData CreateItem(AxisPoint point) {
            return new FilterElementData(point);
        }
        protected override ObservableCollection<FilterElementData>  CreateDataSource(MultiDimensionalData mdData) {
            ObservableCollection<FilterElementData> result = base.CreateDataSource(mdData);
            // The root point becomes an item captioned "(All)" whose selection covers every point,
            // and because OnDataLoaded picks the first item, it is selected by default.
            if(ShowAllValue && !IsChecked)
                result.Insert(0, new FilterElementData(mdData.GetAxis(TargetAxis[0]).RootPoint));
            return result;
        }
    }
}
