// Stand-in for the vendor core's chart, pie and range filter view models (DashboardCommon.ViewModel):
// arguments, panes, axes, series templates, point labels, legends and their enums. Plain property
// bags with only the members src/ reads.
using System;
using System.Collections.Generic;

namespace DevExpress.DashboardCommon.ViewModel {
	/// <summary>
	/// Kind of the chart argument. Categorical and Qualitative name the same kind: charts use the
	/// first spelling, the range filter the second.
	/// </summary>
	public enum ChartArgumentType {
		Categorical,
		Qualitative = Categorical,
		DateTime,
		Numerical,
		NumericalAutoDetect,
		NumericalDate,
		NumericalQuarter,
		Continuous
	}

	public enum ChartSeriesViewModelType {
		Bar,
		StackedBar,
		FullStackedBar,
		Point,
		Line,
		StackedLine,
		FullStackedLine,
		StepLine,
		Spline,
		Area,
		StackedArea,
		FullStackedArea,
		StepArea,
		SplineArea,
		StackedSplineArea,
		FullStackedSplineArea,
		SideBySideRangeBar,
		RangeArea,
		Bubble,
		HighLowClose,
		CandleStick,
		Stock
	}

	/// <summary>
	/// Series kinds of a chart outside a chart item (the range filter's preview); members have the
	/// names of ChartSeriesViewModelType's, which are converted by name.
	/// </summary>
	public enum ChartSeriesType {
		Bar,
		StackedBar,
		FullStackedBar,
		Point,
		Line,
		StackedLine,
		FullStackedLine,
		StepLine,
		Spline,
		Area,
		StackedArea,
		FullStackedArea,
		StepArea,
		SplineArea,
		StackedSplineArea,
		FullStackedSplineArea,
		SideBySideRangeBar,
		RangeArea,
		Bubble,
		HighLowClose,
		CandleStick,
		Stock
	}

	/// <summary>
	/// What a click on a chart or pie selects.
	/// </summary>
	public enum ChartSelectionModeViewModel {
		None,
		Argument,
		Series,
		Points
	}

	/// <summary>
	/// Which texts a point label shows.
	/// </summary>
	public enum PointLabelContentTypeEx {
		None,
		Argument,
		SeriesName,
		Value,
		Percent,
		ArgumentAndValue,
		SeriesAndValue,
		ArgumentAndPercent,
		ArgumentSeriesAndValue,
		ValueAndPercent
	}

	public class ChartArgumentViewModel {
		/// <summary>
		/// ID of the argument dimension (the column of argument values); null without arguments.
		/// </summary>
		public string SummaryArgumentMember { get; set; }
		public ChartArgumentType Type { get; set; }
		public bool IsOrderedDiscrete { get; set; }
		public bool IsContinuousDateTimeScale { get; set; }
		public DateTimePresentationUnit DateTimePresentationUnit { get; set; }
		public ValueFormatViewModel AxisXLabelFormat { get; set; }
	}

	public class RangeFilterArgumentViewModel : ChartArgumentViewModel {
		public DateTimeGroupInterval DateTimeGroupInterval { get; set; }
	}

	public class PointLabelViewModel {
		public PointLabelContentTypeEx ContentType { get; set; }
		public ScatterPointLabelContentType ScatterContent { get; set; }
		public bool ShowPointLabels { get; set; }
		public PointLabelPosition Position { get; set; }
		public PointLabelOverlappingMode OverlappingMode { get; set; }
	}

	/// <summary>
	/// One series definition; the chart makes one series from it per series axis point.
	/// </summary>
	public class ChartSeriesTemplateViewModel {
		public string Name { get; set; }
		public ChartSeriesViewModelType SeriesType { get; set; }
		/// <summary>
		/// IDs of the measures the series shows, in the order the series type reads them (for
		/// example open, high, low, close).
		/// </summary>
		public string[] DataMembers { get; set; }
		public PointLabelViewModel PointLabel { get; set; }
		public bool OnlyPercentValues { get; set; }
		public bool OnlyScientificValues { get; set; }
		public bool PlotOnSecondaryAxis { get; set; }
		public bool ShowPointMarkers { get; set; }
		public bool IgnoreEmptyPoints { get; set; }
	}

	public class ChartAxisViewModel {
		public string Title { get; set; }
		public bool Visible { get; set; }
		public bool Logarithmic { get; set; }
		public int LogarithmicBase { get; set; }
	}

	public class ChartAxisXViewModel : ChartAxisViewModel {
		public bool EnableZooming { get; set; }
		public bool LimitVisiblePoints { get; set; }
		public int VisiblePointsCount { get; set; }
	}

