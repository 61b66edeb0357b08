// Stand-in for the vendor core's grid delta, sparkline and hyperlink columns and column totals
// (DashboardCommon), as the stand-in's dashboard file holds them, with their view models, their
// reading from the file and the totals' values (DashboardCommon.Native).
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using DevExpress.DashboardCommon.Viewer;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.DataProcessing;

namespace DevExpress.DashboardCommon {
	public partial class GridDashboardItem {
		readonly Collection<GridDeltaColumn> deltaColumns = new Collection<GridDeltaColumn>();
		readonly Collection<GridSparklineColumn> sparklineColumns = new Collection<GridSparklineColumn>();
		readonly Collection<GridColumnTotal> totals = new Collection<GridColumnTotal>();
		readonly Collection<GridHyperlinkColumn> hyperlinkColumns = new Collection<GridHyperlinkColumn>();
		public Collection<GridDeltaColumn> DeltaColumns { get { return deltaColumns; } }
		public Collection<GridHyperlinkColumn> HyperlinkColumns { get { return hyperlinkColumns; } }
		public Collection<GridSparklineColumn> SparklineColumns { get { return sparklineColumns; } }
		/// <summary>
		/// The dimension whose values are the points of every sparkline; without it a sparkline
		/// has one point.
		/// </summary>
		public Dimension SparklineArgument { get; set; }
		public Collection<GridColumnTotal> Totals { get { return totals; } }
		IEnumerable<Measure> GetColumnMeasures() {
			return deltaColumns.SelectMany(c => new[] { c.ActualValue, c.TargetValue }).Concat(sparklineColumns.Select(c => c.Measure)).Where(m => m != null);
		}
		internal override IEnumerable<KpiElement> GetKpiElements() {
			return deltaColumns;
		}
	}

	/// <summary>
	/// A column of the delta of an actual value against a target: an indicator (DisplayMode
	/// Delta) or the actual value's text (Value).
	/// </summary>
	public class GridDeltaColumn : KpiElement {
		public GridColumnDisplayMode DisplayMode { get; set; } = GridColumnDisplayMode.Delta;
	}

	/// <summary>
	/// A column whose cells draw the measure's values at the sparkline argument's values.
	/// </summary>
	public class GridSparklineColumn {
		public Measure Measure { get; set; }
		public SparklineViewType ViewType { get; set; }
		public bool ShowStartEndValues { get; set; }
	}

	/// <summary>
	/// Makes the column of the grid's dimension with the UniqueId DimensionId a link: its text is
	/// the dimension's, its address UriPattern with {0} replaced by the row's value.
	/// </summary>
	public class GridHyperlinkColumn {
		public string DimensionId { get; set; }
		public string UriPattern { get; set; }
	}

	/// <summary>
	/// A total under the column whose dimension, measure or delta column has the UniqueId
	/// ColumnId: the column's values in the grid's rows summarized by TotalType.
	/// </summary>
	public class GridColumnTotal {
		public string ColumnId { get; set; }
		public SummaryType TotalType { get; set; }
		internal string Id { get { return ColumnId + "_" + TotalType + "Total"; } }
	}
}

namespace DevExpress.DashboardCommon.Native {
	static partial class DashboardXmlLoader {
		static void ReadGridColumns(GridDashboardItem grid, XElement element) {
			foreach(XElement child in Children(element, "DeltaColumns")) {
				GridDeltaColumn column = ReadKpiElement(new GridDeltaColumn(), child);
				column.DisplayMode = GetEnum(child, "DisplayMode", GridColumnDisplayMode.Delta);
				grid.DeltaColumns.Add(column);
			}
			grid.SparklineArgument = ReadSingleDimension(element, "SparklineArgument");
			foreach(XElement child in Children(element, "SparklineColumns"))
				grid.SparklineColumns.Add(new GridSparklineColumn {
					Measure = ReadMeasure(child),
					ViewType = GetEnum(child, "ViewType", SparklineViewType.Line),
					ShowStartEndValues = GetBool(child, "ShowStartEndValues", false)
				});
			foreach(XElement child in Children(element, "HyperlinkColumns"))
				grid.HyperlinkColumns.Add(new GridHyperlinkColumn { DimensionId = Required(child, "Dimension"), UriPattern = Required(child, "UriPattern") });
			foreach(XElement child in Children(element, "Totals"))
				grid.Totals.Add(new GridColumnTotal { ColumnId = Required(child, "Column"), TotalType = GetEnum(child, "Type", SummaryType.Count) });
		}
	}

