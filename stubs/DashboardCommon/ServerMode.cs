// Stand-in for the vendor core's pivot thin-client data builder (DashboardCommon.ServerModeCore)
// and its axis items (DashboardCommon.ServerModeUtils.AxisData). Only the members src/ calls.
using System;
using System.Collections.Generic;
using DevExpress.DashboardCommon.ServerModeUtils.AxisData;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.PivotGrid.PivotTable;

namespace DevExpress.DashboardCommon.ServerModeUtils.AxisData {
	/// <summary>
	/// One value of a pivot axis in the thin-client data.
	/// </summary>
	public class AxisItem {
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
		readonly ConditionalFormattingModel conditionalModel;
		readonly bool valuesInRows;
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
			this.conditionalModel = conditionalModel;
			this.valuesInRows = valuesInRows;
		}
		public PivotTableData GetClientData() {
			throw new NotImplementedException();
		}
		/// <summary>
		/// Cells keyed by their (column item, row item) pair.
		/// </summary>
		public Dictionary<PairRefKey<AxisItem>, PivotGridThinClientDataCollection> GetData() {
			throw new NotImplementedException();
		}
		public List<AxisItem> GetExpandHierarchy(bool isColumn) {
			throw new NotImplementedException();
		}
		public Dictionary<AxisItem, object[]> GetValues(bool isColumn) {
			throw new NotImplementedException();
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
