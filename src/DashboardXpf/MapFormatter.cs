/*
 * Adapts a FormatterBase to IMapFormatter by passing each value to Formatter, which must be set
 * before Format is called.
 */
using DevExpress.DashboardCommon.Native;

namespace DevExpress.DashboardXpf {
	public class MapFormatter : IMapFormatter {
		public FormatterBase Formatter { get; set; }
		public string Format(object value) {
			return Formatter.Format(value);
		}
	}
}
