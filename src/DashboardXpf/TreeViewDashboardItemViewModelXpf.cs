/*
 * View model for a tree-view filter item. It builds one TreeViewData element for each axis point
 * of the first target axis and turns changes to check marks into selections. A single
 * TreeViewLocker is shared by all elements; it is cleared and filled again on every rebuild.
 * Whenever any element's check state changes, the selections of all elements are gathered and
 * passed on as one click.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Native.DashboardRestfulService;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardWpf.Internal;
using DevExpress.Mvvm;


namespace DevExpress.DashboardXpf {
	public class TreeViewDashboardItemViewModelXpf : FilterElementDashboardItemViewModelXpf<TreeViewData> {
		public override bool IsChecked {
			// Check boxes are shown only for the CheckedList tree type.
			get { return ViewModel.TreeViewType == TreeViewDashboardItemType.CheckedList; }
		}
		public override DashboardItemType ItemType => DashboardItemType.TreeView;
		public virtual bool AutoExpandNodes {
			get { return ViewModel.AutoExpandNodes; }
		}
		TreeViewDashboardItemViewModel ViewModel { get { return (TreeViewDashboardItemViewModel)ItemViewModel; } }
		readonly TreeViewLocker locker = new TreeViewLocker();
		public override bool ShowAllValue {
			get { return true; }
		}

		public TreeViewDashboardItemViewModelXpf(object parent, string itemName) : base(parent, itemName) {
		}
		public override DashboardLayoutItem CreateLayoutItem() {
			return new TreeViewDashboardLayoutItem();
		}

		protected override ObservableCollection<TreeViewData> CreateDataSource(MultiDimensionalData mdData) {
			// Unsubscribes the previous elements first, so they stop triggering selection once
			// they are replaced.
			if(Items != null) {
				foreach(TreeViewData item in Items) {
					item.CheckedChanged -= OnDataCheckedChanged;
				}
			}
			var data = new ObservableCollection<TreeViewData>();
			locker.Clear();
			AxisPoint root = mdData.GetAxisRoot(TargetAxis[0]);
			// Each axis point under the root gets its own element, which is added to the data,
			// registered in the locker and subscribed for check changes.
			foreach(AxisPoint point in root.GetAllAxisPoints(true)) {
				TreeViewData element = new TreeViewData(point, locker);
				data.Add(element);
				locker.FillHash(point, element);
				element.CheckedChanged += OnDataCheckedChanged;
			}
			return data;
		}
		protected override TreeViewData CreateItem(AxisPoint point) {
			// Elements created here share the locker but are not registered in it or subscribed to
			// CheckedChanged.
			return new TreeViewData(point, locker);
		}

		private void OnDataCheckedChanged(object sender, EventArgs e) {
			// Rebuilds the selection from every item, not just the sender, so the click carries
			// the complete set of checked values.
			var selection = new List<AxisPointTuple>();
			foreach(TreeViewData element in Items) {
				selection.AddRange(element.GetSelection());
			}
			ProcessMouseClick(selection);
		}
	}
}
