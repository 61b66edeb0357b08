/*
 * Contract for a KPI element tied to one axis point, with settable highlight and selection state.
 */
using DevExpress.DashboardCommon.ViewerData;

namespace DevExpress.DashboardXpf {
    public interface IKpiInteractivityElement {
        AxisPoint AxisPoint { get; }
        bool IsHighlighted { get; set; }
        bool IsSelected { get; set; }
    }
}
