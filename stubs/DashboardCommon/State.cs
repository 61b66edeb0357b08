// Stand-in for the vendor core's dashboard and item states (DashboardCommon): what an item has
// selected or drilled into, and the dashboard state that export and printing take. Only the
// members src/ calls.
using System;
using System.Collections.Generic;

namespace DevExpress.DashboardCommon {
	/// <summary>
	/// The interactive state of one item: master filter rows (one value per selection dimension),
	/// drill-down values (one per drilled level), the range filter selection and the selected
	/// element (layer, pane or pie).
	/// </summary>
	public class DashboardItemState {
		readonly List<object[]> masterFilterValues = new List<object[]>();
		readonly List<object> drillDownValues = new List<object>();
		readonly RangeFilterState rangeFilterState = new RangeFilterState();
		public DashboardItemState(string itemName) {
			ItemName = itemName;
		}
		public string ItemName { get; private set; }
		public List<object[]> MasterFilterValues { get { return masterFilterValues; } }
		public List<object> DrillDownValues { get { return drillDownValues; } }
		public RangeFilterState RangeFilterState { get { return rangeFilterState; } }
		public int SelectedLayerIndex { get; set; }
	}

	public class RangeFilterState {
		readonly RangeFilterSelection selection = new RangeFilterSelection();
		public RangeFilterSelection Selection { get { return selection; } }
		/// <summary>
		/// True while neither bound is set.
		/// </summary>
		public bool IsEmpty { get { return selection.Minimum == null && selection.Maximum == null; } }
	}

	public class RangeFilterSelection {
		public object Minimum { get; set; }
		public object Maximum { get; set; }
	}

	public class DashboardState {
		readonly List<DashboardItemState> items = new List<DashboardItemState>();
		readonly List<DashboardParameterState> parameters = new List<DashboardParameterState>();
		public List<DashboardItemState> Items { get { return items; } }
		public List<DashboardParameterState> Parameters { get { return parameters; } }
	}

	public class DashboardParameterState {
		public DashboardParameterState(string name, object value, Type type) {
			Name = name;
			Value = value;
			Type = type;
		}
		public string Name { get; private set; }
		public object Value { get; private set; }
		public Type Type { get; private set; }
	}
}
