// Stand-in for the vendor core's data service layer (DashboardCommon.Native.DashboardRestfulService):
// the service the viewer asks for layout, item models and item data, the request/response
// models, and the provider/service interfaces DashboardControl implements. Only the members
// src/ calls or implements.
using System;
using System.Collections.Generic;
using System.IO;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.DashboardExport;
using DevExpress.DataAccess;
using DevExpress.DataAccess.ConnectionParameters;
using DevExpress.DataAccess.Excel;
using DevExpress.DataAccess.Sql;
using DevExpress.Xpf.Map;
using DevExpress.XtraPrinting;

namespace DevExpress.DashboardCommon.Native.DashboardRestfulService {
	public interface IXPFService {
		Dashboard Dashboard { get; }
	}

	/// <summary>
	/// The viewer's data service for one dashboard. It keeps the events provider, the service
	/// configurator and the dashboard it is created with; everything it computes comes from
	/// that dashboard.
	/// </summary>
	public class XPFService : IXPFService {
		readonly IDataEventsProvider dataEventsProvider;
		readonly IDataServiceConfigurator serviceConfigurator;
		readonly Dashboard dashboard;
		public XPFService(IDataEventsProvider dataEventsProvider, IDataServiceConfigurator serviceConfigurator, Dashboard dashboard) {
			this.dataEventsProvider = dataEventsProvider;
			this.serviceConfigurator = serviceConfigurator;
			this.dashboard = dashboard;
		}
		public Dashboard Dashboard { get { return dashboard; } }
		/// <summary>
		/// The root node of the dashboard layout tree.
		/// </summary>
		public IDashboardLayoutNode GetLayout() {
			throw new NotImplementedException();
		}
		public XpfItemModel GetItemModel(string itemName) {
			throw new NotImplementedException();
		}
		public DashboardItemDataInfo GetDashboardItemData(XpfItemState state) {
			throw new NotImplementedException();
		}
		public DashboardItemDataInfo GetGridData(XpfItemState state) {
			throw new NotImplementedException();
		}
		public DashboardItemDataInfo GetFilterInfo(XpfItemState state) {
			throw new NotImplementedException();
		}
		public IPrintable GetPrintableComponent(string itemName, DashboardState state) {
			throw new NotImplementedException();
		}
		/// <summary>
		/// Writes the dashboard, or the item named by itemName, to the stream.
		/// </summary>
		public void PerformExport(Stream stream, string itemName, ExportFormat format, DashboardExportMode exportMode, DashboardState state, IDashboardExportOptions options, int width, int height) {
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// What the service knows about one item before its data is loaded: the item type code
	/// ("GRID", "CHART", "GROUP", ...) and the model item itself.
	/// </summary>
	public class XpfItemModel {
		public XpfItemModel(string itemType, DashboardItem dashboardItem) {
			ItemType = itemType;
			DashboardItem = dashboardItem;
		}
		public string ItemType { get; private set; }
		public DashboardItem DashboardItem { get; private set; }
	}

	/// <summary>
	/// A data request for one item: its own state and the states of the master items that
	/// filter it, plus the item-kind extras (map clusterization, pivot expansion).
	/// </summary>
	public class XpfItemState {
		public XpfItemState(string itemName, DashboardItemState itemState, List<DashboardItemState> masterItemStates) {
			ItemName = itemName;
			ItemState = itemState;
			MasterItemStates = masterItemStates;
		}
		public string ItemName { get; private set; }
		public DashboardItemState ItemState { get; private set; }
		public List<DashboardItemState> MasterItemStates { get; private set; }
		public MapClusterizationRequestInfo ClusterizationInfo { get; set; }
		public ExpandingModel Expand { get; set; }
	}

	/// <summary>
	/// The area the user has scrolled or zoomed a map to: its center and two corners.
	/// </summary>
	public class XpfMapViewport {
		public GeoPoint Center { get; set; }
		public GeoPoint TopLeft { get; set; }
		public GeoPoint BottomRight { get; set; }
	}

	/// <summary>
	/// The service's answer to a data request.
	/// </summary>
	public class DashboardItemDataInfo {
		public DashboardItemViewModel ViewModel { get; set; }
		public MultiDimensionalData MDData { get; set; }
		public ConditionalFormattingModel ConditionalModel { get; set; }
		/// <summary>
		/// Item-kind data beside the multidimensional data, such as a grid's data source.
		/// </summary>
		public object Data { get; set; }
	}

	/// <summary>
	/// A pivot request to open further rows or columns.
	/// </summary>
	public class ExpandingModel {
		public PivotDashboardItemExpandCollapseState PivotExpandCollapseState { get; set; }
	}

	/// <summary>
	/// The filter value a filter element stores when nothing is selected, so its state reads as
	/// "excluding all" rather than "no filter".
	/// </summary>
	public class FilterElementExcludingAllFilter {
	}

	public interface IDataEventsProvider : IFillDataSourceEventsProvider, IDataSourceKeyEventsProvider {
		IDataSourceLifeCycleConfigurator LifeCycleConfigurator { get; }
	}

	public interface IFillDataSourceEventsProvider {
		IServiceDataConnectionParametersProvider DataConnectionParametersProvider { get; }
		IObjectDataSourceCustomFillService CustomObjectDataSourceFillService { get; }
		IDBSchemaProviderEx DbSchemaProviderEx { get; }
	}

	public interface IDataSourceKeyEventsProvider {
		IServiceCustomParametersProvider CustomParametersProvider { get; }
		IDataSessionConsumer DataSessionConsumer { get; }
	}

	public interface IDataServiceConfigurator {
		ICustomPaletteProvider CustomPaletteProvider { get; }
		ICustomizeItemDataCalculationService CustomizeItemDataCalculationService { get; }
		IExportDocumentCustomizationService ExportDocumentCustomizationService { get; }
		IDashboardCustomizationService DashboardCustomizationService { get; }
	}

	public interface IServiceDataConnectionParametersProvider {
		void RaiseValidateCustomSql(string dashboardId, ValidateDashboardCustomSqlQueryEventArgs args);
		bool RaiseCustomAssemblyLoading(string dashboardId, string dataSourceName, string dataSourceComponentName, BeforeLoadCustomAssemblyEventArgs eventArgs);
		object RaiseDataLoading(string dashboardId, string dataSourceComponentName, string dataSourceName);
		DataConnectionParametersBase RaiseConfigureDataConnection(string dashboardId, string connectionName, string dataSourceName, DataConnectionParametersBase parameters);
		DataConnectionParametersBase RaiseHandleConnectionError(string dashboardId, string dataSourceName, ConnectionErrorEventArgs args);
		CriteriaOperator RaiseCustomFilterExpression(string dashboardId, CustomFilterExpressionEventArgs eventArgs);
		void RaiseDataLoadingError(string dashboardId, DataLoadingErrorEventArgs eventArgs);
		void RaiseExcelDataSourceBeforeFill(string dashboardId, string dataSourceComponentName, string dataSourceName, BeforeFillEventArgs e);
	}

	public interface IServiceCustomParametersProvider {
		List<IParameter> CustomizeParameters(string dashboardId, List<IParameter> parameters);
	}

	public interface IDataSessionConsumer {
		string GetDataSessionId();
	}

	public interface IDataSourceLifeCycleConfigurator {
		TimeSpan GetRefreshTimeout(string dashboardId, string dataSourceId, string queryName, TimeSpan defaultRefreshTimeout);
	}

	/// <summary>
	/// Fills object data sources on the caller's side; null means the service fills them itself.
	/// </summary>
	public interface IObjectDataSourceCustomFillService {
	}

	public interface ICustomPaletteProvider {
		void RequestCustomPalette(string dashboardId, CustomPaletteEventArgs eventArgs);
	}

	public interface ICustomizeItemDataCalculationService {
		bool GetCalculateAllTotals(string dashboardId, string itemId);
	}

	public interface IExportDocumentCustomizationService {
		void OnCustomExport(string dashboardId, CustomExportEventArgs args);
		void OnCustomizeExportDocument(string dashboardId, CustomizeExportDocumentEventArgs args);
		void OnBeforeExportDocument(string dashboardId, BeforeExportDocumentEventArgs args);
	}

	public interface IDashboardCustomizationService {
		void CustomizeDataSourceOnDataRequest(CustomizeDataSourceEventArgs args);
		void CustomizeFieldList(CustomizeFieldListEventArgs fieldListEventArgs);
		void CustomizeDashboardItemOnDataRequest(CustomizeDashboardItemEventArgs args);
	}

	public interface IDashboardCustomizationProvider {
		void SetDashboardCustomizationService(IDashboardCustomizationService customizationService);
	}
}
