/*
 * Base for item interactivity behaviors. It holds the selected master-filter tuples, the
 * drill-down path and the current drill level, and mirrors them into a DashboardItemState as plain
 * value arrays. Subclasses map mouse input to the protected helpers, and these report to the
 * IInteractivityClient through its Raise calls. While Ctrl or Shift is held, lockInteractivity
 * blocks clearing, drill-up, drill-down and filter notifications, and releasing the key sends the
 * pending master-filter notification. Multi-select mode likewise holds notifications back until it
 * is switched off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Native;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardCommon.Printing;
using DevExpress.Xpf.Utils;

namespace DevExpress.DashboardXpf {
	public abstract class InteractivityBehavior {
		/// <summary>
		/// Pressing any of these keys sets lockInteractivity, and releasing one clears it.
		/// </summary>
		readonly List<Key> interactivityKeys = new List<Key> { Key.LeftCtrl, Key.RightCtrl, Key.RightShift, Key.LeftShift };
		/// <summary>
		/// Tuples are kept here for the client's selection, while itemState holds the same
		/// selection as value arrays.
		/// </summary>
		readonly List<AxisPointTuple> masterFilterValues = new List<AxisPointTuple>();
		readonly List<AxisPointTuple> drillDownValues = new List<AxisPointTuple>();
		readonly string interactivityAxis;
		readonly IList<string> elementNames;
		readonly IInteractivityClient interactivityClient;
		readonly DashboardItemState itemState;
		readonly IList<Dimension> interactivityDimensions;
		int drillDownLevel = 0;
		int selectedElementIndex;
		bool allowMultiSelect;
		bool lockInteractivity;
		public abstract void ProcessMouseClick(IList<AxisPointTuple> axisPointTuples);
		public abstract void ProcessMouseDoubleClick(AxisPointTuple axisPointTuple);
		public event EventHandler<DrillDownPerformedEventArgs> DrillDownPerformed;
		/// <summary>
		/// Returns -1 when the tuple is absent, which callers use to decide between adding and
		/// removing.
		/// </summary>
		static int IndexOf(IList<AxisPointTuple> tupleList, AxisPointTuple tuple) {
			for(int i = 0; i < tupleList.Count; i++) {
				if(tupleList[i].Equals(tuple))
					return i;
			}
			return -1;
		}
		public virtual bool IsMultiSelectButtonVisible { get { return false; } }
		public virtual bool IsClearMasterFilterButtonVisible { get { return false; } }
		public virtual bool IsDrillUpButtonVisible { get { return false; } }
		public bool IsSelectElementButtonVisible { get; private set; }
		public virtual bool IsMultiSelectButtonEnabled { get { return false; } }
		public virtual bool IsClearMasterFilterButtonEnabled { get { return masterFilterValues.Count > 0; } }
		public virtual bool IsDrillUpButtonEnabled { get { return drillDownValues.Count > 0; } }
		public virtual bool IsInteractivityEnabled { get { return true; } }
		public DashboardItemState ItemState { get { return itemState; } }
		protected virtual bool IsDrillDownEnabled { get { return false; } }
		protected DevExpress.DashboardCommon.Dimension CurrentDrillDownDimension {
			// Valid while drillDownLevel stays below the dimension count, which CanDrillDown
			// ensures on the way down.
			get { return interactivityDimensions[drillDownLevel]; }
		}
		protected InteractivityBehavior(IInteractivityClient interactivityClient, string itemName, IList<Dimension> interactivityDimensions, string[] targetAxis, IElementContainer elementContainer) {
			this.interactivityClient = interactivityClient;
			this.itemState = new DashboardItemState(itemName);
			this.interactivityDimensions = interactivityDimensions;
			// Only the first target axis is used.
			this.interactivityAxis = targetAxis[0];
			// Without an element container, elementNames stays null and the select-element button
			// stays hidden.
			if(elementContainer != null) {
				this.elementNames = elementContainer.ElementNames;
				this.selectedElementIndex = elementContainer.SelectedElementIndex;
				IsSelectElementButtonVisible = elementContainer.ElementSelectionEnabled;
			}
		}
		public virtual void OnDataLoaded(MultiDimensionalData mDData) {
			// Reapplies the current selection to the client once new data arrives.
			if(masterFilterValues.Count > 0)
				SetClientSelection();
		}
		public void ClearMasterFilter() {
			if(lockInteractivity)
				return;
			masterFilterValues.Clear();
			itemState.MasterFilterValues.Clear();
			interactivityClient.RaiseMasterClear();
		}
		public void DrillUp() {
			if(lockInteractivity)
				return;
			if(drillDownLevel > 0) {
				// Drill-up drops the last path entry. For example, at level 2 with path [A, B], B
				// is removed, the level becomes 1, and the master filter is cleared.
				int index = drillDownLevel - 1;
				drillDownValues.RemoveAt(index);
				itemState.DrillDownValues.RemoveAt(index);
				ClearMasterFilterValues();
				drillDownLevel = index;
				if(DrillDownPerformed != null)
					DrillDownPerformed(this, new DrillDownPerformedEventArgs(itemState.DrillDownValues));
				interactivityClient.RaiseDrillUp();
			}
		}
		public void MultiSelect() {
			// Switching the mode off sends the filter notification that PerformMasterFilter held
			// back while it was on.
			allowMultiSelect = !allowMultiSelect;
			if(!allowMultiSelect)
				PerformMasterFilter();
		}
		public void SelectElement(string elementName) {
			// The layer index is stored even while locked, and only the client notification is
			// skipped. An unknown name stores -1.
			itemState.SelectedLayerIndex = elementNames.IndexOf(elementName);
			if(!lockInteractivity)
				interactivityClient.RaiseElementSelect();
		}
		public void KeyDown(KeyEventArgs e) {
			if(interactivityKeys.Contains(e.Key))
				lockInteractivity = true;
		}
		public void KeyUp(KeyEventArgs e) {
			if(interactivityKeys.Contains(e.Key)) {
				lockInteractivity = false;
				PerformMasterFilter();
			}
		}
		public IList<DimensionFilterValues> GetMasterFilterValues() {
			return itemState.GetMasterFilterValues(interactivityDimensions, IsDrillDownEnabled, drillDownLevel);
		}
		protected void SetDefaultSingleMasterFilter(MultiDimensionalData mDData) {
			if(masterFilterValues.Count > 0) {
				SetClientSelection();
				return;
			}
			// The default selection is the first axis point of the current drill dimension, or of
			// the last dimension when drill-down is off.
			string dimensionId = IsDrillDownEnabled ? interactivityDimensions[drillDownLevel].UniqueId : interactivityDimensions.Last().UniqueId;
			SetSingleMasterFilter(mDData.CreateTuple(mDData.GetAxisPointsByDimensionId(dimensionId).First()));
		}
		protected void SetSingleMasterFilter(AxisPointTuple axisPointTuple) {
			// Clicking the tuple already selected changes nothing in single mode, but a
			// notification is still attempted.
			SetMasterFilterValue(axisPointTuple, false);
			PerformMasterFilter();
		}
		protected void SetMultipleMasterFilter(IList<AxisPointTuple> axisPointTuples) {
			bool isMultiSelect = allowMultiSelect || KeyboardHelper.IsControlPressed || KeyboardHelper.IsShiftPressed;
			// A plain click replaces the selection with the clicked tuples, while a modifier or
			// multi-select mode toggles them into it. After the clear, toggling adds each tuple.
			if(!isMultiSelect)
				masterFilterValues.Clear();                  
			foreach(AxisPointTuple axisPointTuple in axisPointTuples)
				SetMasterFilterValue(axisPointTuple, true);
			PerformMasterFilter();
		}
		public void SetFilterElementsTuples(IList<AxisPointTuple> axisPointTuples, bool notify = true) {
			masterFilterValues.Clear();
			masterFilterValues.AddRange(axisPointTuples);
			UpdateMasterFilterState();
			if(axisPointTuples.Count == 0)
				itemState.MasterFilterValues.Add(new DashboardCommon.Native.DashboardRestfulService.FilterElementExcludingAllFilter[] { new DashboardCommon.Native.DashboardRestfulService.FilterElementExcludingAllFilter() } );
			// Passing notify as false updates the state without raising anything.
			if(notify)
				PerformMasterFilter();
		}
		protected void DrillDown(AxisPointTuple axisPointTuple) {
			// Like drill-up, no drill-down while a modifier key is held.
			if(!lockInteractivity && CanDrillDown(axisPointTuple))
				PerformDrillDown();
		}
		void SetMasterFilterValue(AxisPointTuple axisPointTuple, bool isMultiSelect) {
			int index = IndexOf(masterFilterValues, axisPointTuple);
			// Toggle: selected [X] plus a click on Y gives [X, Y], and a click on X then gives
			// [Y].
			if(isMultiSelect) {
				if(index == -1)
					masterFilterValues.Add(axisPointTuple);
				else
					masterFilterValues.RemoveAt(index);
				UpdateMasterFilterState();
				SetClientSelection();
			}
			else {
				if(index == -1) {
					masterFilterValues.Clear();
					masterFilterValues.Add(axisPointTuple);
					UpdateMasterFilterState();
					SetClientSelection();
				}
			}
		}
		void SetClientSelection() {
			interactivityClient.SetSelection(masterFilterValues);
		}
		void UpdateMasterFilterState() {
			itemState.MasterFilterValues.Clear();
			foreach(AxisPointTuple axisPointTuple in masterFilterValues) {
				if(IsDrillDownEnabled) {
					// With drill-down, each tuple contributes only its first axis point's unique
					// value. Otherwise each axis point adds one row of root-path values.
					itemState.MasterFilterValues.Add(new object[] { axisPointTuple.AxisPoints[0].UniqueValue });
					continue;
				}
				foreach(AxisPoint axisPoint in axisPointTuple.AxisPoints) {
					List<object> axisPointValues = new List<object>();
					foreach(AxisPoint rootAxisPoint in axisPoint.RootPath) {
						axisPointValues.Add(rootAxisPoint.UniqueValue);
					}
					itemState.MasterFilterValues.Add(axisPointValues.ToArray());
				}
			}
		}
		protected void PerformMasterFilter() {
			// Notifications are held back while a modifier is down or multi-select mode is on.
			if(lockInteractivity || allowMultiSelect)
				return;
			interactivityClient.RaiseMasterFilterSet();
		}
		bool CanDrillDown(AxisPointTuple axisPointTuple) {
			// Despite its name, this performs the state change: it refuses a tuple already on the
			// path, then records the tuple and raises DrillDownPerformed before the client's
			// RaiseDrillDown.
			if(drillDownLevel < interactivityDimensions.Count - 1) {
				int index = IndexOf(drillDownValues, axisPointTuple);
				if(index == -1) {
					ClearMasterFilterValues();
					drillDownValues.Add(axisPointTuple);
					drillDownLevel++;
					// Only the first axis point's unique value goes into the item state.
					itemState.DrillDownValues.Add(axisPointTuple.AxisPoints[0].UniqueValue);
					if(DrillDownPerformed != null)
						DrillDownPerformed(this, new DrillDownPerformedEventArgs(itemState.DrillDownValues));
					return true;
				}
			}
			return false;
		}
		void ClearMasterFilterValues() {
			masterFilterValues.Clear();
			itemState.MasterFilterValues.Clear();
		}
		void PerformDrillDown() {
			if(lockInteractivity)
				return;
			interactivityClient.RaiseDrillDown();
		}
	}
}
