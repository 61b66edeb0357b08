namespace DevExpress.DashboardXpf {
	// One docking item class per kind of dashboard item, created by that item's view model, so
	// that styles and templates can target one kind of item by its type.
	/// <summary>Layout item of BoundImageItemViewModelXpf.</summary>
	public class BoundImageDashboardLayoutItem : DashboardLayoutItem {
	}
	/// <summary>Layout item of CardItemViewModelXpf.</summary>
	public class CardDashboardLayoutItem : DashboardLayoutItem {
	}
	/// <summary>Layout item of ChartItemViewModelXpf and ScatterChartItemViewModelXpf.</summary>
	public class ChartDashboardLayoutItem : DashboardLayoutItem {
	}
	/// <summary>Layout item of ComboBoxDashboardItemViewModelXpf.</summary>
	public class ComboBoxDashboardLayoutItem : DashboardLayoutItem {
	}
	/// <summary>Layout item of GaugeItemViewModelXpf.</summary>
	public class GaugeDashboardLayoutItem : DashboardLayoutItem {
	}
	/// <summary>Layout item of GridItemViewModelXpf.</summary>
	public class GridDashboardLayoutItem : DashboardLayoutItem {
	}
	/// <summary>Layout item of ImageItemViewModelXpf.</summary>
	public class ImageDashboardLayoutItem : DashboardLayoutItem {
	}
	/// <summary>Layout item of ListBoxDashboardItemViewModelXpf.</summary>
	public class ListBoxDashboardLayoutItem : DashboardLayoutItem {
	}
	/// <summary>Layout item of MapItemViewModelXpf.</summary>
	public class MapDashboardLayoutItem : DashboardLayoutItem {
	}
	/// <summary>Layout item of PieItemViewModelXpf.</summary>
	public class PieDashboardLayoutItem : DashboardLayoutItem {
	}
	/// <summary>Layout item of PivotItemViewModelXpf.</summary>
	public class PivotDashboardLayoutItem : DashboardLayoutItem {
	}
	/// <summary>Layout item of RangeItemViewModelXpf.</summary>
	public class RangeDashboardLayoutItem : DashboardLayoutItem {
	}
	/// <summary>Layout item of TextBoxItemViewModelXpf.</summary>
	public class TextBoxDashboardLayoutItem : DashboardLayoutItem {
	}
	/// <summary>Layout item of TreemapItemViewModelXpf.</summary>
	public class TreeMapDashboardLayoutItem : DashboardLayoutItem {
	}
	/// <summary>Layout item of TreeViewDashboardItemViewModelXpf.</summary>
	public class TreeViewDashboardLayoutItem : DashboardLayoutItem {
	}
}
