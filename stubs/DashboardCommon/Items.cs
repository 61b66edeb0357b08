// Stand-in for the vendor core's dashboard item model (DashboardCommon): items, dimensions and
// interactivity options. Only the members src/ calls.
using System;
using System.Collections.Generic;
using DevExpress.DashboardCommon.Server;
using DevExpress.DashboardCommon.ViewModel;

namespace DevExpress.DashboardCommon {
	public abstract class DashboardItem {
		/// <summary>
		/// Unique name of the item in its dashboard; item states and layout nodes refer to it.
		/// </summary>
		public string ComponentName { get; set; }
		public DashboardItemGroup Group { get; set; }
		public DashboardItemViewModel CreateViewModel() {
			throw new NotImplementedException();
		}
	}

	public abstract class DataDashboardItem : DashboardItem {
		readonly List<Dimension> selectionDimensionList = new List<Dimension>();
		/// <summary>
		/// The item's interactivity options; never null.
		/// </summary>
		public abstract FilterableDashboardItemInteractivityOptions InteractivityOptionsBase { get; }
		public DashboardItemMasterFilterMode MasterFilterMode {
			get {
				DashboardItemInteractivityOptions options = InteractivityOptionsBase as DashboardItemInteractivityOptions;
				return options != null ? options.MasterFilterMode : DashboardItemMasterFilterMode.None;
			}
		}
		public bool IsDrillDownEnabled {
			get {
				DashboardItemInteractivityOptions options = InteractivityOptionsBase as DashboardItemInteractivityOptions;
				return options != null && options.IsDrillDownEnabled;
			}
		}
		/// <summary>
		/// The dimensions a selection or a drill-down walks through, outermost first.
		/// </summary>
		public IList<Dimension> SelectionDimensionList { get { return selectionDimensionList; } }
		/// <summary>
		/// Set for items that show one of several elements (panes, layers, pies); null otherwise.
		/// </summary>
		public IElementContainer ElementContainer { get; set; }
		public event EventHandler<RequestDrillDownParametersEventArgs> RequestDrillDownParameters;
		public event EventHandler<RequestDrillDownControllerEventArgs> RequestDrillDownController;
	}

	public class Dimension {
		public string UniqueId { get; set; }
		public string DisplayName { get; set; }
		public ValueFormatViewModel CreateValueFormatViewModel() {
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// Interactivity options every data item has.
	/// </summary>
	public class FilterableDashboardItemInteractivityOptions {
		public bool IgnoreMasterFilters { get; set; }
	}

	/// <summary>
	/// Options of items that can act as a master filter or drill down.
	/// </summary>
	public class DashboardItemInteractivityOptions : FilterableDashboardItemInteractivityOptions {
		public DashboardItemMasterFilterMode MasterFilterMode { get; set; }
		public bool IsDrillDownEnabled { get; set; }
	}

	public class ChartInteractivityOptions : DashboardItemInteractivityOptions {
		public TargetDimensions TargetDimensions { get; set; }
	}

	public interface IElementContainer {
		IList<string> ElementNames { get; }
		int SelectedElementIndex { get; }
		bool ElementSelectionEnabled { get; }
	}

	/// <summary>
	/// Asks for the drill-down state the item's data request is built with.
	/// </summary>
	public class RequestDrillDownParametersEventArgs : EventArgs {
		public IDrillDownController Parameters { get; set; }
	}

	/// <summary>
	/// Asks for the controller that tracks the item's drill-down.
	/// </summary>
	public class RequestDrillDownControllerEventArgs : EventArgs {
		public IDrillDownController Controller { get; set; }
	}

	public class ChartDashboardItem : DataDashboardItem {
		readonly ChartInteractivityOptions interactivityOptions = new ChartInteractivityOptions();
		public ChartInteractivityOptions InteractivityOptions { get { return interactivityOptions; } }
		public override FilterableDashboardItemInteractivityOptions InteractivityOptionsBase { get { return interactivityOptions; } }
	}

	public class PieDashboardItem : DataDashboardItem {
		readonly ChartInteractivityOptions interactivityOptions = new ChartInteractivityOptions();
		public ChartInteractivityOptions InteractivityOptions { get { return interactivityOptions; } }
		public override FilterableDashboardItemInteractivityOptions InteractivityOptionsBase { get { return interactivityOptions; } }
	}

	public abstract class FilterElementDashboardItem : DataDashboardItem {
		readonly FilterableDashboardItemInteractivityOptions interactivityOptions = new FilterableDashboardItemInteractivityOptions();
		public override FilterableDashboardItemInteractivityOptions InteractivityOptionsBase { get { return interactivityOptions; } }
		public bool IsSingleSelection { get; set; }
		public bool ActualShowAllValue { get; set; }
	}

	public class RangeFilterDashboardItem : DataDashboardItem {
		readonly FilterableDashboardItemInteractivityOptions interactivityOptions = new FilterableDashboardItemInteractivityOptions();
		public override FilterableDashboardItemInteractivityOptions InteractivityOptionsBase { get { return interactivityOptions; } }
		public Dimension Argument { get; set; }
	}
}
