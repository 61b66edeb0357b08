/*
 * Keeps a grid's master-filter selection as an observable list of row indices and mirrors each
 * change into ItemState.MasterFilterValues as value arrays fetched from the controller.
 * BeginUpdate detaches the change handler and rebuilds the index list from the stored values, and
 * EndUpdate rewrites the stored values from it and re-attaches the handler, so the two must be
 * called as a pair. Each mirrored change ends with a master-filter notification through the
 * controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Collections.Specialized;
using DevExpress.DashboardCommon;
using DevExpress.Xpf.Core;

namespace DevExpress.DashboardXpf {
	public class GridMultipleFilterInteractivityBehavior : GridInteractivityBehavior {
		/// <summary>
		/// BeginUpdate swaps in a new list instance, so a reference obtained before it no longer
		/// reflects the selection.
		/// </summary>
		public override IList SelectedItems { get { return selection; } }
		public override object CurrentItem { get; set; }
		ObservableCollectionCore<int> selection = new ObservableCollectionCore<int>();
		public GridMultipleFilterInteractivityBehavior(IGridInteractivityController controller)
			: base(controller) {
		}
		public override void ClearMasterFilter() {
			selection.Clear();
		}
		public override void BeginUpdate() {
			selection.CollectionChanged -= OnSelectionChanged;
			selection = new ObservableCollectionCore<int>();
			// Each stored value array is mapped back to its row index by the client.
			foreach(object[] item in ItemState.MasterFilterValues)
				selection.Add(Controller.GetValueIndex(item));
		}
		public override void EndUpdate() {
			// Replaces the stored values with the rebuilt selection and only then re-attaches the
			// handler; later edits are mirrored one by one.
			ItemState.MasterFilterValues.Clear();
			ItemState.MasterFilterValues.AddRange(GetValues(selection));
			selection.CollectionChanged += OnSelectionChanged;
		}
		void OnSelectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			switch(e.Action) {
				case NotifyCollectionChangedAction.Reset:
					ItemState.MasterFilterValues.Clear();
					ItemState.MasterFilterValues.AddRange(GetValues(selection));
					break;
				case NotifyCollectionChangedAction.Replace:
					// Replace and Remove depend on MasterFilterValues lining up index for index
					// with selection, which the paired update calls and this handler keep in step.
					ItemState.MasterFilterValues.RemoveRange(e.OldStartingIndex, e.OldItems.Count);
					ItemState.MasterFilterValues.InsertRange(e.NewStartingIndex, GetValues(e.NewItems));
					break;
				case NotifyCollectionChangedAction.Add:
					ItemState.MasterFilterValues.AddRange(GetValues(e.NewItems));
					break;
				case NotifyCollectionChangedAction.Remove:
					ItemState.MasterFilterValues.RemoveRange(e.OldStartingIndex, e.OldItems.Count);
					break;
			}
			Controller.RaiseMasterFilterSet();
		}
		IList<object[]> GetValues(IList rows) {
			List<object[]> values = new List<object[]>();
			foreach(int item in rows)
				values.Add(Controller.GetValues(item));
			return values;
		}
	}
}
