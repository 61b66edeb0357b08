// Stand-in for the vendor core's internal helpers (DashboardCommon.Native): value formatters,
// the layout tree node, the master-filter graph, item type codes and date-time periods. Only the
// members src/ calls, plus what the stand-in's data service shares with them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardCommon.ViewModel;

namespace DevExpress.DashboardCommon.Native {
	/// <summary>
	/// Turns a value into display text.
	/// </summary>
	public abstract class FormatterBase {
		/// <summary>
		/// The formatter a value format describes: numeric when it has a numeric format, a custom
		/// .NET format string when it is one (see ValueFormatParser), plain text otherwise.
		/// </summary>
		public static FormatterBase CreateFormatter(ValueFormatViewModel format) {
			CustomValueFormatViewModel custom = format as CustomValueFormatViewModel;
			if(custom != null)
				return new CustomStringFormatter(CultureInfo.CurrentCulture, custom.FormatString);
			if(format != null && format.NumericFormat != null)
				return NumericFormatter.CreateInstance(CultureInfo.CurrentCulture, format.NumericFormat);
			return new PlainTextFormatter(CultureInfo.CurrentCulture);
		}
		public abstract string Format(object value);
		/// <summary>
		/// The text of a missing value: empty for null, the blank caption for the null marker.
		/// </summary>
		internal static string FormatSpecialValue(object value) {
			if(value == null || value is DBNull)
				return string.Empty;
			if(DashboardSpecialValues.IsOthersValue(value))
				return DevExpress.DashboardCommon.Localization.DashboardLocalizer.GetString(DevExpress.DashboardCommon.Localization.DashboardStringId.PivotGridOthers);
			if(DashboardSpecialValues.IsNullValue(value))
				return DevExpress.DashboardCommon.Localization.DashboardLocalizer.GetString(DevExpress.DashboardCommon.Localization.DashboardStringId.PivotGridNullValueCaption);
			return null;
		}
		internal static bool IsNumeric(object value) {
			return value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint
				|| value is long || value is ulong || value is float || value is double || value is decimal;
		}
	}

	/// <summary>
	/// Shows a value as the culture writes it; dates without a time of day as short dates.
	/// </summary>
	class PlainTextFormatter : FormatterBase {
		readonly CultureInfo culture;
		public PlainTextFormatter(CultureInfo culture) {
			this.culture = culture;
		}
		public override string Format(object value) {
			string special = FormatSpecialValue(value);
			if(special != null)
				return special;
			if(value is DateTime) {
				DateTime date = (DateTime)value;
				return date.TimeOfDay == TimeSpan.Zero ? date.ToString("d", culture) : date.ToString("g", culture);
			}
			return Convert.ToString(value, culture);
		}
	}

	/// <summary>
	/// Applies a custom .NET format string to values that take one (numbers, dates).
	/// </summary>
	class CustomStringFormatter : FormatterBase {
		readonly CultureInfo culture;
		readonly string formatString;
		public CustomStringFormatter(CultureInfo culture, string formatString) {
			this.culture = culture;
			this.formatString = formatString;
		}
		public override string Format(object value) {
			string special = FormatSpecialValue(value);
			if(special != null)
				return special;
			IFormattable formattable = value as IFormattable;
			try {
				return formattable != null ? formattable.ToString(formatString, culture) : Convert.ToString(value, culture);
			}
			catch(FormatException) {
				return Convert.ToString(value, culture);
			}
		}
	}

	/// <summary>
	/// A value format given as a .NET format string that is not one of the numeric kinds.
	/// </summary>
	class CustomValueFormatViewModel : ValueFormatViewModel {
		public CustomValueFormatViewModel(string formatString) {
			FormatString = formatString;
		}
		public string FormatString { get; private set; }
	}

