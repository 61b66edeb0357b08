/*
 * Interactivity for a range filter item, which keeps its own DashboardItemState instead of using a
 * behavior. Each data load takes the scale's start and end as the full range and resets the
 * selection to it. SetRange later moves the selection and reports whether either bound changed.
 * The clear button is enabled only while the selection differs from the full range. The master
 * filter values describe the selection as one range on the argument dimension.
 */
using System.Collections.Generic;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Printing;
using DevExpress.DashboardCommon.Service;
using DevExpress.DashboardCommon.Viewer;
using DevExpress.DashboardCommon.ViewerData;

namespace DevExpress.DashboardXpf
{
    public class RangeFilterInteractivityController : InteractivityControllerBase
    {
        private readonly DashboardItemState itemState;
        private readonly Dimension argument;

        /// <summary>
        /// Full-range bounds from the last data load; the clear button compares the selection
        /// against them.
        /// </summary>
        private object startValue;
        private object endValue;

        public override DashboardItemState ItemState { get { return itemState; } }
        public override bool IsInteractivityEnabled { get { return true; } }
        public override bool IsClearMasterFilterButtonVisible { get { return true; } }
        public override bool IsClearMasterFilterButtonEnabled { 
            get {
                // Example: with data spanning 1 to 10, a selection of 3 to 10 enables clearing and
                // 1 to 10 does not. An empty range state never enables it.
                return !itemState.RangeFilterState.IsEmpty && 
                       (!startValue.Equals(itemState.RangeFilterState.Selection.Minimum) || 
                        !endValue.Equals(itemState.RangeFilterState.Selection.Maximum));
            }
        }

        public RangeFilterInteractivityController(RangeFilterDashboardItem range)
        {
            itemState = new DashboardItemState(range.ComponentName);
            argument = range.Argument;
        }

        public bool SetRange(object left, object right)
        {
            return SetItemState(left, right);
        }

        public override void OnDataLoaded(MultiDimensionalData mDData)
        {
            // Loading data resets the selection to the full range, replacing any range set earlier
            // through SetRange.
            base.OnDataLoaded(mDData);
            RangeClientScaleData scaleData = RangeFilterDataHelper.CreateScaleData(mDData);
            startValue = scaleData.StartValue;
            endValue = scaleData.EndValue;
            SetItemState(startValue, endValue);
        }

        public override IList<DimensionFilterValues> GetMasterFilterValues()
        {
            List<DimensionFilterValues> masterFilterValues = new List<DimensionFilterValues>();
            // Without an argument dimension there is nothing to name, so an empty list is
            // returned.
            if(argument == null)
                return masterFilterValues;
            masterFilterValues.Add(new DimensionFilterValues
            {
                Name = argument.DisplayName,
                Truncated = false,
                Values = new List<FormattableValue>() {
                    new FormattableValue {
                        Type = MasterFilterValueType.Range,
                        Format = argument.CreateValueFormatViewModel(),
                        RangeLeft = itemState.RangeFilterState.Selection.Minimum,
                        RangeRight = itemState.RangeFilterState.Selection.Maximum
                    }
                }
            });
            return masterFilterValues;
        }

        /// <summary>
        /// Each bound is compared with object.Equals, which tolerates nulls, and updated
        /// separately. Setting 1 to 5 over 1 to 10 changes only Maximum and returns true.
        /// </summary>
        private bool SetItemState(object left, object right) {
            bool isChanged = false;
            if (!object.Equals(itemState.RangeFilterState.Selection.Minimum, left)) {
                isChanged = true;
                itemState.RangeFilterState.Selection.Minimum = left;
            }
            if (!object.Equals(itemState.RangeFilterState.Selection.Maximum, right)) {
                isChanged = true;
                itemState.RangeFilterState.Selection.Maximum = right;
            }
            return isChanged;
        }
    }
}
