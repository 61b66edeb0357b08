// Stand-in for the vendor pivot core (PivotGrid.CollapseState, PivotGrid.PivotTable,
// PivotGrid.Internal.ThinClientDataSource): only the members src/ calls, plus the values the
// pivot table data carries.
using System;
using System.Collections.Generic;
using DevExpress.PivotGrid.PivotTable;
using DevExpress.XtraPivotGrid.Data;

namespace DevExpress.PivotGrid.CollapseState {
	/// <summary>
	/// Collapsed values of both pivot axes.
	/// </summary>
	public class PivotGridCollapsedState {
		public AreaCollapsedState ColumnCollapsedState { get; }
		public AreaCollapsedState RowCollapsedState { get; }
	}
	public class AreaCollapsedState {
		readonly CollapsedStateLevelList rows = new CollapsedStateLevelList();
		public CollapsedStateLevelList Rows { get { return rows; } }
	}
	/// <summary>
	/// Collapsed rows grouped by level.
	/// </summary>
	public class CollapsedStateLevelList : List<List<CollapsedStateRow>> {
	}
	public class CollapsedStateRow {
		public object[] Values { get; }
	}
	public class PivotAreaExpandCollapseState {
		public List<object[]> Values { get; set; }
	}
}

namespace DevExpress.PivotGrid.PivotTable {
	using DevExpress.DashboardCommon.ServerModeCore;
	using DevExpress.DashboardCommon.ServerModeUtils.AxisData;

	/// <summary>
	/// Cells and axis values of a pivot table as sent to a thin client.
	/// </summary>
	public class PivotTableData {
		readonly Dictionary<PairRefKey<AxisItem>, PivotGridThinClientDataCollection> cells;
		internal PivotTableData(Dictionary<PairRefKey<AxisItem>, PivotGridThinClientDataCollection> cells) {
			this.cells = cells;
		}
		/// <summary>
		/// The value of the data field at dataIndex in the cell of the two items (null for the
		/// grand total); null for an empty cell.
		/// </summary>
		public PivotTableValue GetValue(AxisItem columnItem, AxisItem rowItem, int dataIndex) {
			PivotGridThinClientDataCollection cell;
			PivotTableValue value;
			return cells.TryGetValue(new PairRefKey<AxisItem>(columnItem, rowItem), out cell) && cell.Data.TryGetValue(dataIndex, out value) ? value : null;
		}
	}
	public class PivotTableValue {
		internal PivotTableValue(object value, string displayText) {
			Value = value;
			DisplayText = displayText;
		}
		public object Value { get; private set; }
		public string DisplayText { get; private set; }
	}
}

namespace DevExpress.PivotGrid.Internal.ThinClientDataSource {
	public class PivotGridThinClientDataSource : IPivotGridDataSource {
		public PivotGridThinClientDataSource(PivotTableData data) {
		}
		public bool AutoExpandColumnGroups { get; set; }
		public bool AutoExpandRowGroups { get; set; }
		public event EventHandler<ChangeValueExpandStateRequestedEventArgs> ChangeValueExpandStateRequested;
		/// <summary>
		/// Merging the delivered rows into the table is the pivot engine's work, which this
		/// stand-in does not have.
		/// </summary>
		public void ProcessExpandValue(ChangeValueExpandStateRequestedEventArgs e) {
			throw new NotImplementedException();
		}
		IPivotGridTable IPivotGridDataSource.Table {
			get { throw new NotImplementedException(); }
		}
	}
	/// <summary>
	/// Raised when a value is expanded or collapsed; the handler adds the data the new state needs.
	/// Merging that data is the pivot engine's work (ProcessExpandValue), so the stand-in keeps
	/// none of it.
	/// </summary>
	public class ChangeValueExpandStateRequestedEventArgs : EventArgs {
		public bool IsColumn { get; }
		public object[] Values { get; }
		public bool Expand { get; }
		public bool IsDataRequired { get; }
		public void AddExpandHierarchyItem(object item) {
		}
		public void AddDataItem(object item, object[] crossItemValues, int index, PivotTableValue value) {
		}
	}
}
