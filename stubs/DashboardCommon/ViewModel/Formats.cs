// Stand-in for the vendor core's value format view models (DashboardCommon.ViewModel): how a value
// is to be shown. Plain property bags with only the members src/ reads.
namespace DevExpress.DashboardCommon.ViewModel {
	public class ValueFormatViewModel {
		public ValueFormatViewModel() {
		}
		public ValueFormatViewModel(NumericFormatViewModel numericFormat) {
			NumericFormat = numericFormat;
		}
		/// <summary>
		/// Null when the value is not formatted as a number.
		/// </summary>
		public NumericFormatViewModel NumericFormat { get; set; }
	}

	public class NumericFormatViewModel {
		public NumericFormatViewModel() {
		}
		public NumericFormatViewModel(NumericFormatType formatType, int precision, DataItemNumericUnit unit, bool includeGroupSeparator, bool forcePlusSign, int significantDigits, string currencyCulture) {
			FormatType = formatType;
			Precision = precision;
			Unit = unit;
			IncludeGroupSeparator = includeGroupSeparator;
			ForcePlusSign = forcePlusSign;
			SignificantDigits = significantDigits;
			CurrencyCulture = currencyCulture;
		}
		public NumericFormatType FormatType { get; set; }
		public int Precision { get; set; }
		public DataItemNumericUnit Unit { get; set; }
		public bool IncludeGroupSeparator { get; set; }
		public bool ForcePlusSign { get; set; }
		public int SignificantDigits { get; set; }
		public string CurrencyCulture { get; set; }
	}
}
