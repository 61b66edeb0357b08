/*
 * Defines the interactivity controller base, whose members default to hidden, disabled or doing
 * nothing, so subclasses override only what their item supports. It also defines the client
 * interface that controllers and behaviors report to, and the grid interfaces linking the grid
 * controller, its client and its selection behaviors.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Input;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardCommon.Printing;

namespace DevExpress.DashboardXpf {
	public abstract class InteractivityControllerBase {
		/// <summary>
		/// ItemState is the only member a subclass must supply.
		/// </summary>
		public abstract DevExpress.DashboardCommon.DashboardItemState ItemState { get; }
		public virtual bool IsMultiSelectButtonVisible {
			get { return false; }
		}
		public virtual bool IsClearMasterFilterButtonVisible {
			get { return false; }
		}
		public virtual bool IsDrillUpButtonVisible {
			get { return false; }
		}
		public virtual bool IsSelectElementButtonVisible {
			get { return false; }
		}
		public virtual bool IsMultiSelectButtonEnabled {
			get { return false; }
		}
		public virtual bool IsClearMasterFilterButtonEnabled {
			get { return false; }
		}
		public virtual bool IsDrillUpButtonEnabled {
			get { return false; }
		}
		public virtual bool IsInteractivityEnabled {
			get { return false; }
		}
		protected InteractivityControllerBase() {
		}
		public virtual void OnDataLoaded(MultiDimensionalData mDData) {
		}
		public virtual void ClearMasterFilter() {
		}
		public virtual void MultiSelect() {
		}
		public virtual void DrillUp() {
		}
		public virtual void SelectElement(string elementName) {
		}
		public virtual void ProcessMouseClick(IList<AxisPointTuple> axisPointTuples) {
		}
		public virtual void ProcessMouseDoubleClick(AxisPointTuple axisPointTuple) {
		}
		public virtual void KeyDown(KeyEventArgs e) {
		}
		public virtual void KeyUp(KeyEventArgs e) {
		}
		public virtual IList<DimensionFilterValues> GetMasterFilterValues() {
			// The defaults return new empty collections rather than null.
			return new List<DimensionFilterValues>();
		}
		public virtual Dictionary<string, IList> GetDrillDownState() {
			return new Dictionary<string, IList>();
		}
	}

	public interface IInteractivityClient {
		void RaiseDrillDown();
		void RaiseDrillUp();
		void RaiseElementSelect();
		void RaiseMasterClear();
		void RaiseMasterFilterSet();
		/// <summary>
		/// InteractivityBehavior passes its own masterFilterValues list here, so later changes to
		/// that list are visible through the reference.
		/// </summary>
		void SetSelection(List<AxisPointTuple> values);
	}

	public interface IGridInteractivityClient : IInteractivityClient {
		/// <summary>
		/// The grid controller casts the returned object to AxisPoint.
		/// </summary>
		object GetDataRowValue(int rowHandle, string dimensionId);
		/// <summary>
		/// Maps a stored value array back to a row index, and is used when a selection is rebuilt
		/// from stored values.
		/// </summary>
		int GetValueIndex(object[] value);
	}

	public interface IGridInteractivityController {
		DashboardItemState ItemState { get; }
		object[] GetValues(int rowHandle);
		int GetValueIndex(object[] value);
		void RaiseMasterFilterSet();
	}
}
