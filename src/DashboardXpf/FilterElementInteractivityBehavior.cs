/*
 * Interactivity for filter element items: clicks and data loads both set the element's selected
 * tuples. Every clear, drill-up and multi-select button reports hidden and disabled, and
 * double-clicks do nothing.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardXpf;

namespace DevExpress.DashboardXpf
{
    public class FilterElementInteractivityBehavior : InteractivityBehavior
    {
        readonly FilterElementDashboardItem dashboardItem;

        public override bool IsClearMasterFilterButtonVisible { get { return false; } }
        public override bool IsClearMasterFilterButtonEnabled { get { return false; } }
        public override bool IsDrillUpButtonVisible { get { return false; } }
        public override bool IsDrillUpButtonEnabled { get { return false; } }
        public override bool IsMultiSelectButtonVisible { get { return false; } }
        public override bool IsMultiSelectButtonEnabled { get { return false; } }

        public FilterElementInteractivityBehavior(IInteractivityClient interactivityClient, string itemName, IList<Dimension> interactivityDimensions, string[] targetAxis, FilterElementDashboardItem dashboardItem)
            : base(interactivityClient, itemName, interactivityDimensions, targetAxis, null)
        {
            this.dashboardItem = dashboardItem;
        }

        public override void ProcessMouseClick(IList<AxisPointTuple> axisPointTuples)
        {
            // Clicks pass true as the second argument, while the selection made on data load
            // passes false.
            SetFilterElementsTuples(axisPointTuples, true);
        }

        public override void ProcessMouseDoubleClick(AxisPointTuple axisPointTuple)
        {
        }

        public override void OnDataLoaded(MultiDimensionalData mDData)
        {
            base.OnDataLoaded(mDData);
            // A single-selection item with ActualShowAllValue false gets a default single master
            // filter; otherwise every point on the "Default" axis is selected.
            if (dashboardItem.IsSingleSelection && !dashboardItem.ActualShowAllValue)
                SetDefaultSingleMasterFilter(mDData);
            else
            {
                // Each axis point is wrapped as a one-point tuple, so the whole axis becomes the
                // selection.
                IEnumerable<AxisPoint> axisPoints = mDData.GetAxisPoints("Default");
                SetFilterElementsTuples(axisPoints.Select(p => new AxisPointTuple(p)).ToList(), false);
            }
        }
    }
}
