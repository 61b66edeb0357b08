/*
 * Internal interface whose only member exposes an XPFService instance through the DataService
 * property.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Native.DashboardRestfulService;
using DevExpress.DashboardCommon.ViewModel;

namespace DevExpress.DashboardXpf {
	interface IDashboardService {
		XPFService DataService { get; }
	}
}
