// Stand-in for the vendor core's grid data source (DashboardCommon.Viewer): one row per deepest
// point of the "Default" axis, columns for the grid's dimensions, measures, deltas, sparklines and
// hyperlinks with their display-text companions, and for the format rule measures. Only the
// members src/ calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardCommon.ViewModel;

namespace DevExpress.DashboardCommon.Viewer {
	/// <summary>
	/// Maps a column's values onto the bar range 0..1 for bar cells.
	/// </summary>
	public class BarCalculator {
		readonly decimal min;
		readonly decimal max;
		public BarCalculator(IEnumerable<decimal> values) {
			List<decimal> list = values.ToList();
			min = Math.Min(0, list.Count > 0 ? list.Min() : 0);
			max = Math.Max(0, list.Count > 0 ? list.Max() : 0);
		}
		/// <summary>
		/// Where zero lies on the bar range: 0 when every value is positive.
		/// </summary>
		public decimal AbsoluteZeroPosition {
			get { return max == min ? 0 : -min / (max - min); }
		}
		public decimal NormalizeValue(decimal value) {
			return max == min ? 0 : (value - min) / (max - min);
		}
	}

	/// <summary>
	/// Places a bar in a cell from the value's and zero's positions on the bar range 0..1.
	/// </summary>
	public static class BarBoundsCalculator {
		/// <summary>
		/// With a negative axis the bar runs from zero's position to the value's; without, it runs
		/// from the cell's left edge. Positions outside 0..1 are clamped to the cell.
		/// </summary>
		public static Rectangle CalculateBounds(Rectangle targetBounds, decimal normalizedValue, decimal zeroValue, bool allowNegativeAxis) {
			decimal value = Math.Max(0, Math.Min(1, normalizedValue));
			decimal zero = allowNegativeAxis ? Math.Max(0, Math.Min(1, zeroValue)) : 0;
			int valueX = targetBounds.Left + (int)Math.Round(value * targetBounds.Width);
			int zeroX = targetBounds.Left + (int)Math.Round(zero * targetBounds.Width);
			return new Rectangle(Math.Min(valueX, zeroX), targetBounds.Top, Math.Abs(valueX - zeroX), targetBounds.Height);
		}
	}

