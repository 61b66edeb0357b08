// Stand-in for the vendor core's interactivity session layer (DashboardCommon.Server): the
// drill-down controller an item's session provides. Only the members src/ calls.
using System.Collections.Generic;
using System.Collections.ObjectModel;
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
		/// The interactivity session of a data item: a new session whose drill-down controller
		/// starts at the top level. Null for a null item.
		/// </summary>
		public static IInteractivitySession CreateSession(DataDashboardItem item) {
			return item == null ? null : new InteractivitySession(item.ComponentName);
		}

		class InteractivitySession : IInteractivitySession {
			readonly DrillDownController drillDownController = new DrillDownController();
			public InteractivitySession(string itemName) {
				ItemName = itemName;
			}
			public string ItemName { get; private set; }
			public IDrillDownController DrillDownController { get { return drillDownController; } }
		}

		/// <summary>
		/// Holds the values of the last drill-down state it was set to.
		/// </summary>
		class DrillDownController : IDrillDownController {
			readonly List<object> values = new List<object>();
			public IList<object> DrillDownUniqueValues { get { return new ReadOnlyCollection<object>(values); } }
			public void SetDrillDownState(DashboardItemStateInternal state) {
				values.Clear();
				if(state != null && state.DrillDownState != null)
					values.AddRange(state.DrillDownState);
			}
		}
	}
}
