// Stand-in for the vendor core's interactivity session layer (DashboardCommon.Server): the
// drill-down controller an item's session provides. Only the members src/ calls.
using System;
using System.Collections.Generic;
using DevExpress.DashboardCommon.Native;

namespace DevExpress.DashboardCommon.Server {
	/// <summary>
	/// Tracks an item's drill-down: the unique values drilled into, outermost first.
	/// </summary>
	public interface IDrillDownController {
		IList<object> DrillDownUniqueValues { get; }
		void SetDrillDownState(DashboardItemStateInternal state);
	}

	public interface IInteractivitySession {
		IDrillDownController DrillDownController { get; }
	}

	public static class InteractivityManager {
		/// <summary>
		/// The interactivity session of a data item; null when the item has none.
		/// </summary>
		public static IInteractivitySession CreateSession(DataDashboardItem item) {
			throw new NotImplementedException();
		}
	}
}
