/*
 * Behavior for single master filtering with drill-down: a click filters by the first clicked
 * tuple, a double-click drills down, and each data load sets a default single filter. Clear and
 * multi-select buttons are hidden and disabled, and the drill-up button is shown.
 */
using System.Collections.Generic;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Native;
using DevExpress.DashboardCommon.ViewerData;

namespace DevExpress.DashboardXpf
{
    public class SingleMasterFilterDrillDownInteractivityBehavior : InteractivityBehavior
    {
        public override bool IsClearMasterFilterButtonVisible { get { return false; } }
        public override bool IsClearMasterFilterButtonEnabled { get { return false; } }
        public override bool IsMultiSelectButtonVisible { get { return false; } }
        public override bool IsMultiSelectButtonEnabled { get { return false; } }
        public override bool IsDrillUpButtonVisible { get { return true; } }
        protected override bool IsDrillDownEnabled { get { return true; } }

        public SingleMasterFilterDrillDownInteractivityBehavior(IInteractivityClient interactivityClient, string itemName, IList<Dimension> interactivityDimensions, string[] targetAxis, IElementContainer elementContainer)
            : base(interactivityClient, itemName, interactivityDimensions, targetAxis, elementContainer)
        {
        }

        public override void ProcessMouseClick(IList<AxisPointTuple> axisPointTuples)
        {
            // Only the first tuple is used, so the list must hold at least one.
            SetSingleMasterFilter(axisPointTuples[0]);
        }

        public override void ProcessMouseDoubleClick(AxisPointTuple axisPointTuple)
        {
            DrillDown(axisPointTuple);
        }

        public override void OnDataLoaded(MultiDimensionalData mDData)
        {
            // The base OnDataLoaded is not called; only the default single filter is applied.
            SetDefaultSingleMasterFilter(mDData);
        }
    }
}
