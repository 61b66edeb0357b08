// Stand-in for the vendor core's data engine (DashboardCommon.Native): it reads a data source's
// rows as records with named fields, filters them by parameters, master filters and drill-down,
// and computes an item's multidimensional data: its axes (the item's dimensions, values sorted
// ascending), its measures summarized per cell and the deltas of its cards and gauges. No WPF
// type is used here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using DevExpress.DashboardCommon.Native.DashboardRestfulService;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.DataProcessing;

namespace DevExpress.DashboardCommon.Native {
	/// <summary>
	/// The rows of a data source as records: each row maps field names to values. Fields lists
	/// every field name in the order first seen.
	/// </summary>
	class DataRecordSet {
		public static readonly DataRecordSet Empty = new DataRecordSet(new List<string>(), new List<IDictionary<string, object>>());
		public DataRecordSet(IList<string> fields, IList<IDictionary<string, object>> rows) {
			Fields = fields;
			Rows = rows;
		}
		public IList<string> Fields { get; private set; }
		public IList<IDictionary<string, object>> Rows { get; private set; }
		/// <summary>
		/// A row's value of a field; null for a missing field or no field name.
		/// </summary>
		public static object GetField(IDictionary<string, object> row, string dataMember) {
			object value;
			return dataMember != null && row.TryGetValue(dataMember, out value) ? value : null;
		}
		/// <summary>
		/// The same rows with only the given fields; a field left out reads as null.
		/// </summary>
		public DataRecordSet WithFields(IList<string> fields) {
			if(fields.SequenceEqual(Fields))
				return this;
			HashSet<string> kept = new HashSet<string>(fields, StringComparer.Ordinal);
			List<IDictionary<string, object>> rows = Rows.Select(row => (IDictionary<string, object>)row.Where(pair => kept.Contains(pair.Key)).ToDictionary(pair => pair.Key, pair => pair.Value, StringComparer.Ordinal)).ToList();
			return new DataRecordSet(Fields.Where(kept.Contains).ToList(), rows);
		}
	}

	/// <summary>
	/// Turns the data a data source gives into records: a list (or any enumerable) of objects,
	/// of dictionaries or of DataRows, an IListSource such as a DataTable, or an ITypedList.
	/// </summary>
	static class DataRecordReader {
		public static DataRecordSet Read(object data) {
			if(data == null)
				return DataRecordSet.Empty;
			IListSource listSource = data as IListSource;
			if(listSource != null)
				data = listSource.GetList();
			IEnumerable enumerable = data as IEnumerable;
			if(enumerable == null || data is string)
				throw new InvalidOperationException(string.Format("The data of type {0} is not a list of rows.", data.GetType().FullName));
			ITypedList typedList = data as ITypedList;
			PropertyDescriptorCollection typedProperties = typedList != null ? typedList.GetItemProperties(null) : null;
			List<string> fields = new List<string>();
			HashSet<string> known = new HashSet<string>(StringComparer.Ordinal);
			List<IDictionary<string, object>> rows = new List<IDictionary<string, object>>();
			foreach(object item in enumerable) {
				if(item == null)
					continue;
				Dictionary<string, object> row = ReadRow(item, typedProperties);
				foreach(string field in row.Keys)
					if(known.Add(field))
						fields.Add(field);
				rows.Add(row);
			}
			if(typedProperties != null)
				foreach(PropertyDescriptor property in typedProperties)
					if(known.Add(property.Name))
						fields.Add(property.Name);
			return new DataRecordSet(fields, rows);
		}
		static Dictionary<string, object> ReadRow(object item, PropertyDescriptorCollection typedProperties) {
			Dictionary<string, object> row = new Dictionary<string, object>(StringComparer.Ordinal);
			IDictionary<string, object> dictionary = item as IDictionary<string, object>;
			if(dictionary != null) {
				foreach(KeyValuePair<string, object> pair in dictionary)
					row[pair.Key] = pair.Value;
				return row;
			}
			IDictionary plainDictionary = item as IDictionary;
			if(plainDictionary != null) {
				foreach(DictionaryEntry entry in plainDictionary)
					row[Convert.ToString(entry.Key, CultureInfo.InvariantCulture)] = entry.Value;
				return row;
			}
			DataRow dataRow = item as DataRow;
			if(dataRow != null) {
				foreach(DataColumn column in dataRow.Table.Columns)
					row[column.ColumnName] = dataRow[column];
				return row;
			}
			PropertyDescriptorCollection properties = typedProperties ?? TypeDescriptor.GetProperties(item);
			foreach(PropertyDescriptor property in properties)
				row[property.Name] = property.GetValue(item);
			return row;
		}
	}

