// Stand-in for the vendor core's grid and pivot view models (DashboardCommon.ViewModel): columns,
// totals, sparkline options, pivot fields and their enums. Plain property bags with only the
// members src/ reads.
using System.Collections.Generic;

namespace DevExpress.DashboardCommon.ViewModel {
	public enum GridColumnType {
		Dimension,
		Measure,
		Delta,
		Sparkline,
		Hyperlink
	}

	public enum GridColumnDisplayMode {
		Value,
		Bar,
		Delta,
		Image
	}

	public class SparklineOptionsViewModel {
		public SparklineViewType ViewType { get; set; }
		public bool HighlightMinMaxPoints { get; set; }
		public bool HighlightStartEndPoints { get; set; }
	}

	/// <summary>
	/// One total of a grid column; ID names the total's value in the multidimensional data.
	/// </summary>
	public class GridColumnTotalViewModel {
		public string ID { get; set; }
	}

	public class GridColumnViewModel {
		readonly List<GridColumnTotalViewModel> totals = new List<GridColumnTotalViewModel>();
		/// <summary>
		/// ID of the column's measure, delta or dimension value column; null for a column that
		/// shows a dimension attribute only.
		/// </summary>
		public string DataId { get; set; }
		/// <summary>
		/// ID of the dimension (attribute) whose values the column shows.
		/// </summary>
		public string DataAttributeId { get; set; }
		public GridColumnType ColumnType { get; set; }
		public GridColumnDisplayMode DisplayMode { get; set; }
		public bool IgnoreDeltaColor { get; set; }
		public bool ShowStartEndValues { get; set; }
		public SparklineOptionsViewModel SparklineOptions { get; set; }
		/// <summary>
		/// A hyperlink column's address pattern; {0} stands for the row's value.
		/// </summary>
		public string UriPattern { get; set; }
		public IList<GridColumnTotalViewModel> Totals { get { return totals; } }
	}

	public class GridDashboardItemViewModel : DashboardItemViewModel {
		readonly List<GridColumnViewModel> columns = new List<GridColumnViewModel>();
		public IList<GridColumnViewModel> Columns { get { return columns; } }
		public bool WordWrap { get; set; }
		public GridColumnWidthMode ColumnWidthMode { get; set; }
		/// <summary>
		/// Number of totals over all columns.
		/// </summary>
		public int TotalsCount {
			get {
				int count = 0;
				foreach(GridColumnViewModel column in columns)
					count += column.Totals.Count;
				return count;
			}
		}
	}

	/// <summary>
	/// A pivot field: a column or row dimension, or a value measure.
	/// </summary>
	public class PivotColumnViewModel {
		public PivotColumnViewModel() {
		}
		public PivotColumnViewModel(string caption, ValueFormatViewModel format, string dataId) {
			Caption = caption;
			Format = format;
			DataId = dataId;
		}
		public string Caption { get; set; }
		public ValueFormatViewModel Format { get; set; }
		public string DataId { get; set; }
		public bool ShowValues { get; set; }
		public bool ShowTotals { get; set; }
		public bool ShowGrandTotals { get; set; }
	}

	public class PivotDashboardItemViewModel : DashboardItemViewModel {
		readonly List<PivotColumnViewModel> columns = new List<PivotColumnViewModel>();
		readonly List<PivotColumnViewModel> rows = new List<PivotColumnViewModel>();
		readonly List<PivotColumnViewModel> values = new List<PivotColumnViewModel>();
		public IList<PivotColumnViewModel> Columns { get { return columns; } }
		public IList<PivotColumnViewModel> Rows { get { return rows; } }
		public IList<PivotColumnViewModel> Values { get { return values; } }
		/// <summary>
		/// IDs of the value measures, in the order of Values.
		/// </summary>
		public IEnumerable<string> MeasureIds {
			get {
				foreach(PivotColumnViewModel value in values)
					yield return value.DataId;
			}
		}
		public bool ShowColumnTotals { get; set; }
		public bool ShowRowTotals { get; set; }
		public bool ShowColumnGrandTotals { get; set; }
		public bool ShowRowGrandTotals { get; set; }
		public bool AutoExpandColumnGroups { get; set; }
		public bool AutoExpandRowGroups { get; set; }
		public PivotLayoutType LayoutType { get; set; }
		public PivotRowTotalsPosition RowTotalsPosition { get; set; }
		public PivotColumnTotalsPosition ColumnTotalsPosition { get; set; }
		public PivotValuesPosition ValuesPosition { get; set; }
	}
}