	public class ChartPaneViewModel {
		readonly List<ChartSeriesTemplateViewModel> seriesTemplates = new List<ChartSeriesTemplateViewModel>();
		public string Name { get; set; }
		public ChartAxisViewModel PrimaryAxisY { get; set; }
		/// <summary>
		/// Null when no series of the pane is plotted on a secondary axis.
		/// </summary>
		public ChartAxisViewModel SecondaryAxisY { get; set; }
		public bool SpecifySeriesTitlesWithSeriesName { get; set; }
		public IList<ChartSeriesTemplateViewModel> SeriesTemplates { get { return seriesTemplates; } }
	}

	public class ChartLegendViewModel {
		public bool Visible { get; set; }
		public bool IsInsideDiagram { get; set; }
		public ChartLegendInsidePosition InsidePosition { get; set; }
		public ChartLegendOutsidePosition OutsidePosition { get; set; }
	}

	/// <summary>
	/// What charts, pies and range filters share: the argument, the series dimension and the
	/// selection mode.
	/// </summary>
	public abstract class ChartDashboardItemBaseViewModel : DashboardItemViewModel {
		/// <summary>
		/// ID of the innermost series dimension; null when the item has no series dimensions.
		/// </summary>
		public string SummarySeriesMember { get; set; }
		public ChartArgumentViewModel Argument { get; set; }
		/// <summary>
		/// ID of the dimension that colors the points by argument; null when points are colored by
		/// series.
		/// </summary>
		public string ArgumentColorDimension { get; set; }
		public ChartSelectionModeViewModel SelectionMode { get; set; }
	}

	public class ChartDashboardItemViewModel : ChartDashboardItemBaseViewModel {
		readonly List<ChartPaneViewModel> panes = new List<ChartPaneViewModel>();
		public IList<ChartPaneViewModel> Panes { get { return panes; } }
		public bool Rotated { get; set; }
		public ChartAxisXViewModel AxisX { get; set; }
		public ChartLegendViewModel Legend { get; set; }
	}

	public class ScatterChartDashboardItemViewModel : ChartDashboardItemViewModel {
		/// <summary>
		/// IDs of the measures that place a point (X and Y) and size it (null without a weight).
		/// </summary>
		public string AxisXDataMember { get; set; }
		public string AxisYDataMember { get; set; }
		public string WeightDataMember { get; set; }
		public bool AxisXPercentValues { get; set; }
		public bool AxisXScientificValues { get; set; }
	}

	public class PieDashboardItemViewModel : ChartDashboardItemBaseViewModel {
		/// <summary>
		/// IDs of the measures; each gives one pie per series axis point.
		/// </summary>
		public string[] ValueDataMembers { get; set; }
		/// <summary>
		/// True when the pie's slices are its measures instead of argument values.
		/// </summary>
		public bool ProvideValuesAsArguments { get; set; }
		public PieValueType LabelContentType { get; set; }
		public PieValueType TooltipContentType { get; set; }
		public PointLabelPosition LabelPosition { get; set; }
		public PieType PieType { get; set; }
		public bool ShowPieCaptions { get; set; }
		public NumericFormatViewModel PercentFormatViewModel { get; set; }
	}

	public class DateTimePeriodViewModel {
		public string Name { get; set; }
		/// <summary>
		/// Null when the period is open at this end.
		/// </summary>
		public DateTimePeriodLimitViewModel Start { get; set; }
		public DateTimePeriodLimitViewModel End { get; set; }
	}

	public class DateTimePeriodLimitViewModel {
		public DateTime? Date { get; set; }
		public DateTimeInterval Interval { get; set; }
		public int Offset { get; set; }
		public bool Relative { get; set; }
	}

	public class RangeFilterDashboardItemViewModel : ChartDashboardItemBaseViewModel {
		readonly List<ChartSeriesTemplateViewModel> seriesTemplates = new List<ChartSeriesTemplateViewModel>();
		readonly List<DateTimePeriodViewModel> dateTimePeriods = new List<DateTimePeriodViewModel>();
		public new RangeFilterArgumentViewModel Argument {
			get { return (RangeFilterArgumentViewModel)base.Argument; }
			set { base.Argument = value; }
		}
		public IList<ChartSeriesTemplateViewModel> SeriesTemplates { get { return seriesTemplates; } }
		public bool SupportDateTimePeriods { get; set; }
		public IList<DateTimePeriodViewModel> DateTimePeriods { get { return dateTimePeriods; } }
		/// <summary>
		/// False while the item has no argument to filter by.
		/// </summary>
		public bool IsReady { get; set; }
	}
}