	/// <summary>
	/// Compares and orders the values of data fields: the null marker first, numbers by value
	/// whatever their type, other values of one type by their own order, the rest by text.
	/// </summary>
	static class ValueComparer {
		public static object Normalize(object value) {
			return value == null || value is DBNull ? DashboardSpecialValues.NullValue : value;
		}
		public static bool AreEqual(object left, object right) {
			left = Normalize(left);
			right = Normalize(right);
			if(Equals(left, right))
				return true;
			if(FormatterBase.IsNumeric(left) && FormatterBase.IsNumeric(right))
				return Convert.ToDouble(left, CultureInfo.InvariantCulture) == Convert.ToDouble(right, CultureInfo.InvariantCulture);
			if(left is string || right is string)
				return !DashboardSpecialValues.IsNullValue(left) && !DashboardSpecialValues.IsNullValue(right) && string.Equals(Convert.ToString(left, CultureInfo.InvariantCulture), Convert.ToString(right, CultureInfo.InvariantCulture), StringComparison.Ordinal);
			return false;
		}
		public static int Compare(object left, object right) {
			left = Normalize(left);
			right = Normalize(right);
			bool leftNull = DashboardSpecialValues.IsNullValue(left), rightNull = DashboardSpecialValues.IsNullValue(right);
			if(leftNull || rightNull)
				return leftNull == rightNull ? 0 : leftNull ? -1 : 1;
			if(FormatterBase.IsNumeric(left) && FormatterBase.IsNumeric(right))
				return Convert.ToDouble(left, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(right, CultureInfo.InvariantCulture));
			IComparable comparable = left as IComparable;
			if(comparable != null && left.GetType() == right.GetType())
				return comparable.CompareTo(right);
			return string.CompareOrdinal(Convert.ToString(left, CultureInfo.InvariantCulture), Convert.ToString(right, CultureInfo.InvariantCulture));
		}
		/// <summary>
		/// The value as a number, or null when it is not one.
		/// </summary>
		public static double? ToNumber(object value) {
			if(FormatterBase.IsNumeric(value))
				return Convert.ToDouble(value, CultureInfo.InvariantCulture);
			return null;
		}
	}

	/// <summary>
	/// Decides which rows of a data source an item's data request takes in.
	/// </summary>
	class RowFilter {
		readonly List<Func<IDictionary<string, object>, bool>> conditions = new List<Func<IDictionary<string, object>, bool>>();
		public bool Passes(IDictionary<string, object> row) {
			foreach(Func<IDictionary<string, object>, bool> condition in conditions)
				if(!condition(row))
					return false;
			return true;
		}
		/// <summary>
		/// Rows whose DataMember equals the parameter's value, or is one of its values when it
		/// holds a list. A filter naming no known parameter keeps every row.
		/// </summary>
		public void AddParameterFilters(IEnumerable<DashboardParameterFilter> filters, IList<DevExpress.Data.IParameter> parameters) {
			foreach(DashboardParameterFilter filter in filters) {
				DashboardParameter parameter = parameters.OfType<DashboardParameter>().FirstOrDefault(p => p.Name == filter.ParameterName);
				if(parameter == null)
					continue;
				object value = parameter.Value;
				string dataMember = filter.DataMember;
				IEnumerable values = value as IEnumerable;
				if(values != null && !(value is string)) {
					List<object> list = values.Cast<object>().ToList();
					conditions.Add(row => list.Any(v => ValueComparer.AreEqual(DataRecordSet.GetField(row, dataMember), v)));
				}
				else
					conditions.Add(row => ValueComparer.AreEqual(DataRecordSet.GetField(row, dataMember), value));
			}
		}
		/// <summary>
		/// The item's own drill-down: the i-th drill-down value fixes the i-th selection
		/// dimension.
		/// </summary>
		public void AddDrillDown(IList<Dimension> dimensions, IList<object> drillDownValues) {
			for(int i = 0; i < drillDownValues.Count && i < dimensions.Count; i++) {
				string dataMember = dimensions[i].DataMember;
				object value = drillDownValues[i];
				conditions.Add(row => ValueComparer.AreEqual(DataRecordSet.GetField(row, dataMember), value));
			}
		}
		/// <summary>
		/// What a master item's state selects: a range filter's range of its argument; otherwise
		/// its drill-down values and master filter values on its selection dimensions. A master
		/// filter value is the row of unique values of one selection (outermost first), or with
		/// drill-down the value at the drilled level; an excluding-all value selects nothing.
		/// </summary>
		public void AddMasterFilter(DataDashboardItem master, DashboardItemState state) {
			RangeFilterDashboardItem rangeFilter = master as RangeFilterDashboardItem;
			if(rangeFilter != null) {
				if(rangeFilter.Argument != null && !state.RangeFilterState.IsEmpty) {
					string dataMember = rangeFilter.Argument.DataMember;
					object minimum = state.RangeFilterState.Selection.Minimum, maximum = state.RangeFilterState.Selection.Maximum;
					conditions.Add(row => {
						object value = DataRecordSet.GetField(row, dataMember);
						if(DashboardSpecialValues.IsNullValue(value))
							return false;
						return (minimum == null || ValueComparer.Compare(value, minimum) >= 0) && (maximum == null || ValueComparer.Compare(value, maximum) <= 0);
					});
				}
				return;
			}
			IList<Dimension> dimensions = master.SelectionDimensionList;
			if(master.IsDrillDownEnabled)
				AddDrillDown(dimensions, state.DrillDownValues);
			List<object[]> values = state.MasterFilterValues.Where(v => v != null).ToList();
			if(values.Count == 0)
				return;
			if(values.Any(v => v.OfType<FilterElementExcludingAllFilter>().Any())) {
				conditions.Add(row => false);
				return;
			}
			if(master.IsDrillDownEnabled) {
				int level = Math.Min(state.DrillDownValues.Count, dimensions.Count - 1);
				if(level < 0)
					return;
				string dataMember = dimensions[level].DataMember;
				List<object> selected = values.Where(v => v.Length > 0).Select(v => v[0]).ToList();
				conditions.Add(row => selected.Any(v => ValueComparer.AreEqual(DataRecordSet.GetField(row, dataMember), v)));
				return;
			}
			conditions.Add(row => values.Any(v => {
				for(int i = 0; i < v.Length && i < dimensions.Count; i++)
					if(!ValueComparer.AreEqual(DataRecordSet.GetField(row, dimensions[i].DataMember), v[i]))
						return false;
				return true;
			}));
		}
	}

