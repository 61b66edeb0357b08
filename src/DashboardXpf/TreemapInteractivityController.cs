/*
 * Treemap controller that turns a click carrying more than one tuple into a fresh multi-selection.
 * It clears the master filter and calls MultiSelect before and after forwarding the click.
 */
using System.Collections.Generic;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.ViewerData;

namespace DevExpress.DashboardXpf
{
    public class TreemapInteractivityController : InteractivityController
    {
        public TreemapInteractivityController(string[] targetAxis, IInteractivityClient interactivityClient, DataDashboardItem dataDashboardItem)
            : base(targetAxis, interactivityClient, dataDashboardItem)
        {
        }

        public override void ProcessMouseClick(IList<AxisPointTuple> axisPointTuples)
        {
            if (axisPointTuples.Count > 1)
            {
                ClearMasterFilter();
                MultiSelect();
                base.ProcessMouseClick(axisPointTuples);
                MultiSelect();
            }
            else
            {
                // A click with one tuple, or none, is forwarded unchanged.
                base.ProcessMouseClick(axisPointTuples);
            }
        }
    }
}
