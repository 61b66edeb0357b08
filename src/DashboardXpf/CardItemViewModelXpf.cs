/*
 * Turns a card item's multidimensional data into the list of per-card view models that the card
 * display binds to. GetDataSource builds a CardViewerDataController over the data and gets axis
 * points and card layout data paired by index. It then creates one CardLayoutDataXpf per pair
 * through ViewModelSource, with this item as owner. Null data info yields an empty list.
 */
using System.Collections;
using System.Collections.Generic;

using DevExpress.DataProcessing;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardCommon.Viewer;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using DevExpress.DashboardCommon.ViewModel;
using System.Windows;

namespace DevExpress.DashboardXpf {
	public class CardItemViewModelXpf : KpiItemViewModelXpf {
		public CardItemViewModelXpf(object parent, string itemName) : base(parent, itemName) { }
		public override DashboardItemType ItemType { get { return DashboardItemType.Card; } }
		/// <summary>
		/// The cast throws if the item view model is not a card view model.
		/// </summary>
		CardDashboardItemViewModel ViewModel { get { return (CardDashboardItemViewModel)ItemViewModel; } }
		public override DashboardLayoutItem CreateLayoutItem() {
			return new CardDashboardLayoutItem();
		}
		protected override IEnumerable GetDataSource(DevExpress.DashboardCommon.Native.DashboardRestfulService.DashboardItemDataInfo dataInfo) {
			List<IKpiInteractivityElement> items = new List<IKpiInteractivityElement>();
			if (dataInfo != null) {
				MultiDimensionalData data = dataInfo.MDData;
				CardViewerDataController viewerController = new CardViewerDataController(data, ViewModel, IsDrillUpButtonVisible, false);
				var it = data.GetAxis(TargetAxis[0]).RootPoint;
				var result = viewerController.GetAxisPointCardLayoutData((t) => {
					return;
				});
				var axisPoints = result.Item1;
				var cardLayoutData = result.Item2;
				// axisPoints and cardLayoutData are read at the same index, so both lists are
				// expected to have equal length.
				for (int i = 0; i < axisPoints.Count; i++) {
					items.Add(ViewModelSource.Create(() => new DevExpress.DashboardWpf.Internal.CardLayoutDataXpf(this, cardLayoutData[i], axisPoints[i])));
				}
			}
			return items;
		}
		static void OnSelectionChanged(CardElementTuple t) {
		}
	}
}
