// Stand-in for the vendor core's pivot thin-client data builder (DashboardCommon.ServerModeCore)
// and its axis items (DashboardCommon.ServerModeUtils.AxisData): only the members src/ calls,
// plus the values an axis item carries.
using System.Collections.Generic;
using System.Linq;
using DevExpress.DashboardCommon.ServerModeUtils.AxisData;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.PivotGrid.PivotTable;

namespace DevExpress.DashboardCommon.ServerModeUtils.AxisData {
	/// <summary>
	/// One value of a pivot axis in the thin-client data; Parent is null for the items right
	/// under the point the data starts at.
	/// </summary>
	public class AxisItem {
		readonly List<AxisItem> children = new List<AxisItem>();
		internal AxisItem(AxisPoint point, AxisItem parent) {
			Point = point;
			Parent = parent;
			if(parent != null)
				parent.children.Add(this);
		}
		internal AxisPoint Point { get; private set; }
		public object UniqueValue { get { return Point.UniqueValue; } }
		public string DisplayText { get { return Point.DisplayText; } }
		public AxisItem Parent { get; private set; }
		public IList<AxisItem> Children { get { return children.AsReadOnly(); } }
	}

	/// <summary>
	/// A key made of two references, compared by reference; either may be null.
	/// </summary>
	public class PairRefKey<T> where T : class {
		public PairRefKey(T first, T second) {
			First = first;
			Second = second;
		}
		public T First { get; private set; }
		public T Second { get; private set; }
		public override bool Equals(object obj) {
			PairRefKey<T> other = obj as PairRefKey<T>;
			return other != null && ReferenceEquals(First, other.First) && ReferenceEquals(Second, other.Second);
		}
		public override int GetHashCode() {
			int first = First == null ? 0 : First.GetHashCode();
			int second = Second == null ? 0 : Second.GetHashCode();
			return unchecked(first * 397 ^ second);
		}
	}
}

namespace DevExpress.DashboardCommon.ServerModeCore {
	/// <summary>
	/// Builds a pivot's thin-client data from the multidimensional data: the whole table, or
	/// only the cells under one expanded column or row value.
	/// </summary>
	public class PivotGridThinClientDataBuilder {
		readonly MultiDimensionalData data;
		readonly AxisPoint columnItem;
		readonly AxisPoint rowItem;
		readonly string[] measures;
		public PivotGridThinClientDataBuilder(MultiDimensionalData data, string[] measures, ConditionalFormattingModel conditionalModel, bool valuesInRows)
			: this(data, null, null, measures, conditionalModel, valuesInRows) {
		}
		/// <summary>
		/// Null column and row items stand for the axis roots.
		/// </summary>
		public PivotGridThinClientDataBuilder(MultiDimensionalData data, AxisPoint columnItem, AxisPoint rowItem, string[] measures, ConditionalFormattingModel conditionalModel, bool valuesInRows) {
			this.data = data;
			this.columnItem = columnItem;
			this.rowItem = rowItem;
			this.measures = measures;
		}
		List<AxisItem> columnItems;
		List<AxisItem> rowItems;
		Dictionary<PairRefKey<AxisItem>, PivotGridThinClientDataCollection> cells;
		public PivotTableData GetClientData() {
			Build();
			return new PivotTableData(cells);
		}
		/// <summary>
		/// Cells keyed by their (column item, row item) pair; a null item stands for the point the
		/// axis starts at (its total). A cell holds the values of the measures by their index in
		/// the measure list; a pair without values has no cell.
		/// </summary>
		public Dictionary<PairRefKey<AxisItem>, PivotGridThinClientDataCollection> GetData() {
			Build();
			return cells;
		}
		/// <summary>
		/// Every item under the axis' start point, each parent before its children.
		/// </summary>
		public List<AxisItem> GetExpandHierarchy(bool isColumn) {
			Build();
			return new List<AxisItem>(isColumn ? columnItems : rowItems);
		}
		/// <summary>
		/// The items of the axis that crosses the given one (rows for columns), each with its
		/// unique values from the outermost dimension down.
		/// </summary>
		public Dictionary<AxisItem, object[]> GetValues(bool isColumn) {
			Build();
			return (isColumn ? rowItems : columnItems).ToDictionary(i => i, i => i.Point.RootPath.Select(p => p.UniqueValue).ToArray());
		}
		void Build() {
			if(cells != null)
				return;
			AxisPoint columnStart = columnItem ?? data.GetAxisRoot("Column");
			AxisPoint rowStart = rowItem ?? data.GetAxisRoot("Row");
			columnItems = CreateItems(columnStart);
			rowItems = CreateItems(rowStart);
			MeasureDescriptor[] descriptors = measures.Select(id => data.GetMeasureDescriptorByID(id) ?? data.GetFormatConditionMeasureDescriptorByID(id) ?? data.GetZeroPositionMeasureDescriptorByID(id)).ToArray();
			cells = new Dictionary<PairRefKey<AxisItem>, PivotGridThinClientDataCollection>();
			foreach(AxisItem column in new AxisItem[] { null }.Concat(columnItems))
				foreach(AxisItem row in new AxisItem[] { null }.Concat(rowItems)) {
					MultiDimensionalData slice = data.GetSlice(column != null ? column.Point : columnStart).GetSlice(row != null ? row.Point : rowStart);
					PivotGridThinClientDataCollection cell = new PivotGridThinClientDataCollection();
					for(int i = 0; i < descriptors.Length; i++) {
						MeasureValue value = descriptors[i] != null ? slice.GetValue(descriptors[i]) : null;
						if(value != null && value.Value != null)
							cell.Data[i] = new PivotTableValue(value.Value, value.DisplayText);
					}
					if(cell.Data.Count > 0)
						cells.Add(new PairRefKey<AxisItem>(column, row), cell);
				}
		}
		static List<AxisItem> CreateItems(AxisPoint start) {
			List<AxisItem> items = new List<AxisItem>();
			if(start != null)
				AddItems(start, null, items);
			return items;
		}
		static void AddItems(AxisPoint point, AxisItem parent, List<AxisItem> items) {
			foreach(AxisPoint child in point.ChildItems) {
				AxisItem item = new AxisItem(child, parent);
				items.Add(item);
				AddItems(child, item, items);
			}
		}
	}

	/// <summary>
	/// The cells of one (column, row) pair, keyed by measure index.
	/// </summary>
	public class PivotGridThinClientDataCollection {
		readonly Dictionary<int, PivotTableValue> data = new Dictionary<int, PivotTableValue>();
		public Dictionary<int, PivotTableValue> Data { get { return data; } }
	}
}
