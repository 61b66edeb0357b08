/*
 * View model for a list box dashboard item built on the filter element base. IsChecked is true
 * only for the Checked list box type. CreateItem wraps each axis point in a FilterElementData. In
 * non-checked mode with ShowAllValue set, CreateDataSource adds an extra first entry.
 */
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Data.Filtering;
using System.Collections.ObjectModel;

namespace DevExpress.DashboardXpf {
	public class ListBoxDashboardItemViewModelXpf : FilterElementDashboardItemViewModelXpf<FilterElementData> {
		public override bool IsChecked { get { return ViewModel.ListBoxType == ListBoxDashboardItemType.Checked; } }
		public override DashboardItemType ItemType { get { return DashboardItemType.ListBox; } }
		private DashboardCommon.ViewModel.ListBoxDashboardItemViewModel ViewModel { get { return (DashboardCommon.ViewModel.ListBoxDashboardItemViewModel)ItemViewModel; } }
		public virtual CriteriaOperator FilterCriteria {
			get;
			set;
		}
		public ListBoxDashboardItemViewModelXpf(object parent, string itemName) : base(parent, itemName) {
		}
		public override DashboardLayoutItem CreateLayoutItem() {
			return new ListBoxDashboardLayoutItem();
		}
		protected override FilterElementData CreateItem(AxisPoint point) {
			return new FilterElementData(point);
		}
		protected override ObservableCollection<FilterElementData> CreateDataSource(MultiDimensionalData mdData) {
			ObservableCollection<FilterElementData> list = base.CreateDataSource(mdData);
			// The extra entry wraps the root point of the first target axis and goes in at index
			// 0, ahead of the regular values.
			if(ShowAllValue && !IsChecked)
				list.Insert(0, new FilterElementData(mdData.GetAxis(TargetAxis[0]).RootPoint));
			return list;
		}
	}
}
