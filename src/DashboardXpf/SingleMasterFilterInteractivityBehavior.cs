/*
 * Behavior for single master filtering without drill-down: a click or double-click sets the filter
 * to one tuple, and each data load applies a default single filter. Every clear, drill-up and
 * multi-select button reports hidden and disabled.
 */
using System.Collections.Generic;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Native;
using DevExpress.DashboardCommon.ViewerData;

namespace DevExpress.DashboardXpf
{
    public class SingleMasterFilterInteractivityBehavior : InteractivityBehavior
    {
        public override bool IsClearMasterFilterButtonVisible { get { return false; } }
        public override bool IsClearMasterFilterButtonEnabled { get { return false; } }
        public override bool IsDrillUpButtonVisible { get { return false; } }
        public override bool IsDrillUpButtonEnabled { get { return false; } }
        public override bool IsMultiSelectButtonVisible { get { return false; } }
        public override bool IsMultiSelectButtonEnabled { get { return false; } }

        public SingleMasterFilterInteractivityBehavior(IInteractivityClient interactivityClient, string itemName, IList<Dimension> interactivityDimensions, string[] targetAxis, IElementContainer elementContainer)
            : base(interactivityClient, itemName, interactivityDimensions, targetAxis, elementContainer)
        {
        }
        public override void ProcessMouseClick(IList<AxisPointTuple> axisPointTuples)
        {
            // Only the first tuple is used, so the list must hold at least one; any further tuples
            // are ignored.
            SetSingleMasterFilter(axisPointTuples[0]);
        }

        public override void ProcessMouseDoubleClick(AxisPointTuple axisPointTuple)
        {
            SetSingleMasterFilter(axisPointTuple);
        }

        public override void OnDataLoaded(MultiDimensionalData mDData)
        {
            // Unlike FilterElementInteractivityBehavior, this does not call the base OnDataLoaded
            // before setting the default filter.
            SetDefaultSingleMasterFilter(mDData);
        }
    }
}
