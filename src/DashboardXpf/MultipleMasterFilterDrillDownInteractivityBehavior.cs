/*
 * Behavior for multiple master filtering with drill-down: a click filters by all clicked tuples
 * and a double-click drills down. DrillDownPerformedEventArgs, defined alongside, carries the
 * values of a drill-down.
 */
using System.Collections.Generic;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Native;
using DevExpress.DashboardCommon.ViewerData;

namespace DevExpress.DashboardXpf
{
    public class DrillDownPerformedEventArgs : System.EventArgs {
        public IEnumerable<object> DrillDownValues { get; private set; }
        public DrillDownPerformedEventArgs(IEnumerable<object> drillDownValues) {
            DrillDownValues = drillDownValues;
        }
    }

    public class MultipleMasterFilterDrillDownInteractivityBehavior : InteractivityBehavior
    {
        /// <summary>
        /// Multi-select, clear-filter and drill-up buttons are shown. Multi-select is always
        /// enabled; the other enabled states come from the base behavior.
        /// </summary>
        public override bool IsMultiSelectButtonVisible { get { return true; } }
        public override bool IsMultiSelectButtonEnabled { get { return true; } }
        public override bool IsClearMasterFilterButtonVisible { get { return true; } }
        public override bool IsDrillUpButtonVisible { get { return true; } }
        /// <summary>
        /// Tells the base behavior that drill-down is on.
        /// </summary>
        protected override bool IsDrillDownEnabled { get { return true; } }

        public MultipleMasterFilterDrillDownInteractivityBehavior(IInteractivityClient interactivityClient, string itemName, IList<Dimension> interactivityDimensions, string[] targetAxis, IElementContainer elementContainer)
            : base(interactivityClient, itemName, interactivityDimensions, targetAxis, elementContainer)
        {
        }

        public override void ProcessMouseClick(IList<AxisPointTuple> axisPointTuples)
        {
            SetMultipleMasterFilter(axisPointTuples);
        }

        public override void ProcessMouseDoubleClick(AxisPointTuple axisPointTuple)
        {
            DrillDown(axisPointTuple);
        }
    }
}
