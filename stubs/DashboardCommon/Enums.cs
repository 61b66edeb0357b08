// Stand-in for the vendor core's model enums (DashboardCommon): only the members src/ uses.
namespace DevExpress.DashboardCommon {
	public enum DashboardItemMasterFilterMode {
		None,
		Single,
		Multiple
	}

	/// <summary>
	/// Which chart or pie dimensions a click filters or drills by.
	/// </summary>
	public enum TargetDimensions {
		Arguments,
		Series,
		Points
	}

	public enum DashboardExportFormat {
		PDF,
		/// <summary>
		/// src/ spells this member both PDF and Pdf; both name the same value.
		/// </summary>
		Pdf = PDF,
		Image,
		Excel
	}

	public enum DashboardExportMode {
		SingleItem,
		EntireDashboard
	}

	public enum ContentArrangementMode {
		Auto,
		FixedRowCount,
		FixedColumnCount
	}

	public enum DashboardLayoutGroupOrientation {
		Horizontal,
		Vertical
	}

	public enum DeltaColorType {
		None,
		Good,
		Bad,
		Warning
	}

	public enum DeltaValueType {
		AbsoluteVariation,
		PercentVariation,
		PercentOfTarget
	}

	public enum GaugeViewType {
		CircularFull,
		CircularHalf,
		CircularQuarterLeft,
		CircularQuarterRight,
		CircularThreeFourth,
		LinearHorizontal,
		LinearVertical
	}

	public enum ImageHorizontalAlignment {
		Left,
		Center,
		Right
	}

	public enum ImageVerticalAlignment {
		Top,
		Center,
		Bottom
	}

	public enum ImageSizeMode {
		Clip,
		Stretch,
		Squeeze,
		Zoom
	}

	public enum IndicatorType {
		None,
		UpArrow,
		DownArrow,
		Warning
	}

	public enum MapLegendPosition {
		TopCenter,
		TopRight,
		BottomLeft,
		BottomCenter,
		BottomRight
	}

	public enum PieType {
		Pie,
		Donut
	}

	public enum PieValueType {
		None,
		Argument,
		Value,
		Percent,
		ArgumentAndValue,
		ArgumentAndPercent,
		ValueAndPercent,
		ArgumentValueAndPercent
	}

	public enum PivotDashboardItemArea {
		Columns,
		Rows,
		Values
	}

	/// <summary>
	/// src/ spells these members both in the singular (charts) and in the plural (range filter);
	/// each plural names the same value as its singular.
	/// </summary>
	public enum DateTimePresentationUnit {
		Second,
		Minute,
		Hour,
		Month,
		Quarter,
		Seconds = Second,
		Minutes = Minute,
		Hours = Hour,
		Months = Month,
		Quarters = Quarter
	}

	public enum DateTimeGroupInterval {
		Year
	}

	public enum DataItemNumericUnit {
		Auto,
		Ones,
		Thousands,
		Millions,
		Billions
	}

	public enum NumericFormatType {
		General,
		Number,
		Currency,
		Percent,
		Scientific
	}

	public enum DashboardTitleAlignment {
		Left,
		Center
	}

	public enum ComboBoxDashboardItemType {
		Standard,
		ListBox
	}

	public enum ListBoxDashboardItemType {
		Checked,
		Radio
	}

	public enum TreeViewDashboardItemType {
		CheckedList
	}

	public enum PointLabelOverlappingMode {
		None,
		Hide
	}

	public enum PointLabelPosition {
		Outside,
		Inside
	}

	public enum ChartLegendInsidePosition {
		TopLeftHorizontal,
		TopLeftVertical,
		TopCenterHorizontal,
		TopCenterVertical,
		TopRightHorizontal,
		TopRightVertical,
		BottomLeftHorizontal,
		BottomLeftVertical,
		BottomCenterHorizontal,
		BottomCenterVertical,
		BottomRightHorizontal,
		BottomRightVertical
	}

	public enum ChartLegendOutsidePosition {
		TopLeftHorizontal,
		TopLeftVertical,
		TopCenterHorizontal,
		TopRightHorizontal,
		TopRightVertical,
		BottomLeftHorizontal,
		BottomLeftVertical,
		BottomCenterHorizontal,
		BottomRightHorizontal,
		BottomRightVertical
	}

	public enum ScatterPointLabelContentType {
		Values,
		Argument,
		Weight,
		ArgumentAndValues,
		ArgumentAndWeight
	}

	public enum MapLegendOrientation {
		Horizontal,
		Vertical
	}

	public enum WeightedLegendType {
		Linear
	}

	public enum DashboardTreemapLayoutAlgorithm {
		Squarified,
		SliceAndDice,
		Striped
	}

	public enum SparklineViewType {
		Line,
		Area,
		Bar,
		WinLoss
	}

	public enum GridColumnWidthMode {
		Manual,
		AutoFitToContents
	}

	public enum ImageDataBindingMode {
		Binary,
		Uri
	}

	public enum FormatConditionAppearanceType {
		None,
		Custom
	}

	public enum FormatConditionColorScheme {
		Light,
		Dark
	}

	public enum FormatConditionIconType {
		None
	}

	public enum PivotLayoutType {
		Compact
	}

	public enum PivotRowTotalsPosition {
		Top
	}

	public enum PivotColumnTotalsPosition {
		Near
	}

	public enum PivotValuesPosition {
		Columns,
		Rows
	}
}

namespace DevExpress.DashboardCommon {
	public static class FormatConditionAppearanceTypeExtensions {
		/// <summary>
		/// The background color of a predefined appearance in the given color scheme.
		/// </summary>
		public static System.Drawing.Color ToBackColor(this FormatConditionAppearanceType appearanceType, FormatConditionColorScheme scheme) {
			DevExpress.DashboardCommon.ViewModel.StyleSettingsModel style = DevExpress.DashboardCommon.ViewModel.FormatConditionStyleSettingsExtensions.ToBarStyleSettingsModel(appearanceType, scheme);
			return style.Color.HasValue ? System.Drawing.Color.FromArgb(style.Color.Value) : System.Drawing.Color.Empty;
		}
	}
}
