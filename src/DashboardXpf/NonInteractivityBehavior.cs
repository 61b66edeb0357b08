/*
 * Behavior for items with neither master filtering nor drill-down: it reports interactivity
 * disabled and ignores clicks and double-clicks. All other members come from the base behavior.
 */
using System.Collections.Generic;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Native;
using DevExpress.DashboardCommon.ViewerData;

namespace DevExpress.DashboardXpf
{
    public class NonInteractivityBehavior : InteractivityBehavior
    {
        public override bool IsInteractivityEnabled { get { return false; } }

        public NonInteractivityBehavior(IInteractivityClient interactivityClient, string itemName, IList<Dimension> interactivityDimensions, string[] targetAxis, IElementContainer elementContainer)
            : base(interactivityClient, itemName, interactivityDimensions, targetAxis, elementContainer)
        {
        }

        /// <summary>
        /// Clicks are dropped without touching any filter state.
        /// </summary>
        public override void ProcessMouseClick(IList<AxisPointTuple> axisPointTuples)
        {
        }

        public override void ProcessMouseDoubleClick(AxisPointTuple axisPointTuple)
        {
        }
    }
}
