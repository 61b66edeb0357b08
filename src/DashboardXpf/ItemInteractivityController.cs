/*
 * Base for item controllers that ties the dashboard item to a drill-down controller taken from an
 * interactivity session. The item's request events are answered with that controller, drill state
 * is pushed into it, and its unique drill values are read back keyed by the first target axis.
 */
using System.Collections;
using System.Collections.Generic;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Native;
using DevExpress.DashboardCommon.Server;

namespace DevExpress.DashboardXpf {
	public abstract class ItemInteractivityController : InteractivityControllerBase {
		readonly IDrillDownController drillDownController;
		readonly string[] targetAxis;
		protected ItemInteractivityController(string[] targetAxis, DataDashboardItem dataDashboardItem) {
			this.targetAxis = targetAxis;
			IInteractivitySession session = InteractivityManager.CreateSession(dataDashboardItem);
			// With no session the controller is null: the handlers below hand out null, and the
			// methods here report no drill-down values and store none.
			drillDownController = session != null ? session.DrillDownController : null;
			// These handlers answer every later request with the controller chosen here.
			dataDashboardItem.RequestDrillDownParameters += (s, e) => { e.Parameters = drillDownController; };
			dataDashboardItem.RequestDrillDownController += (s, e) => { e.Controller = drillDownController; };
		}
		public override Dictionary<string, IList> GetDrillDownState() {
			Dictionary<string, IList> drillDownState = new Dictionary<string, IList>();
			IList<object> uniqueDrillDownValues = drillDownController != null ? drillDownController.DrillDownUniqueValues : null;
			// Missing or empty drill values give an empty dictionary rather than an entry with an
			// empty list.
			if(uniqueDrillDownValues != null && uniqueDrillDownValues.Count > 0)
				drillDownState.Add(targetAxis[0], new List<object>(uniqueDrillDownValues));
			return drillDownState;
		}
		protected void SetDrillDownState(DrillDownPerformedEventArgs e) {
			if(drillDownController != null)
				drillDownController.SetDrillDownState(new DashboardItemStateInternal() { DrillDownState = new List<object>(e.DrillDownValues ?? new object[0]) });
		}
	}
}
