// Stand-in for the vendor core's viewer view models of dashboard items (DashboardCommon.ViewModel):
// the item view model base, the simple items, the filter elements and the dashboard title. Plain
// property bags with only the members src/ reads.

namespace DevExpress.DashboardCommon.ViewModel {
	/// <summary>
	/// What the viewer needs to show one dashboard item.
	/// </summary>
	public class DashboardItemViewModel {
		public string Caption { get; set; }
		public bool ShowCaption { get; set; }
		/// <summary>
		/// How an item with several elements (cards, gauges, pies) lays them out and which one is
		/// shown; null for items without elements.
		/// </summary>
		public ContentDescriptionViewModel ContentDescription { get; set; }
	}

	public class ContentDescriptionViewModel {
		public ContentArrangementMode ArrangementMode { get; set; }
		public int LineCount { get; set; }
		public bool ElementSelectionEnabled { get; set; }
		public int SelectedElementIndex { get; set; }
	}

	public class DashboardImageViewModel {
		public string SourceBase64String { get; set; }
		public string Url { get; set; }
	}

	public class ImageDashboardItemViewModel : DashboardItemViewModel {
		public ImageHorizontalAlignment HorizontalAlignment { get; set; }
		public ImageVerticalAlignment VerticalAlignment { get; set; }
		public ImageSizeMode SizeMode { get; set; }
		public DashboardImageViewModel ImageViewModel { get; set; }
	}

	public class BoundImageDashboardItemViewModel : DashboardItemViewModel {
		public ImageHorizontalAlignment HorizontalAlignment { get; set; }
		public ImageVerticalAlignment VerticalAlignment { get; set; }
		public ImageSizeMode SizeMode { get; set; }
		/// <summary>
		/// ID of the dimension whose value is the image; null or empty when the item shows its
		/// default image.
		/// </summary>
		public string ImageDimensionId { get; set; }
		public string DefaultImageBase64String { get; set; }
		public ImageDataBindingMode DataBindingMode { get; set; }
		public string UriPattern { get; set; }
	}

	public class TextBoxDashboardItemViewModel : DashboardItemViewModel {
		public string Base64Rtf { get; set; }
	}

	public class FilterElementDashboardItemViewModel : DashboardItemViewModel {
		public bool ShowAllValue { get; set; }
		public bool EnableSearch { get; set; }
	}

	public class ComboBoxDashboardItemViewModel : FilterElementDashboardItemViewModel {
		public ComboBoxDashboardItemType ComboBoxType { get; set; }
	}

	public class ListBoxDashboardItemViewModel : FilterElementDashboardItemViewModel {
		public ListBoxDashboardItemType ListBoxType { get; set; }
	}

	public class TreeViewDashboardItemViewModel : FilterElementDashboardItemViewModel {
		public TreeViewDashboardItemType TreeViewType { get; set; }
		public bool AutoExpandNodes { get; set; }
	}

	public class DashboardTitleViewModel {
		public string Text { get; set; }
		public DashboardTitleLayoutViewModel LayoutModel { get; set; }
	}

	public class DashboardTitleLayoutViewModel {
		public DashboardTitleAlignment Alignment { get; set; }
		public DashboardImageViewModel ImageViewModel { get; set; }
	}
}
