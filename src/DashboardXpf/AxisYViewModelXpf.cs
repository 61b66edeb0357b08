/*
 * Holds a chart's Y-axis settings as plain settable properties with no logic of their own. It also
 * serves as an axis formatter by passing every Format call to the Formatter property, which
 * therefore must be set before any value is formatted.
 */
using System.Windows;
using System.Windows.Resources;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Native;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.Xpf.Charts;
namespace DevExpress.DashboardXpf {
	public class AxisYViewModelXpf : IAxisFormatter {
		public ChartAxisViewModel ViewModel {
			get;
			set;
		}
		public AxisAlignment Alignment {
			get;
			set;
		}
		public int LogarithmicBase {
			get;
			set;
		}
		public bool TitleVisible {
			get;
			set;
		}
		public string Title {
			get;
			set;
		}
		public IAxisFormatter Formatter {
			get;
			set;
		}
		public int VisualRangeSideMarginsValue {
			get;
			set;
		}
		public bool VisualRangeAutoSideMargins {
			get;
			set;
		}
		public int WholeRangeSideMarginsValue {
			get;
			set;
		}
		public bool WholeRangeAutoSideMargins {
			get;
			set;
		}
		public string Format(object value, Axis2D axis) {
			return Formatter.Format(value, axis);
		}
	}
}