	/// <summary>
	/// Reads the format of a data item: "N2" (number, group separators), "F2" (number without),
	/// "D" (integer), "C2" (currency), "P1" (percent), "E3" (scientific), "G" (general), each with
	/// an optional precision and unit suffix K, M, B or A (auto); any other text is a custom .NET
	/// format string. Null or empty gives the default (plain) format.
	/// </summary>
	static class ValueFormatParser {
		static readonly Regex NumericPattern = new Regex(@"^([NFDCPEG])(\d{0,2})([KMBA]?)$", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
		public static ValueFormatViewModel Parse(string format) {
			if(string.IsNullOrEmpty(format))
				return new ValueFormatViewModel();
			Match match = NumericPattern.Match(format);
			if(!match.Success)
				return new CustomValueFormatViewModel(format);
			char kind = char.ToUpperInvariant(match.Groups[1].Value[0]);
			int precision = match.Groups[2].Value.Length > 0 ? int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture) : (kind == 'D' || kind == 'G' ? 0 : 2);
			DataItemNumericUnit unit = DataItemNumericUnit.Ones;
			switch(match.Groups[3].Value.ToUpperInvariant()) {
				case "K":
					unit = DataItemNumericUnit.Thousands;
					break;
				case "M":
					unit = DataItemNumericUnit.Millions;
					break;
				case "B":
					unit = DataItemNumericUnit.Billions;
					break;
				case "A":
					unit = DataItemNumericUnit.Auto;
					break;
			}
			NumericFormatType type;
			bool groupSeparator = false;
			switch(kind) {
				case 'N':
					type = NumericFormatType.Number;
					groupSeparator = true;
					break;
				case 'F':
					type = NumericFormatType.Number;
					break;
				case 'D':
					type = NumericFormatType.Number;
					precision = 0;
					break;
				case 'C':
					type = NumericFormatType.Currency;
					groupSeparator = true;
					break;
				case 'P':
					type = NumericFormatType.Percent;
					groupSeparator = true;
					break;
				case 'E':
					type = NumericFormatType.Scientific;
					break;
				default:
					type = NumericFormatType.General;
					break;
			}
			return new ValueFormatViewModel(new NumericFormatViewModel(type, precision, unit, groupSeparator, false, 0, null));
		}
	}

	public class NumericFormatter : FormatterBase {
		readonly CultureInfo culture;
		readonly NumericFormatViewModel format;
		NumericFormatter(CultureInfo culture, NumericFormatViewModel format) {
			this.culture = culture ?? CultureInfo.CurrentCulture;
			this.format = format ?? new NumericFormatViewModel(NumericFormatType.General, 0, DataItemNumericUnit.Ones, false, false, 0, null);
		}
		public static NumericFormatter CreateInstance(CultureInfo culture, NumericFormatViewModel format) {
			return new NumericFormatter(culture, format);
		}
		/// <summary>
		/// A formatter whose precision suits values between min and max: as many decimals as
		/// tell apart a tenth of the range (at most six), with group separators.
		/// </summary>
		public static NumericFormatter CreateInstance(CultureInfo culture, double min, double max) {
			double span = Math.Abs(max - min);
			if(span == 0 || double.IsNaN(span) || double.IsInfinity(span))
				span = Math.Max(Math.Abs(min), Math.Abs(max));
			int precision = 0;
			if(span > 0 && span < 10)
				precision = Math.Min(6, Math.Max(0, (int)Math.Ceiling(-Math.Log10(span)) + 1));
			return new NumericFormatter(culture, new NumericFormatViewModel(NumericFormatType.Number, precision, DataItemNumericUnit.Ones, true, false, 0, null));
		}
		public override string Format(object value) {
			string special = FormatSpecialValue(value);
			if(special != null)
				return special;
			if(!IsNumeric(value)) {
				double parsed;
				if(!(value is string) || !double.TryParse((string)value, NumberStyles.Any, culture, out parsed))
					return Convert.ToString(value, culture);
				value = parsed;
			}
			double number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
			DataItemNumericUnit unit = format.Unit == DataItemNumericUnit.Auto ? GetAutoUnit(number) : format.Unit;
			if(format.FormatType == NumericFormatType.Percent || format.FormatType == NumericFormatType.Scientific)
				unit = DataItemNumericUnit.Ones;
			double scaled = number / GetUnitDivider(unit);
			string text = scaled.ToString(GetFormatPattern(scaled), GetCulture()) + GetUnitSuffix(unit);
			if(format.ForcePlusSign && number > 0)
				text = GetCulture().NumberFormat.PositiveSign + text;
			return text;
		}
		/// <summary>
		/// The .NET format pattern (such as "N2") used for the given value.
		/// </summary>
		public string GetFormatPattern(double value) {
			int precision = Math.Max(0, format.Precision);
			switch(format.FormatType) {
				case NumericFormatType.Number:
					return (format.IncludeGroupSeparator ? "N" : "F") + precision.ToString(CultureInfo.InvariantCulture);
				case NumericFormatType.Currency:
					return "C" + precision.ToString(CultureInfo.InvariantCulture);
				case NumericFormatType.Percent:
					return "P" + precision.ToString(CultureInfo.InvariantCulture);
				case NumericFormatType.Scientific:
					return "E" + precision.ToString(CultureInfo.InvariantCulture);
				default:
					return format.SignificantDigits > 0 ? "G" + format.SignificantDigits.ToString(CultureInfo.InvariantCulture) : "G";
			}
		}
		CultureInfo GetCulture() {
			if(format.FormatType == NumericFormatType.Currency && !string.IsNullOrEmpty(format.CurrencyCulture)) {
				try {
					return CultureInfo.GetCultureInfo(format.CurrencyCulture);
				}
				catch(CultureNotFoundException) {
				}
			}
			return culture;
		}
		static DataItemNumericUnit GetAutoUnit(double value) {
			double abs = Math.Abs(value);
			if(abs >= 1e9)
				return DataItemNumericUnit.Billions;
			if(abs >= 1e6)
				return DataItemNumericUnit.Millions;
			if(abs >= 1e3)
				return DataItemNumericUnit.Thousands;
			return DataItemNumericUnit.Ones;
		}
		static double GetUnitDivider(DataItemNumericUnit unit) {
			switch(unit) {
				case DataItemNumericUnit.Thousands:
					return 1e3;
				case DataItemNumericUnit.Millions:
					return 1e6;
				case DataItemNumericUnit.Billions:
					return 1e9;
				default:
					return 1;
			}
		}
		static string GetUnitSuffix(DataItemNumericUnit unit) {
			switch(unit) {
				case DataItemNumericUnit.Thousands:
					return "K";
				case DataItemNumericUnit.Millions:
					return "M";
				case DataItemNumericUnit.Billions:
					return "B";
				default:
					return string.Empty;
			}
		}
	}

