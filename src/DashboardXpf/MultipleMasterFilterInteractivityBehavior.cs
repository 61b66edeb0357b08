/*
 * Behavior for multiple master filtering without drill-down: each click sets a multiple master
 * filter from all clicked tuples. The multi-select button is shown and enabled, and the
 * clear-filter button is shown.
 */
using System.Collections.Generic;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Native;
using DevExpress.DashboardCommon.ViewerData;

namespace DevExpress.DashboardXpf
{
    public class MultipleMasterFilterInteractivityBehavior : InteractivityBehavior
    {
        public override bool IsMultiSelectButtonVisible { get { return true; } }
        public override bool IsMultiSelectButtonEnabled { get { return true; } }
        public override bool IsClearMasterFilterButtonVisible { get { return true; } }

        public MultipleMasterFilterInteractivityBehavior(IInteractivityClient interactivityClient, string itemName, IList<Dimension> interactivityDimensions, string[] targetAxis, IElementContainer elementContainer)
            : base(interactivityClient, itemName, interactivityDimensions, targetAxis, elementContainer)
        {
        }

        public override void ProcessMouseClick(IList<AxisPointTuple> axisPointTuples)
        {
            SetMultipleMasterFilter(axisPointTuples);
        }

        /// <summary>
        /// A double-click is treated as a click on that one point rather than a drill-down.
        /// </summary>
        public override void ProcessMouseDoubleClick(AxisPointTuple axisPointTuple)
        {
            SetMultipleMasterFilter(new List<AxisPointTuple> { axisPointTuple });
        }
    }
}
