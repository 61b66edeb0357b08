using System.Collections.Generic;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardWpf.Internal;

namespace DevExpress.DashboardXpf {
	/// <summary>
	/// Receives interactivity results from a controller: drill actions, selection and master filter
	/// changes.
	/// </summary>
	public interface IInteractivityClient {
		void RaiseDrillDown();
		void RaiseDrillUp();
		void RaiseElementSelect();
		void RaiseMasterClear();
		void RaiseMasterFilterSet();
		void SetSelection(List<AxisPointTuple> values);
	}

	/// <summary>
	/// Grid client that also reads row values by handle and dimension.
	/// </summary>
	public interface IGridInteractivityClient : IInteractivityClient {
		object GetDataRowValue(int rowHandle, string dimensionId);
		int GetValueIndex(object[] value);
	}

	/// <summary>
	/// Grid controller that maps row handles to value arrays and back.
	/// </summary>
	public interface IGridInteractivityController {
		DashboardItemState ItemState { get; }
		object[] GetValues(int rowHandle);
		int GetValueIndex(object[] value);
		void RaiseMasterFilterSet();
	}
}