	public class GridMultiDimensionalDataSource : MultiDimensionalDataSourceBase {
		public const string AxisName = "Default";
		public const string SparklineAxisName = "Sparkline";
		public const string DisplayTextPostfix = "_DisplayText";
		public const string DeltaDescriptorPostFix = "_Delta";
		public const string SparklineStartDisplayText = "_SparklineStart";
		public const string SparklineEndDisplayText = "_SparklineEnd";
		readonly MultiDimensionalData data;
		readonly Dictionary<string, BarCalculator> barCalculators = new Dictionary<string, BarCalculator>();
		public GridMultiDimensionalDataSource(MultiDimensionalData data, GridDashboardItemViewModel viewModel, ConditionalFormattingModel conditionalModel)
			: base(GetRows(data)) {
			this.data = data;
			foreach(GridColumnViewModel column in viewModel.Columns)
				AddColumns(column);
			if(conditionalModel != null)
				foreach(FormatRuleModelBase rule in conditionalModel.RuleModels) {
					AddFormatConditionColumn(rule.FormatConditionMeasureId);
					AddMeasureColumn(data.GetFormatConditionMeasureDescriptorByID(rule.NormalizedValueMeasureId));
				}
		}
		static IEnumerable<object> GetRows(MultiDimensionalData data) {
			AxisPoint root = data == null ? null : data.GetAxisRoot(AxisName);
			if(root == null)
				return new object[0];
			IList<AxisPoint> points = root.GetAxisPoints();
			return points.Count > 0 ? points.Cast<object>() : new object[] { root };
		}
		MultiDimensionalData RowData(object row) {
			return data.GetSlice((AxisPoint)row);
		}
		void AddColumns(GridColumnViewModel column) {
			switch(column.ColumnType) {
				case GridColumnType.Delta:
					AddDeltaColumns(column.DataId);
					break;
				case GridColumnType.Sparkline:
					AddSparklineColumns(column.DataId);
					break;
				case GridColumnType.Hyperlink:
					AddHyperlinkColumns(column);
					break;
				default:
					MeasureDescriptor measure = data.GetMeasureDescriptorByID(column.DataId);
					if(measure != null)
						AddMeasureColumn(measure);
					else
						AddDimensionColumn(column.DataId ?? column.DataAttributeId);
					if(column.DataAttributeId != null && column.DataAttributeId != column.DataId)
						AddDimensionColumn(column.DataAttributeId);
					break;
			}
		}
		void AddDimensionColumn(string dimensionId) {
			if(dimensionId == null)
				return;
			AddColumn(dimensionId, typeof(object), row => {
				AxisPoint point = AxisPoint.GetParent((AxisPoint)row, dimensionId);
				return point == null ? null : point.Value;
			});
			AddDimensionTextColumn(dimensionId + DisplayTextPostfix, dimensionId);
		}
		/// <summary>
		/// The column of the display texts of the row's point of the dimension.
		/// </summary>
		void AddDimensionTextColumn(string name, string dimensionId) {
			AddColumn(name, typeof(string), row => {
				AxisPoint point = AxisPoint.GetParent((AxisPoint)row, dimensionId);
				return point == null ? null : point.DisplayText;
			});
		}
		/// <summary>
		/// A hyperlink column's address is its pattern with {0} replaced by the row's value of its
		/// dimension, as invariant text; its display text is the dimension's.
		/// </summary>
		void AddHyperlinkColumns(GridColumnViewModel column) {
			string dimensionId = column.DataAttributeId;
			AddColumn(column.DataId, typeof(string), row => {
				AxisPoint point = AxisPoint.GetParent((AxisPoint)row, dimensionId);
				return point == null ? null : string.Format(CultureInfo.InvariantCulture, column.UriPattern, point.Value);
			});
			AddDimensionTextColumn(column.DataId + DisplayTextPostfix, dimensionId);
			AddDimensionColumn(dimensionId);
		}
		void AddMeasureColumn(MeasureDescriptor measure) {
			if(measure == null)
				return;
			AddColumn(measure.ID, typeof(object), row => RowData(row).GetValue(measure).Value);
			AddColumn(measure.ID + DisplayTextPostfix, typeof(string), row => RowData(row).GetValue(measure).DisplayText);
		}
		/// <summary>
		/// The column of a format condition measure holds the indexes of the styles that apply as
		/// a string such as "s2s5s", which the grid's conditions look into.
		/// </summary>
		void AddFormatConditionColumn(string measureId) {
			MeasureDescriptor measure = measureId == null ? null : data.GetFormatConditionMeasureDescriptorByID(measureId);
			if(measure == null)
				return;
			AddColumn(measureId, typeof(string), row => {
				object value = RowData(row).GetValue(measure).Value;
				IEnumerable<int> indexes = value as IEnumerable<int>;
				return indexes != null ? indexes.Aggregate("s", (s, i) => string.Format("{0}{1}s", s, i)) : value as string ?? string.Empty;
			});
		}
		void AddDeltaColumns(string deltaId) {
			DeltaDescriptor delta = deltaId == null ? null : data.GetDeltaDescriptorByID(deltaId);
			if(delta == null)
				return;
			AddColumn(deltaId, typeof(object), row => {
				DeltaValue value = RowData(row).GetDeltaValue(delta);
				return value == null || value.ActualValue == null ? null : value.ActualValue.Value;
			});
			AddColumn(deltaId + DisplayTextPostfix, typeof(string), row => {
				DeltaValue value = RowData(row).GetDeltaValue(delta);
				return value == null ? null : GetText(value.ActualValue);
			});
			AddColumn(deltaId + DeltaDescriptorPostFix, typeof(DeltaValue), row => RowData(row).GetDeltaValue(delta));
		}
		/// <summary>
		/// A sparkline cell holds the measure's values at the deepest points of the "Sparkline"
		/// axis; the start and end columns hold the texts of the first and last of them.
		/// </summary>
		void AddSparklineColumns(string measureId) {
			MeasureDescriptor measure = measureId == null ? null : data.GetMeasureDescriptorByID(measureId);
			if(measure == null)
				return;
			IList<AxisPoint> sparklinePoints = data.GetAxisPoints(SparklineAxisName);
			AddColumn(measureId, typeof(IList<object>), row => sparklinePoints.Select(p => RowData(row).GetSlice(p).GetValue(measure).Value).ToList());
			AddColumn(measureId + SparklineStartDisplayText, typeof(string), row => sparklinePoints.Count == 0 ? null : RowData(row).GetSlice(sparklinePoints[0]).GetValue(measure).DisplayText);
			AddColumn(measureId + SparklineEndDisplayText, typeof(string), row => sparklinePoints.Count == 0 ? null : RowData(row).GetSlice(sparklinePoints[sparklinePoints.Count - 1]).GetValue(measure).DisplayText);
		}
		/// <summary>
		/// The bar range of a column, over its numeric values in all rows.
		/// </summary>
		public BarCalculator GetBarCalculator(string columnId) {
			BarCalculator calculator;
			if(!barCalculators.TryGetValue(columnId, out calculator)) {
				var property = Properties.Find(columnId, false);
				List<decimal> values = new List<decimal>();
				if(property != null)
					for(int i = 0; i < Count; i++) {
						object value = property.GetValue(this[i]);
						if(value != null && !DashboardSpecialValues.IsNullValue(value))
							values.Add((decimal)ToDouble(value));
					}
				barCalculators[columnId] = calculator = new BarCalculator(values);
			}
			return calculator;
		}
		/// <summary>
		/// The indexes of the rows at or under the given points, in row order.
		/// </summary>
		public IEnumerable<int> GetRowIndices(IEnumerable<AxisPoint> axisPoints) {
			List<AxisPoint> points = axisPoints.Where(p => p != null).ToList();
			for(int i = 0; i < Count; i++) {
				AxisPoint row = (AxisPoint)this[i];
				for(AxisPoint current = row; current != null; current = current.Parent)
					if(points.Contains(current)) {
						yield return i;
						break;
					}
			}
		}
	}
}
