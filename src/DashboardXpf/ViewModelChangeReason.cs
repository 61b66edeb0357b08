/*
 * Names why a view model changed: a master filter set or cleared, a range set, a drill down or up,
 * or an element selected.
 */
using DevExpress.DashboardCommon.ViewerData;

namespace DevExpress.DashboardXpf {
    public enum ViewModelChangeReason {
        MasterFilterSet,
        MasterFilterCleared,
        RangeSet,
        DrillDownPerformed,
        DrillUpPerformed,
        SelectedElement
    }
}
