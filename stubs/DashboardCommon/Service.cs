// Stand-in for the vendor core's service-side value model (DashboardCommon.Service): a filter
// value with the format it is shown in. Only the members src/ calls.
using DevExpress.DashboardCommon.Native;
using DevExpress.DashboardCommon.ViewModel;

namespace DevExpress.DashboardCommon.Service {
	public enum MasterFilterValueType {
		SingleValue,
		Range
	}

	/// <summary>
	/// One master filter value: a single Value, or a range from RangeLeft to RangeRight.
	/// </summary>
	public class FormattableValue {
		public MasterFilterValueType Type { get; set; }
		public ValueFormatViewModel Format { get; set; }
		public object Value { get; set; }
		public object RangeLeft { get; set; }
		public object RangeRight { get; set; }
		/// <summary>
		/// The value, or both ends of the range, as text in Format.
		/// </summary>
		public string FormatValue() {
			FormatterBase formatter = FormatterBase.CreateFormatter(Format);
			if(Type == MasterFilterValueType.Range)
				return string.Format("{0} - {1}", formatter.Format(RangeLeft), formatter.Format(RangeRight));
			return formatter.Format(Value);
		}
	}
}
