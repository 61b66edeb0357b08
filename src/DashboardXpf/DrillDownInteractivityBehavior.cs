/*
 * Drill-down-only behavior: single and double clicks both try to drill into the clicked tuple. The
 * base InteractivityBehavior does the level check and keeps the state.
 */
using System.Collections.Generic;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Native;
using DevExpress.DashboardCommon.ViewerData;

namespace DevExpress.DashboardXpf {
	public class DrillDownInteractivityBehavior : InteractivityBehavior {
		public override bool IsDrillUpButtonVisible { get { return true; } }
		protected override bool IsDrillDownEnabled { get { return true; } }
		public DrillDownInteractivityBehavior(IInteractivityClient interactivityClient, string itemName, IList<Dimension> interactivityDimensions, string[] targetAxis, IElementContainer elementContainer)
			: base(interactivityClient, itemName, interactivityDimensions, targetAxis, elementContainer) {
		}
		public override void ProcessMouseClick(IList<AxisPointTuple> axisPointTuples) {
			// Only the first clicked tuple drives the drill-down, and any others are ignored.
			DrillDown(axisPointTuples[0]);
		}
		public override void ProcessMouseDoubleClick(AxisPointTuple axisPointTuple) {
			DrillDown(axisPointTuple);
		}
	}
}
