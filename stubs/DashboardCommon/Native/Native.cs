// Stand-in for the vendor core's internal helpers (DashboardCommon.Native): value formatters,
// the layout tree node, the master-filter graph and item type codes. Only the members src/
// calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using DevExpress.DashboardCommon.ViewModel;

namespace DevExpress.DashboardCommon.Native {
	/// <summary>
	/// Turns a value into display text.
	/// </summary>
	public abstract class FormatterBase {
		/// <summary>
		/// The formatter a value format describes (numeric, date-time or plain text).
		/// </summary>
		public static FormatterBase CreateFormatter(ValueFormatViewModel format) {
			throw new NotImplementedException();
		}
		public abstract string Format(object value);
	}

	public class NumericFormatter : FormatterBase {
		public static NumericFormatter CreateInstance(CultureInfo culture, NumericFormatViewModel format) {
			throw new NotImplementedException();
		}
		/// <summary>
		/// A formatter whose precision suits values between min and max.
		/// </summary>
		public static NumericFormatter CreateInstance(CultureInfo culture, double min, double max) {
			throw new NotImplementedException();
		}
		public override string Format(object value) {
			throw new NotImplementedException();
		}
		/// <summary>
		/// The .NET format pattern (such as "N2") used for the given value.
		/// </summary>
		public string GetFormatPattern(double value) {
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// Chart axis labels of percent-valued axes.
	/// </summary>
	public class NumericAxisPercentFormatter : FormatterBase {
		public override string Format(object value) {
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// Chart axis labels in scientific notation.
	/// </summary>
	public class NumericAxisScientificFormatter : FormatterBase {
		public override string Format(object value) {
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// One node of the dashboard layout tree: a group with child nodes, or an item. Weight is the
	/// node's share of its parent group along the group's orientation.
	/// </summary>
	public interface IDashboardLayoutNode {
		string DashboardItemName { get; }
		bool IsGroup { get; }
		DashboardLayoutGroupOrientation? Orientation { get; }
		double Weight { get; }
		IEnumerable<IDashboardLayoutNode> ChildNodes { get; }
	}

	public static class DashboardExportModelConfigurator {
		/// <summary>
		/// Names of the items whose master filter applies to the named item.
		/// </summary>
		public static IList<string> GetMasterFilterItems(Dashboard dashboard, string itemName) {
			throw new NotImplementedException();
		}
	}

	public static class Helper {
		/// <summary>
		/// The item type code of an item: "GRID", "CHART", "PIE", "COMBOBOX", ...
		/// </summary>
		public static string GetDashboardItemType(DashboardItem item) {
			throw new NotImplementedException();
		}
		public static double ConvertToDouble(object value) {
			throw new NotImplementedException();
		}
	}
}

namespace DevExpress.DashboardCommon.Native {
	/// <summary>
	/// The part of an item state a drill-down controller is set to.
	/// </summary>
	public class DashboardItemStateInternal {
		public List<object> DrillDownState { get; set; }
	}
}

namespace DevExpress.DashboardCommon.Native {
	public static class DateTimePeriodConterter {
		/// <summary>
		/// The start and end dates of a period as of now; an open side is null.
		/// </summary>
		public static DateTime?[] ToDate(DashboardDateTimePeriod period) {
			throw new NotImplementedException();
		}
	}
}

namespace DevExpress.DashboardCommon.Native {
	public static class FileFiltersBase {
		/// <summary>
		/// The save-dialog filter ("description|*.ext") for an export format; the options say
		/// which image or Excel file type is written.
		/// </summary>
		public static string GetFileFilters(DashboardExportFormat format, DashboardImageExportOptions imageOptions, DashboardPdfExportOptions pdfOptions, DashboardExcelExportOptions excelOptions) {
			throw new NotImplementedException();
		}
	}
}
