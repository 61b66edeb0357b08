/*
 * Grid controller that keeps a DashboardItemState of master-filter rows and drill-down values, and
 * turns row-handle clicks into drill-down, drill-up and master-filter calls on the
 * IGridInteractivityClient. The item's master filter mode picks the selection behavior. That
 * behavior calls back through the explicit IGridInteractivityController members to turn row
 * handles into value arrays and to report changes. Drill-down moves a level counter through the
 * item's selection dimensions, and each drill step clears the master filter first. BeginUpdate and
 * EndUpdate are forwarded so the behavior can rebuild its selection around a bracketed update.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Native;
using DevExpress.DashboardCommon.Printing;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.Xpf.Utils;

namespace DevExpress.DashboardXpf {
	public class GridInteractivityController : ItemInteractivityController, IGridInteractivityController {
		readonly IGridInteractivityClient selectionClient;
		readonly DashboardItemState itemState;
		readonly DashboardItemMasterFilterMode masterFilterMode;
		readonly bool isDrillDownEnabled;
		readonly IList<Dimension> interactivityDimensions;
		readonly GridInteractivityBehavior interactivityBehavior;
		/// <summary>
		/// Index into interactivityDimensions of the dimension now shown. It goes up on drill-down,
		/// never past Count - 1, and down on drill-up.
		/// </summary>
		int drillDownLevel = 0;
		public IList SelectedItems { get { return interactivityBehavior.SelectedItems; } }
		public object CurrentItem {
			get { return interactivityBehavior.CurrentItem; }
			set { interactivityBehavior.CurrentItem = value; }
		}
		public override DashboardItemState ItemState {
			get { return itemState; }
		}
		public override bool IsMultiSelectButtonVisible { get { return IsMultipleMasterFilterMode; } }
		public override bool IsClearMasterFilterButtonVisible { get { return IsMultipleMasterFilterMode; } }
		public override bool IsDrillUpButtonVisible { get { return isDrillDownEnabled; } }
		public override bool IsMultiSelectButtonEnabled { get { return IsMultipleMasterFilterMode; } }
		public override bool IsClearMasterFilterButtonEnabled {
			// Enabled only in Multiple mode and only once at least one row value is stored.
			get { return IsMultipleMasterFilterMode && itemState.MasterFilterValues.Count > 0; }
		}
		public override bool IsDrillUpButtonEnabled {
			get { return itemState.DrillDownValues.Count > 0; }
		}
		public override bool IsInteractivityEnabled {
			// Interactivity is on when drill-down is allowed or when the filter mode is anything
			// other than None.
			get { return isDrillDownEnabled || !IsMasterFilterDisabled; }
		}
		bool IsMultipleMasterFilterMode { get { return masterFilterMode == DashboardItemMasterFilterMode.Multiple; } }
		bool IsMasterFilterDisabled { get { return masterFilterMode == DashboardItemMasterFilterMode.None; } }
		public GridInteractivityController(string[] targetAxis, IGridInteractivityClient selectionClient, DataDashboardItem gridDashboardItem) : base(targetAxis, gridDashboardItem) {
			this.selectionClient = selectionClient;
			itemState = new DashboardItemState(gridDashboardItem.ComponentName);
			masterFilterMode = gridDashboardItem.MasterFilterMode;
			// Single mode gets the single-filter behavior, while None and Multiple both get the
			// multiple-filter behavior.
			if(masterFilterMode == DashboardItemMasterFilterMode.Single)
				interactivityBehavior = new GridSingleFilterInteractivityBehavior(this);
			else
				interactivityBehavior = new GridMultipleFilterInteractivityBehavior(this);
			isDrillDownEnabled = gridDashboardItem.IsDrillDownEnabled;
			interactivityDimensions = gridDashboardItem.SelectionDimensionList;
		}
		public void ProcessMouseDoubleClick(int rowHandle) {
			PerformDrillDown(rowHandle);
		}
		public void ProcessMouseClick(int rowHandle) {
			// A click drills down only when master filtering is off. Otherwise this method does
			// nothing with it.
			if(IsMasterFilterDisabled)
				PerformDrillDown(rowHandle);
		}
		void PerformDrillDown(int rowHandle) {
			// With three dimensions, levels 0 and 1 can drill further, and level 2 is the deepest.
			if(isDrillDownEnabled && drillDownLevel < interactivityDimensions.Count - 1) {
				ClearMasterFilterValues();
				// GetValues reads the dimension at the current level, so it must run before
				// drillDownLevel is incremented.
				itemState.DrillDownValues.AddRange(GetValues(rowHandle));
				drillDownLevel++;
				// Pushes the new drill path to the session's drill-down controller before the
				// client is told.
				SetDrillDownState(new DrillDownPerformedEventArgs(itemState.DrillDownValues));
				selectionClient.RaiseDrillDown();
			}
		}
		public override void ClearMasterFilter() {
			base.ClearMasterFilter();
			interactivityBehavior.ClearMasterFilter();
		}
		public override void DrillUp() {
			base.DrillUp();
			int count = itemState.DrillDownValues.Count;
			if(count > 0) {
				ClearMasterFilterValues();
				int index = count - 1;
				// In any filtering mode the value being drilled out of becomes the selected row.
				// For example, DrillDownValues [A, B] becomes [A], MasterFilterValues becomes
				// [[B]], and the level drops from 2 to 1.
				if(masterFilterMode != DashboardItemMasterFilterMode.None)
					itemState.MasterFilterValues.Add(new object[] { itemState.DrillDownValues[index] });
				itemState.DrillDownValues.RemoveAt(index);
				drillDownLevel--;
				SetDrillDownState(new DrillDownPerformedEventArgs(itemState.DrillDownValues));
				selectionClient.RaiseDrillUp();
			}
		}
		public void BeginUpdate() {
			interactivityBehavior.BeginUpdate();
		}
		public void EndUpdate() {
			interactivityBehavior.EndUpdate();
		}
		public override void KeyUp(KeyEventArgs e) {
			base.KeyUp(e);
			// Sends the filter notification after the base handler, unless Ctrl or Shift is still
			// held, so modifier selections are reported once the last key is up.
			RaiseMasterFilterSet();
		}
		public override IList<DimensionFilterValues> GetMasterFilterValues() {
			// The item state builds the filter values from the dimensions, the drill flag and the
			// current level.
			return itemState.GetMasterFilterValues(interactivityDimensions, isDrillDownEnabled, drillDownLevel);
		}
		void RaiseMasterFilterSet() {
			if(!KeyboardHelper.IsControlPressed && !KeyboardHelper.IsShiftPressed)
				selectionClient.RaiseMasterFilterSet();
		}
		void ClearMasterFilterValues() {
			itemState.MasterFilterValues.Clear();
		}
		object[] GetValues(int rowHandle) {
			// With drill-down the row yields one value, the unique value of the current level's
			// dimension.
			if(isDrillDownEnabled) {
				AxisPoint axisPoint = (DevExpress.DashboardCommon.ViewerData.AxisPoint)selectionClient.GetDataRowValue(rowHandle, interactivityDimensions[drillDownLevel].UniqueId);
				return new object[] {
					axisPoint.UniqueValue
				};
			}
			// Without drill-down the row yields the unique values along the RootPath of the last
			// dimension's axis point, one per ancestor level.
			AxisPoint value = (DevExpress.DashboardCommon.ViewerData.AxisPoint)selectionClient.GetDataRowValue(rowHandle, interactivityDimensions.Last().UniqueId);
			return value.RootPath.Select(ap => ap.UniqueValue).ToArray();
		}
		/// <summary>
		/// Explicit interface members let the selection behaviors reach these helpers through
		/// IGridInteractivityController only.
		/// </summary>
		object[] IGridInteractivityController.GetValues(int rowHandle) {
			return GetValues(rowHandle);
		}
		int IGridInteractivityController.GetValueIndex(object[] value) {
			return selectionClient.GetValueIndex(value);
		}
		void IGridInteractivityController.RaiseMasterFilterSet() {
			RaiseMasterFilterSet();
		}
	}
}