	/// <summary>
	/// Chart axis labels of percent-valued axes: the value is a fraction, shown as a whole
	/// percent.
	/// </summary>
	public class NumericAxisPercentFormatter : FormatterBase {
		public override string Format(object value) {
			string special = FormatSpecialValue(value);
			if(special != null)
				return special;
			return IsNumeric(value) ? Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("P0", CultureInfo.CurrentCulture) : Convert.ToString(value, CultureInfo.CurrentCulture);
		}
	}

	/// <summary>
	/// Chart axis labels in scientific notation.
	/// </summary>
	public class NumericAxisScientificFormatter : FormatterBase {
		public override string Format(object value) {
			string special = FormatSpecialValue(value);
			if(special != null)
				return special;
			return IsNumeric(value) ? Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("0.##E+0", CultureInfo.CurrentCulture) : Convert.ToString(value, CultureInfo.CurrentCulture);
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

	/// <summary>
	/// A node of a dashboard's layout. A group node has an orientation and children; it names a
	/// dashboard item group, or nothing for the root and plain layout groups.
	/// </summary>
	public class DashboardLayoutNode : IDashboardLayoutNode {
		readonly List<DashboardLayoutNode> childNodes = new List<DashboardLayoutNode>();
		public DashboardLayoutNode() {
			Weight = 1;
		}
		public string DashboardItemName { get; set; }
		public bool IsGroup { get; set; }
		public DashboardLayoutGroupOrientation? Orientation { get; set; }
		public double Weight { get; set; }
		public IList<DashboardLayoutNode> ChildNodes { get { return childNodes; } }
		IEnumerable<IDashboardLayoutNode> IDashboardLayoutNode.ChildNodes { get { return childNodes.Cast<IDashboardLayoutNode>(); } }
		public static DashboardLayoutNode CreateGroup(string groupName, DashboardLayoutGroupOrientation orientation, double weight, params DashboardLayoutNode[] children) {
			DashboardLayoutNode node = new DashboardLayoutNode { DashboardItemName = groupName, IsGroup = true, Orientation = orientation, Weight = weight };
			node.childNodes.AddRange(children);
			return node;
		}
		public static DashboardLayoutNode CreateItem(string itemName, double weight) {
			return new DashboardLayoutNode { DashboardItemName = itemName, Weight = weight };
		}
		/// <summary>
		/// The layout of a dashboard without one: a vertical root holding, in dashboard order,
		/// each ungrouped item and each group (a horizontal group of its items), all weighted 1.
		/// Groups without items are left out.
		/// </summary>
		public static DashboardLayoutNode CreateDefault(Dashboard dashboard) {
			DashboardLayoutNode root = CreateGroup(null, DashboardLayoutGroupOrientation.Vertical, 1);
			HashSet<DashboardItemGroup> placedGroups = new HashSet<DashboardItemGroup>();
			foreach(DashboardItem item in dashboard.Items) {
				DashboardItemGroup group = item.Group;
				if(group == null) {
					root.childNodes.Add(CreateItem(item.ComponentName, 1));
					continue;
				}
				if(!placedGroups.Add(group))
					continue;
				DashboardLayoutNode groupNode = CreateGroup(group.ComponentName, DashboardLayoutGroupOrientation.Horizontal, 1);
				foreach(DashboardItem groupItem in dashboard.Items)
					if(groupItem.Group == group)
						groupNode.childNodes.Add(CreateItem(groupItem.ComponentName, 1));
				root.childNodes.Add(groupNode);
			}
			return root;
		}
	}

	public static class DashboardExportModelConfigurator {
		/// <summary>
		/// Names of the items whose master filter applies to the named item, in dashboard order:
		/// the items on the same data source that filter (filter elements, range filters, items
		/// with a master filter mode), as groups and ignore-master-filters allow. An item that is
		/// not a data item has none.
		/// </summary>
		public static IList<string> GetMasterFilterItems(Dashboard dashboard, string itemName) {
			List<string> result = new List<string>();
			DataDashboardItem item = dashboard.Items[itemName] as DataDashboardItem;
			if(item == null)
				return result;
			foreach(DashboardItem candidate in dashboard.Items) {
				DataDashboardItem master = candidate as DataDashboardItem;
				if(master == null || master == item || !CanFilter(master) || !ReferenceEquals(master.DataSource, item.DataSource) || master.DataSource == null)
					continue;
				if(IsAffected(master, item))
					result.Add(master.ComponentName);
			}
			return result;
		}
		internal static bool CanFilter(DataDashboardItem item) {
			return item is FilterElementDashboardItem || item is RangeFilterDashboardItem || item.MasterFilterMode != DashboardItemMasterFilterMode.None;
		}
		static bool IsAffected(DataDashboardItem master, DataDashboardItem item) {
			if(master.Group != null) {
				if(master.Group.InteractivityOptions.IsMasterFilter)
					return !item.InteractivityOptionsBase.IgnoreMasterFilters || item.Group != null && item.Group != master.Group && !item.Group.InteractivityOptions.IgnoreMasterFilters;
				return master.Group == item.Group;
			}
			return !item.InteractivityOptionsBase.IgnoreMasterFilters && (item.Group == null || !item.Group.InteractivityOptions.IgnoreMasterFilters);
		}
	}

	public static class Helper {
		/// <summary>
		/// The item type code of an item: "GRID", "CHART", "PIE", "COMBOBOX", ... A custom item's
		/// code is its CustomItemType.
		/// </summary>
		public static string GetDashboardItemType(DashboardItem item) {
			if(item == null)
				throw new ArgumentNullException("item");
			CustomDashboardItem custom = item as CustomDashboardItem;
			if(custom != null)
				return string.IsNullOrEmpty(custom.CustomItemType) ? "CUSTOM" : custom.CustomItemType;
			if(item is DashboardItemGroup)
				return "GROUP";
			if(item is TextBoxDashboardItem)
				return "TEXT";
			if(item is ImageDashboardItem)
				return "IMAGE";
			if(item is BoundImageDashboardItem)
				return "BOUNDIMAGE";
			if(item is GridDashboardItem)
				return "GRID";
			if(item is ScatterChartDashboardItem)
				return "SCATTERCHART";
			if(item is ChartDashboardItem)
				return "CHART";
			if(item is PieDashboardItem)
				return "PIE";
			if(item is ComboBoxDashboardItem)
				return "COMBOBOX";
			if(item is ListBoxDashboardItem)
				return "LISTBOX";
			if(item is TreeViewDashboardItem)
				return "TREEVIEW";
			if(item is RangeFilterDashboardItem)
				return "RANGEFILTER";
			if(item is TreemapDashboardItem)
				return "TREEMAP";
			if(item is CardDashboardItem)
				return "CARD";
			if(item is GaugeDashboardItem)
				return "GAUGE";
			if(item is PivotDashboardItem)
				return "PIVOT";
			if(item is ChoroplethMapDashboardItem)
				return "CHOROPLETHMAP";
			if(item is GeoPointMapDashboardItem)
				return "GEOPOINTMAP";
			if(item is BubbleMapDashboardItem)
				return "BUBBLEMAP";
			if(item is PieMapDashboardItem)
				return "PIEMAP";
			return item.GetType().Name.ToUpperInvariant();
		}
		/// <summary>
		/// The value as a double: numbers and numeric text (invariant or current culture) convert,
		/// null, the null marker and anything else give NaN.
		/// </summary>
		public static double ConvertToDouble(object value) {
			if(value == null || DashboardSpecialValues.IsNullValue(value) || DashboardSpecialValues.IsOthersValue(value))
				return double.NaN;
			if(FormatterBase.IsNumeric(value))
				return Convert.ToDouble(value, CultureInfo.InvariantCulture);
			string text = value as string;
			double result;
			if(text != null && (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out result) || double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out result)))
				return result;
			if(value is bool)
				return (bool)value ? 1 : 0;
			return double.NaN;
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
		/// The start and end dates of a period as of now; an open side is null. A relative limit
		/// is the start of the interval that holds today, moved Offset intervals away.
		/// </summary>
		public static DateTime?[] ToDate(DashboardDateTimePeriod period) {
			return ToDate(period, DateTime.Now);
		}
		internal static DateTime?[] ToDate(DashboardDateTimePeriod period, DateTime now) {
			if(period == null)
				throw new ArgumentNullException("period");
			return new[] { ToDate(period.LeftLimit, now), ToDate(period.RightLimit, now) };
		}
		static DateTime? ToDate(DashboardDateTimePeriodLimit limit, DateTime now) {
			if(limit == null)
				return null;
			if(!limit.Relative)
				return limit.Date;
			DateTime start = Truncate(now, limit.Interval);
			switch(limit.Interval) {
				case DateTimeInterval.Year:
					return start.AddYears(limit.Offset);
				case DateTimeInterval.Quarter:
					return start.AddMonths(3 * limit.Offset);
				case DateTimeInterval.Month:
					return start.AddMonths(limit.Offset);
				case DateTimeInterval.Week:
					return start.AddDays(7 * limit.Offset);
				case DateTimeInterval.Day:
					return start.AddDays(limit.Offset);
				case DateTimeInterval.Hour:
					return start.AddHours(limit.Offset);
				case DateTimeInterval.Minute:
					return start.AddMinutes(limit.Offset);
				default:
					return start.AddSeconds(limit.Offset);
			}
		}
		static DateTime Truncate(DateTime date, DateTimeInterval interval) {
			switch(interval) {
				case DateTimeInterval.Year:
					return new DateTime(date.Year, 1, 1);
				case DateTimeInterval.Quarter:
					return new DateTime(date.Year, (date.Month - 1) / 3 * 3 + 1, 1);
				case DateTimeInterval.Month:
					return new DateTime(date.Year, date.Month, 1);
				case DateTimeInterval.Week:
					int shift = ((int)date.DayOfWeek - (int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek + 7) % 7;
					return date.Date.AddDays(-shift);
				case DateTimeInterval.Day:
					return date.Date;
				case DateTimeInterval.Hour:
					return new DateTime(date.Year, date.Month, date.Day, date.Hour, 0, 0);
				case DateTimeInterval.Minute:
					return new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, 0);
				default:
					return new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second);
			}
		}
	}
}

namespace DevExpress.DashboardCommon.Native {
	public static class FileFiltersBase {
		/// <summary>
		/// The save-dialog filter ("description|*.ext") for an export format. The options hold no
		/// file type here, so an image is a PNG file and a workbook an XLSX file.
		/// </summary>
		public static string GetFileFilters(DashboardExportFormat format, DashboardImageExportOptions imageOptions, DashboardPdfExportOptions pdfOptions, DashboardExcelExportOptions excelOptions) {
			switch(format) {
				case DashboardExportFormat.PDF:
					return "PDF Document (*.pdf)|*.pdf";
				case DashboardExportFormat.Image:
					return "PNG Image (*.png)|*.png";
				case DashboardExportFormat.Excel:
					return "Excel Workbook (*.xlsx)|*.xlsx";
				default:
					throw new ArgumentOutOfRangeException("format");
			}
		}
	}
}
