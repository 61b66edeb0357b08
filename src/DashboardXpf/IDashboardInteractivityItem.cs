/*
 * Contract for a dashboard item that loads its data from the states of master items and tracks its
 * loading, loaded and selection state. It raises Changed and OnLoaded and reports its master
 * filter values. The data info that LoadData returns is the type that OnLoadData accepts, and
 * OnLoadData returns the item's resulting state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Native.DashboardRestfulService;
using DevExpress.DashboardCommon.Printing;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardWpf.Internal;

namespace DevExpress.DashboardXpf {
	public interface IDashboardInteractivityItem {
		string DashboardItemName { get; }
		bool IsLoaded { get; set; }
		bool IsLoading { get; set; }
		bool HasSelection { get; }
		DashboardItemState ItemState { get; }
		event EventHandler<ViewModelChangeEventArgs> Changed;
		event EventHandler OnLoaded;
		void Update(XpfItemModel itemModel);
		DashboardItemDataInfo LoadData(List<DashboardItemState> masterItemStates);
		DashboardItemState OnLoadData(DashboardItemDataInfo result);
		IList<DimensionFilterValues> GetMasterFilterValues();
	}
}
