/*
 * View service that only holds the XPFService passed to its constructor and exposes it as
 * DataService.
 */
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Native.DashboardRestfulService;
using DevExpress.Mvvm.UI;

namespace DevExpress.DashboardXpf {
    class DashboardService : ViewServiceBase, IDashboardService {
        public DashboardService(XPFService dataService) {
            DataService = dataService;
        }

        public XPFService DataService { get; private set; }
    }
}