	static class GridColumnsHelper {
		const string UriPostfix = "_Uri";
		/// <summary>
		/// Turns the dimension columns that a hyperlink column names into links (the address under
		/// the dimension's UniqueId plus UriPostfix), adds the delta and sparkline columns after
		/// the others, then the totals to the columns shown (a column drill-down hides takes its
		/// totals with it).
		/// </summary>
		public static void AddColumns(GridDashboardItem item, GridDashboardItemViewModel viewModel) {
			foreach(GridHyperlinkColumn hyperlink in item.HyperlinkColumns)
				foreach(GridColumnViewModel column in viewModel.Columns.Where(c => c.ColumnType == GridColumnType.Dimension && c.DataAttributeId == hyperlink.DimensionId)) {
					column.ColumnType = GridColumnType.Hyperlink;
					column.DataId = hyperlink.DimensionId + UriPostfix;
					column.UriPattern = hyperlink.UriPattern;
				}
			foreach(GridDeltaColumn delta in item.DeltaColumns)
				viewModel.Columns.Add(new GridColumnViewModel { DataId = delta.UniqueId, ColumnType = GridColumnType.Delta, DisplayMode = delta.DisplayMode });
			foreach(GridSparklineColumn sparkline in item.SparklineColumns.Where(c => c.Measure != null))
				viewModel.Columns.Add(new GridColumnViewModel {
					DataId = sparkline.Measure.UniqueId,
					ColumnType = GridColumnType.Sparkline,
					DisplayMode = GridColumnDisplayMode.Value,
					ShowStartEndValues = sparkline.ShowStartEndValues,
					SparklineOptions = new SparklineOptionsViewModel { ViewType = sparkline.ViewType }
				});
			foreach(GridColumnTotal total in item.Totals) {
				GridColumnViewModel column = viewModel.Columns.FirstOrDefault(c => c.ColumnType != GridColumnType.Sparkline && c.DataId == total.ColumnId);
				if(column != null && !column.Totals.Any(t => t.ID == total.Id))
					column.Totals.Add(new GridColumnTotalViewModel { ID = total.Id });
			}
		}
		/// <summary>
		/// Stores the value of each total of the view model's columns at the data's root, as a
		/// measure named by the total's ID. The text is "Type: value", formatted as the column
		/// (a count as an integer).
		/// </summary>
		public static void AddTotals(GridDashboardItem item, GridDashboardItemViewModel viewModel, GridMultiDimensionalDataSource source, MultiDimensionalData data) {
			foreach(GridColumnViewModel column in viewModel.Columns)
				foreach(GridColumnTotalViewModel totalViewModel in column.Totals) {
					GridColumnTotal total = item.Totals.FirstOrDefault(t => t.Id == totalViewModel.ID);
					PropertyDescriptor property = source.Properties.Find(column.DataId, false);
					if(total == null || property == null || data.GetMeasureDescriptorByID(total.Id) != null)
						continue;
					List<object> values = new List<object>();
					for(int i = 0; i < source.Count; i++) {
						object value = property.GetValue(source[i]);
						if(value != null && !DashboardSpecialValues.IsNullValue(value))
							values.Add(value);
					}
					object result = MultiDimensionalDataBuilder.Summarize(values, total.TotalType);
					ValueFormatViewModel format = total.TotalType == SummaryType.Count ? ValueFormatParser.Parse("N0") : GetFormat(item, data, column.DataId);
					MeasureDescriptor descriptor = new MeasureDescriptor(total.Id, total.TotalType.ToString()) { Format = format };
					data.AddMeasure(descriptor);
					data.SetValue(descriptor, new MeasureValue(result, total.TotalType + ": " + FormatterBase.CreateFormatter(format).Format(result)));
				}
		}
		static ValueFormatViewModel GetFormat(GridDashboardItem item, MultiDimensionalData data, string columnId) {
			MeasureDescriptor measure = data.GetMeasureDescriptorByID(columnId);
			if(measure != null)
				return measure.Format;
			GridDeltaColumn delta = item.DeltaColumns.FirstOrDefault(c => c.UniqueId == columnId);
			if(delta != null)
				return delta.ActualValue.CreateValueFormatViewModel();
			Dimension dimension = item.Dimensions.FirstOrDefault(d => d.UniqueId == columnId);
			return dimension != null ? dimension.CreateValueFormatViewModel() : new ValueFormatViewModel();
		}
	}
}