	/// <summary>
	/// Computes an item's multidimensional data from its rows.
	/// </summary>
	class MultiDimensionalDataBuilder {
		/// <summary>
		/// A value of a dimension under its parent value; Children are sorted before the axis
		/// points are made.
		/// </summary>
		class Node {
			readonly Dictionary<object, Node> children = new Dictionary<object, Node>();
			public Node(object value) {
				Value = value;
			}
			public object Value { get; private set; }
			public AxisPoint Point { get; set; }
			public Node GetChild(object value) {
				Node child;
				if(!children.TryGetValue(value, out child))
					children[value] = child = new Node(value);
				return child;
			}
			public IEnumerable<Node> SortedChildren { get { return children.Values.OrderBy(n => n.Value, Comparer<object>.Create(ValueComparer.Compare)); } }
		}

		/// <summary>
		/// The rows that fall in one cell: a point (root included) on each axis.
		/// </summary>
		class Cell {
			public Cell(AxisPoint[] points, int measureCount) {
				Points = points;
				Values = Enumerable.Range(0, measureCount).Select(i => new List<object>()).ToArray();
			}
			public AxisPoint[] Points { get; private set; }
			public List<object>[] Values { get; private set; }
		}

		readonly DataDashboardItem item;
		readonly int drillDownLevel;
		readonly bool calculateAllTotals;
		public MultiDimensionalDataBuilder(DataDashboardItem item, int drillDownLevel, bool calculateAllTotals) {
			this.item = item;
			this.drillDownLevel = drillDownLevel;
			this.calculateAllTotals = calculateAllTotals || item.RequiresAllTotals;
		}
		public MultiDimensionalData Build(IList<IDictionary<string, object>> rows) {
			item.EnsureUniqueIds();
			MultiDimensionalData data = new MultiDimensionalData();
			IList<KeyValuePair<string, IList<Dimension>>> axes = item.GetAxes(drillDownLevel);
			List<DataAxis> dataAxes = new List<DataAxis>();
			List<Node> roots = new List<Node>();
			foreach(KeyValuePair<string, IList<Dimension>> axis in axes) {
				dataAxes.Add(data.AddAxis(axis.Key, axis.Value.Select(d => new DimensionDescriptor(d.UniqueId, d.DisplayName)).ToArray()));
				roots.Add(new Node(null));
			}
			List<Measure> measures = new List<Measure>();
			foreach(Measure measure in item.GetMeasures())
				if(!measures.Any(m => m.UniqueId == measure.UniqueId))
					measures.Add(measure);
			List<KpiElement> kpiElements = item.GetKpiElements().ToList();
			// Row paths: for each row, the nodes of its values on each axis, root first.
			List<Node[][]> paths = new List<Node[][]>();
			foreach(IDictionary<string, object> row in rows) {
				Node[][] rowPaths = new Node[axes.Count][];
				for(int a = 0; a < axes.Count; a++) {
					IList<Dimension> dimensions = axes[a].Value;
					Node[] path = new Node[dimensions.Count + 1];
					path[0] = roots[a];
					for(int d = 0; d < dimensions.Count; d++)
						path[d + 1] = path[d].GetChild(ValueComparer.Normalize(DataRecordSet.GetField(row, dimensions[d].DataMember)));
					rowPaths[a] = path;
				}
				paths.Add(rowPaths);
			}
			for(int a = 0; a < axes.Count; a++) {
				roots[a].Point = dataAxes[a].RootPoint;
				CreatePoints(roots[a], axes[a].Value, 0);
			}
			List<MeasureDescriptor> descriptors = measures.Select(m => new MeasureDescriptor(m.UniqueId, m.DisplayName) { Format = m.CreateValueFormatViewModel() }).ToList();
			descriptors.ForEach(data.AddMeasure);
			List<DeltaDescriptor> deltas = kpiElements.Select(e => new DeltaDescriptor(e.UniqueId, e.DisplayName)).ToList();
			deltas.ForEach(data.AddDelta);
			Dictionary<string, Cell> cells = new Dictionary<string, Cell>();
			for(int r = 0; r < rows.Count; r++) {
				object[] measureValues = measures.Select(m => DataRecordSet.GetField(rows[r], m.DataMember)).ToArray();
				foreach(AxisPoint[] points in GetCellPoints(paths[r]))
					AddToCell(cells, points, measureValues);
			}
			List<FormatterBase> formatters = measures.Select(m => FormatterBase.CreateFormatter(m.CreateValueFormatViewModel())).ToList();
			foreach(Cell cell in cells.Values) {
				object[] summaries = new object[measures.Count];
				for(int m = 0; m < measures.Count; m++) {
					summaries[m] = Summarize(cell.Values[m], measures[m].SummaryType);
					data.SetValue(descriptors[m], new MeasureValue(summaries[m], formatters[m].Format(summaries[m])), cell.Points);
				}
				for(int e = 0; e < kpiElements.Count; e++)
					data.SetDeltaValue(deltas[e], CreateDeltaValue(kpiElements[e], measures, summaries, formatters), cell.Points);
			}
			return data;
		}
		static void CreatePoints(Node node, IList<Dimension> dimensions, int level) {
			if(level >= dimensions.Count)
				return;
			FormatterBase formatter = FormatterBase.CreateFormatter(dimensions[level].CreateValueFormatViewModel());
			foreach(Node child in node.SortedChildren) {
				child.Point = node.Point.AddChild(child.Value, child.Value, formatter.Format(child.Value));
				CreatePoints(child, dimensions, level + 1);
			}
		}
		/// <summary>
		/// The cells a row counts in: one point per axis, taken at the root and at the row's
		/// deepest value, and at every level between when all totals are calculated.
		/// </summary>
		IEnumerable<AxisPoint[]> GetCellPoints(Node[][] rowPaths) {
			List<AxisPoint[]> levels = new List<AxisPoint[]>();
			foreach(Node[] path in rowPaths) {
				IEnumerable<Node> taken = calculateAllTotals ? path : path.Where((n, i) => i == 0 || i == path.Length - 1);
				levels.Add(taken.Select(n => n.Point).ToArray());
			}
			IEnumerable<AxisPoint[]> result = new[] { new AxisPoint[0] };
			foreach(AxisPoint[] axisLevels in levels) {
				AxisPoint[] current = axisLevels;
				result = result.SelectMany(prefix => current.Select(p => prefix.Concat(new[] { p }).ToArray())).ToList();
			}
			return result;
		}
		static void AddToCell(Dictionary<string, Cell> cells, AxisPoint[] points, object[] measureValues) {
			string key = string.Join("|", points.Select(p => p.Index.ToString(CultureInfo.InvariantCulture)));
			Cell cell;
			if(!cells.TryGetValue(key, out cell))
				cells[key] = cell = new Cell(points, measureValues.Length);
			for(int m = 0; m < measureValues.Length; m++)
				if(!DashboardSpecialValues.IsNullValue(measureValues[m]))
					cell.Values[m].Add(measureValues[m]);
		}
		/// <summary>
		/// Count counts the values that are not null; Sum and Average take the numeric values
		/// (decimal when every value is decimal, double otherwise); Min and Max keep the value's
		/// own type. Without values only Count has a result (0).
		/// </summary>
		internal static object Summarize(IList<object> values, SummaryType summaryType) {
			if(summaryType == SummaryType.Count)
				return values.Count;
			if(values.Count == 0)
				return null;
			switch(summaryType) {
				case SummaryType.Min:
					return values.OrderBy(v => v, Comparer<object>.Create(ValueComparer.Compare)).First();
				case SummaryType.Max:
					return values.OrderBy(v => v, Comparer<object>.Create(ValueComparer.Compare)).Last();
				default:
					List<object> numbers = values.Where(FormatterBase.IsNumeric).ToList();
					if(numbers.Count == 0)
						return null;
					if(numbers.All(v => v is decimal)) {
						decimal sum = numbers.Cast<decimal>().Sum();
						return summaryType == SummaryType.Average ? sum / numbers.Count : sum;
					}
					double total = numbers.Sum(v => Convert.ToDouble(v, CultureInfo.InvariantCulture));
					return summaryType == SummaryType.Average ? total / numbers.Count : total;
			}
		}
		/// <summary>
		/// The delta of a card or gauge: its actual value against its target. The variations
		/// are actual - target, (actual - target) / |target| and actual / target; a higher actual
		/// value is good. Without a target only the actual value is set.
		/// </summary>
		static DeltaValue CreateDeltaValue(KpiElement element, List<Measure> measures, object[] summaries, List<FormatterBase> formatters) {
			int actualIndex = element.ActualValue != null ? measures.FindIndex(m => m.UniqueId == element.ActualValue.UniqueId) : -1;
			int targetIndex = element.TargetValue != null ? measures.FindIndex(m => m.UniqueId == element.TargetValue.UniqueId) : -1;
			object actual = actualIndex >= 0 ? summaries[actualIndex] : null;
			DeltaValue delta = new DeltaValue {
				ActualValue = new MeasureValue(actual, actualIndex >= 0 ? formatters[actualIndex].Format(actual) : string.Empty),
				IndicatorType = IndicatorType.None,
				IsGood = true
			};
			if(targetIndex < 0)
				return delta;
			object target = summaries[targetIndex];
			delta.TargetValue = new MeasureValue(target, formatters[targetIndex].Format(target));
			double? actualNumber = ValueComparer.ToNumber(actual), targetNumber = ValueComparer.ToNumber(target);
			if(actualNumber == null || targetNumber == null)
				return delta;
			double difference = actualNumber.Value - targetNumber.Value;
			FormatterBase percentFormatter = NumericFormatter.CreateInstance(CultureInfo.CurrentCulture, new NumericFormatViewModel(NumericFormatType.Percent, 2, DataItemNumericUnit.Ones, true, false, 0, null));
			string absoluteText = formatters[actualIndex].Format(difference);
			delta.AbsoluteVariation = new MeasureValue(difference, difference > 0 ? CultureInfo.CurrentCulture.NumberFormat.PositiveSign + absoluteText : absoluteText);
			if(targetNumber.Value != 0) {
				double percentVariation = difference / Math.Abs(targetNumber.Value);
				double percentOfTarget = actualNumber.Value / targetNumber.Value;
				delta.PercentVariation = new MeasureValue(percentVariation, percentFormatter.Format(percentVariation));
				delta.PercentOfTarget = new MeasureValue(percentOfTarget, percentFormatter.Format(percentOfTarget));
			}
			else {
				delta.PercentVariation = new MeasureValue(null, string.Empty);
				delta.PercentOfTarget = new MeasureValue(null, string.Empty);
			}
			delta.IndicatorType = difference > 0 ? IndicatorType.UpArrow : difference < 0 ? IndicatorType.DownArrow : IndicatorType.None;
			delta.IsGood = difference >= 0;
			return delta;
		}
	}
}

namespace DevExpress.DashboardCommon.Native {
	using System.Drawing;
	using System.Runtime.CompilerServices;

	/// <summary>
	/// The custom palette the viewer gave for an item's data (CustomPalette), kept beside the
	/// data for the viewer's colorings; data without one has none.
	/// </summary>
	static class ItemPalettes {
		static readonly ConditionalWeakTable<MultiDimensionalData, IList<Color>> palettes = new ConditionalWeakTable<MultiDimensionalData, IList<Color>>();
		public static void Set(MultiDimensionalData data, IList<Color> palette) {
			palettes.Remove(data);
			palettes.Add(data, new List<Color>(palette).AsReadOnly());
		}
		/// <summary>
		/// Null when the data has no custom palette.
		/// </summary>
		public static IList<Color> Get(MultiDimensionalData data) {
			IList<Color> palette;
			return data != null && palettes.TryGetValue(data, out palette) ? palette : null;
		}
	}
}
