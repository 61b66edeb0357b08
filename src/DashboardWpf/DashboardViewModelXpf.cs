/*
 * Builds the per-item view models for a WPF dashboard. CreateViewModel looks up the item's model
 * by name through XpfDataService and chooses a concrete view model class from the model's ItemType
 * string. It records that view model in viewModels, initializes it and returns it. Every created
 * view model receives this dashboard view model and the item name. The constructor only hands its
 * XPFService to the base class.
 */
using System.Linq.Expressions;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using DevExpress.DashboardCommon.Native.DashboardRestfulService;
using DevExpress.DashboardCommon;
using DevExpress.DashboardWpf;
using DevExpress.DashboardXpf;

namespace DevExpress.DashboardWpf {
	public class DashboardViewModelXpf : BaseDashboardViewModelXpf {
		/// <summary>
		/// ItemType is matched as an exact, case-sensitive string, so "Chart" or an unlisted type
		/// falls to the default branch. Chart, scatter chart and pie view models also receive the
		/// model's DashboardItem. The four map types share MapItemViewModelXpf.
		/// </summary>
		protected override IDashboardItemViewModelXpf CreateViewModel(string itemName) {
			var itemModel = XpfDataService.GetItemModel(itemName);
			BaseDashboardItemViewModelXpf viewModel;
			switch(itemModel.ItemType) {
				case "TEXT":
					// ViewModelSource.Create builds the DevExpress POCO view model from the
					// constructor expression. Each listed type is created this way rather than
					// with plain new.
					viewModel = ViewModelSource.Create<TextBoxItemViewModelXpf>(() => new TextBoxItemViewModelXpf(this, itemName));
					break;
				case "IMAGE":
					viewModel = ViewModelSource.Create<ImageItemViewModelXpf>(() => new ImageItemViewModelXpf(this, itemName));
					break;
				case "BOUNDIMAGE":
					viewModel = ViewModelSource.Create<BoundImageItemViewModelXpf>(() => new BoundImageItemViewModelXpf(this, itemName));
					break;
				case "GRID":
					viewModel = ViewModelSource.Create<GridItemViewModelXpf>(() => new GridItemViewModelXpf(this, itemName));
					break;
				case "CHART":
					viewModel = ViewModelSource.Create<ChartItemViewModelXpf>(() => new ChartItemViewModelXpf(this, itemName, itemModel.DashboardItem));
					break;
				case "SCATTERCHART":
					viewModel = ViewModelSource.Create<ScatterChartItemViewModelXpf>(() => new ScatterChartItemViewModelXpf(this, itemName, itemModel.DashboardItem));
					break;
				case "COMBOBOX":
					viewModel = ViewModelSource.Create<ComboBoxDashboardItemViewModelXpf>(() => new ComboBoxDashboardItemViewModelXpf(this, itemName));
					break;
				case "LISTBOX":
					viewModel = ViewModelSource.Create<ListBoxDashboardItemViewModelXpf>(() => new ListBoxDashboardItemViewModelXpf(this, itemName));
					break;
				case "TREEVIEW":
					viewModel = ViewModelSource.Create<TreeViewDashboardItemViewModelXpf>(() => new TreeViewDashboardItemViewModelXpf(this, itemName));
					break;
				case "RANGEFILTER":
					viewModel = ViewModelSource.Create<RangeItemViewModelXpf>(() => new RangeItemViewModelXpf(this, itemName));
					break;
				case "TREEMAP":
					viewModel = ViewModelSource.Create<TreemapItemViewModelXpf>(() => new TreemapItemViewModelXpf(this, itemName));
					break;
				case "CARD":
					viewModel = ViewModelSource.Create<CardItemViewModelXpf>(() => new CardItemViewModelXpf(this, itemName));
					break;
				case "GAUGE":
					viewModel = ViewModelSource.Create<GaugeItemViewModelXpf>(() => new GaugeItemViewModelXpf(this, itemName));
					break;
				case "PIVOT":
					viewModel = ViewModelSource.Create<PivotItemViewModelXpf>(() => new PivotItemViewModelXpf(this, itemName));
					break;
				case "CHOROPLETHMAP":
				case "GEOPOINTMAP":
				case "BUBBLEMAP":
				case "PIEMAP":
					viewModel = ViewModelSource.Create<MapItemViewModelXpf>(() => new MapItemViewModelXpf(this, itemName));
					break;
				case "PIE":
					viewModel = ViewModelSource.Create<PieItemViewModelXpf>(() => new PieItemViewModelXpf(this, itemName, itemModel.DashboardItem));
					break;
				default:
					// Unrecognized types, GROUP included, get a CustomItemViewModelXpf created
					// directly with new, bypassing ViewModelSource.
					viewModel = new CustomItemViewModelXpf(this, itemName);
					break;
			}
			// Group items are never registered for interactivity; every other view model is
			// registered here.
			if(itemModel.ItemType != "GROUP") {
				viewModels[itemName] = viewModel;
			}
			// Initialize runs after registration, so the item is already in viewModels while it
			// reads its model.
			viewModel.Initialize(itemModel);
			return viewModel;
		}
		public DashboardViewModelXpf(XPFService dataService)
			: base(dataService) { }
	}
}
