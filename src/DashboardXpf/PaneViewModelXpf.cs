/*
 * Names a chart pane and holds its scroll bar alignment.
 */
using DevExpress.Xpf.Charts;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.DashboardCommon.Viewer;
using DevExpress.DashboardCommon;
using DevExpress.Mvvm.UI;
using System.Windows;

namespace DevExpress.DashboardXpf {
    public class PaneViewModelXpf {
        public string Name { get; set; }
        public ScrollBarAlignment Alignment { get; set;}
    }
    
}
