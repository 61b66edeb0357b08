// Stand-in for the vendor core's data service layer (DashboardCommon.Native.DashboardRestfulService):
// the service the viewer asks for layout, item models and item data, the request/response
// models, and the provider/service interfaces DashboardControl implements. Only the members
// src/ calls or implements.
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.DashboardCommon.Viewer;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.DataAccess;
using DevExpress.DataAccess.ConnectionParameters;
using DevExpress.DataAccess.Excel;
using DevExpress.DataAccess.Sql;
using DevExpress.Xpf.Map;

namespace DevExpress.DashboardCommon.Native.DashboardRestfulService {
	public interface IXPFService {
		Dashboard Dashboard { get; }
	}

	/// <summary>
	/// The viewer's data service for one dashboard. It keeps the events provider, the service
	/// configurator and the dashboard it is created with; everything it computes comes from
	/// that dashboard and the rows its data sources give. It may be called from several threads
	/// at once.
	/// </summary>
	public partial class XPFService : IXPFService {
		/// <summary>
		/// How long loaded rows are reused when the life cycle configurator does not say.
		/// </summary>
		static readonly TimeSpan DefaultRefreshTimeout = TimeSpan.FromMinutes(5);
		readonly IDataEventsProvider dataEventsProvider;
		readonly IDataServiceConfigurator serviceConfigurator;
		readonly Dashboard dashboard;
		readonly DataSourceRecordCache recordCache;
		readonly Dictionary<string, Dictionary<string, DashboardItemState>> latestStates = new Dictionary<string, Dictionary<string, DashboardItemState>>();
		public XPFService(IDataEventsProvider dataEventsProvider, IDataServiceConfigurator serviceConfigurator, Dashboard dashboard) {
			this.dataEventsProvider = dataEventsProvider;
			this.serviceConfigurator = serviceConfigurator;
			this.dashboard = dashboard;
			recordCache = new DataSourceRecordCache(dataEventsProvider, DefaultRefreshTimeout);
		}
		public Dashboard Dashboard { get { return dashboard; } }
		string DashboardId { get { return dashboard.Id; } }
		IDashboardCustomizationService CustomizationService { get { return serviceConfigurator != null ? serviceConfigurator.DashboardCustomizationService : null; } }
		/// <summary>
		/// The root node of the dashboard layout tree: the dashboard's layout, or the default
		/// layout of its items and groups when it has none.
		/// </summary>
		public IDashboardLayoutNode GetLayout() {
			return dashboard.LayoutRoot ?? DashboardLayoutNode.CreateDefault(dashboard);
		}
		/// <summary>
		/// The item or group with the name and its type code; an unknown name throws.
		/// </summary>
		public XpfItemModel GetItemModel(string itemName) {
			DashboardItem item = FindItem(itemName);
			return new XpfItemModel(Helper.GetDashboardItemType(item), item);
		}
		/// <summary>
		/// The item's view model and data for the item's state and its masters' states.
		/// </summary>
		public DashboardItemDataInfo GetDashboardItemData(XpfItemState state) {
			return GetRequestedItemData(state);
		}
		/// <summary>
		/// A grid's data: as GetDashboardItemData, whose Data is the grid's rows.
		/// </summary>
		public DashboardItemDataInfo GetGridData(XpfItemState state) {
			return GetRequestedItemData(state);
		}
		/// <summary>
		/// A filter element's data: its values on the "Default" axis.
		/// </summary>
		public DashboardItemDataInfo GetFilterInfo(XpfItemState state) {
			return GetRequestedItemData(state);
		}
		DashboardItemDataInfo GetRequestedItemData(XpfItemState state) {
			if(state != null)
				KeepStates(new[] { state.ItemState }.Concat(state.MasterItemStates ?? new List<DashboardItemState>()));
			return GetItemData(state);
		}
		/// <summary>
		/// Keeps, per data session, the latest state of each item that a data request names, its
		/// own or a master's, so that printing follows the master filters in force.
		/// </summary>
		void KeepStates(IEnumerable<DashboardItemState> states) {
			lock(latestStates) {
				Dictionary<string, DashboardItemState> sessionStates;
				if(!latestStates.TryGetValue(SessionId, out sessionStates))
					latestStates[SessionId] = sessionStates = new Dictionary<string, DashboardItemState>();
				foreach(DashboardItemState itemState in states.Where(s => s != null))
					sessionStates[itemState.ItemName] = itemState;
			}
		}
		List<DashboardItemState> GetKeptStates() {
			lock(latestStates) {
				Dictionary<string, DashboardItemState> sessionStates;
				return latestStates.TryGetValue(SessionId, out sessionStates) ? sessionStates.Values.ToList() : new List<DashboardItemState>();
			}
		}
		string SessionId { get { return DataSourceRecordCache.GetSessionId(dataEventsProvider); } }
		DashboardItem FindItem(string itemName) {
			DashboardItem item = dashboard.Items[itemName] ?? dashboard.Groups[itemName];
			if(item == null)
				throw new ArgumentException(string.Format("The dashboard has no item named '{0}'.", itemName), "itemName");
			return item;
		}
		/// <summary>
		/// Asks the customization service for the item, builds its view model at the state's
		/// drill-down level, filters the rows of its data source by the dashboard parameters, the
		/// masters' states and its own drill-down, and computes the data from them (a map's points
		/// grouped as the state's clusterization info asks). Parameter values, when given, replace
		/// those of the dashboard's parameters of the same name.
		/// </summary>
		DashboardItemDataInfo GetItemData(XpfItemState state, IList<DashboardParameterState> parameterValues = null, ISet<string> defaultingMasters = null) {
			if(state == null)
				throw new ArgumentNullException("state");
			DashboardItem item = FindItem(state.ItemName);
			IDashboardCustomizationService customization = CustomizationService;
			if(customization != null) {
				CustomizeDashboardItemEventArgs itemArgs = new CustomizeDashboardItemEventArgs(DashboardId, item);
				customization.CustomizeDashboardItemOnDataRequest(itemArgs);
				if(itemArgs.DashboardItem != null)
					item = itemArgs.DashboardItem;
			}
			DashboardItemState itemState = state.ItemState;
			DataDashboardItem dataItem = item as DataDashboardItem;
			int drillDownLevel = 0;
			if(dataItem != null && dataItem.IsDrillDownEnabled && itemState != null)
				drillDownLevel = Math.Max(0, Math.Min(itemState.DrillDownValues.Count, dataItem.SelectionDimensionList.Count - 1));
			ItemViewModelContext context = new ItemViewModelContext {
				DrillDownLevel = drillDownLevel,
				SelectedElementIndex = itemState != null ? Math.Max(0, itemState.SelectedLayerIndex) : 0
			};
			DashboardItemDataInfo info = new DashboardItemDataInfo { ViewModel = item.CreateViewModel(context) };
			if(dataItem == null) {
				info.MDData = new MultiDimensionalData();
				return info;
			}
			DataRecordSet records = GetRecords(dataItem.DataSource);
			RowFilter filter = new RowFilter();
			filter.AddParameterFilters(dataItem.ParameterFilters, GetParameters(parameterValues));
			if(itemState != null && dataItem.IsDrillDownEnabled)
				filter.AddDrillDown(dataItem.SelectionDimensionList, itemState.DrillDownValues.Take(drillDownLevel).ToList());
			List<DashboardItemState> masterStates = state.MasterItemStates ?? new List<DashboardItemState>();
			foreach(DashboardItemState masterState in masterStates) {
				if(masterState == null || masterState.ItemName == item.ComponentName)
					continue;
				DataDashboardItem master = dashboard.Items[masterState.ItemName] as DataDashboardItem;
				if(master != null && master.DataSource != null && ReferenceEquals(master.DataSource, dataItem.DataSource))
					filter.AddMasterFilter(master, GetActualMasterState(master, masterState, masterStates, parameterValues, defaultingMasters ?? new HashSet<string> { item.ComponentName }));
			}
			List<IDictionary<string, object>> rows = records.Rows.Where(filter.Passes).ToList();
			ICustomizeItemDataCalculationService calculation = serviceConfigurator != null ? serviceConfigurator.CustomizeItemDataCalculationService : null;
			bool calculateAllTotals = calculation != null && calculation.GetCalculateAllTotals(DashboardId, item.ComponentName);
			MapClusters clusters = MapClusters.Create(dataItem, state.ClusterizationInfo, rows);
			MultiDimensionalData data = new MultiDimensionalDataBuilder(dataItem, drillDownLevel, calculateAllTotals).Build(clusters != null ? clusters.Rows : rows);
			if(clusters != null)
				clusters.AddCounts(data);
			info.MDData = data;
			ItemViewModelFactory.SetArgumentType(info.ViewModel as ChartDashboardItemBaseViewModel, dataItem, records.Rows);
			if(dataItem is ChartDashboardItemBase || dataItem is MapDashboardItem || dataItem is TreemapDashboardItem)
				RequestPalette(item.ComponentName, data);
			if(dataItem is GridDashboardItem || dataItem is PivotDashboardItem)
				info.ConditionalModel = FormatRulesHelper.CreateModel(dataItem, data);
			GridDashboardItemViewModel gridViewModel = info.ViewModel as GridDashboardItemViewModel;
			if(gridViewModel != null) {
				GridMultiDimensionalDataSource source = new GridMultiDimensionalDataSource(data, gridViewModel, info.ConditionalModel);
				GridColumnsHelper.AddTotals((GridDashboardItem)dataItem, gridViewModel, source, data);
				info.Data = source;
			}
			return info;
		}
		/// <summary>
		/// A master that always has one value selected (Single mode, or a single-selection filter
		/// element without an "All" value) and whose state holds none yet filters by its first value:
		/// the first point of its current level in its own data, filtered by the other masters of
		/// the request that affect it, the value its view selects first. Masters already being
		/// defaulted are not asked again, so masters that filter each other end.
		/// </summary>
		DashboardItemState GetActualMasterState(DataDashboardItem master, DashboardItemState state, List<DashboardItemState> masterStates, IList<DashboardParameterState> parameterValues, ISet<string> defaultingMasters) {
			FilterElementDashboardItem filterElement = master as FilterElementDashboardItem;
			bool alwaysSelects = filterElement != null ? filterElement.IsSingleSelection && !filterElement.ShowAllValue : master.MasterFilterMode == DashboardItemMasterFilterMode.Single;
			IList<Dimension> dimensions = master.SelectionDimensionList;
			if(!alwaysSelects || master is RangeFilterDashboardItem || dimensions.Count == 0 || state.MasterFilterValues.Any(v => v != null) || defaultingMasters.Contains(master.ComponentName))
				return state;
			IList<string> mastersOfMaster = DashboardExportModelConfigurator.GetMasterFilterItems(dashboard, master.ComponentName);
			List<DashboardItemState> states = masterStates.Where(s => s != null && mastersOfMaster.Contains(s.ItemName)).ToList();
			MultiDimensionalData data = GetItemData(new XpfItemState(master.ComponentName, state, states), parameterValues, new HashSet<string>(defaultingMasters) { master.ComponentName }).MDData;
			int level = Math.Min(state.DrillDownValues.Count, dimensions.Count - 1);
			string dimensionId = master.IsDrillDownEnabled ? dimensions[level].UniqueId : dimensions.Last().UniqueId;
			AxisPoint first = data.GetAxisPointsByDimensionId(dimensionId).FirstOrDefault();
			if(first == null)
				return state;
			DashboardItemState actual = new DashboardItemState(state.ItemName) { SelectedLayerIndex = state.SelectedLayerIndex };
			actual.DrillDownValues.AddRange(state.DrillDownValues);
			actual.MasterFilterValues.Add(master.IsDrillDownEnabled ? new[] { first.UniqueValue } : first.RootPath.Select(p => p.UniqueValue).ToArray());
			return actual;
		}
		/// <summary>
		/// The rows of the data source for one request: the customization service may replace
		/// the data source, then narrow its field list.
		/// </summary>
		DataRecordSet GetRecords(IDashboardDataSource dataSource) {
			if(dataSource == null)
				return DataRecordSet.Empty;
			IDashboardCustomizationService customization = CustomizationService;
			if(customization != null) {
				CustomizeDataSourceEventArgs dataSourceArgs = new CustomizeDataSourceEventArgs(DashboardId, dataSource);
				customization.CustomizeDataSourceOnDataRequest(dataSourceArgs);
				if(dataSourceArgs.DataSource != null)
					dataSource = dataSourceArgs.DataSource;
			}
			DataRecordSet records = recordCache.GetRecords(DashboardId, dataSource);
			if(customization != null) {
				CustomizeFieldListEventArgs fieldListArgs = new CustomizeFieldListEventArgs(dataSource, new List<string>(records.Fields));
				customization.CustomizeFieldList(fieldListArgs);
				if(fieldListArgs.Fields != null)
					records = records.WithFields(fieldListArgs.Fields);
			}
			return records;
		}
		/// <summary>
		/// The dashboard parameters as the viewer's CustomizeParameters hook returns them.
		/// </summary>
		IList<DevExpress.Data.IParameter> GetParameters(IList<DashboardParameterState> values = null) {
			List<DevExpress.Data.IParameter> parameters = dashboard.Parameters.Select(p => {
				DashboardParameterState value = values != null ? values.FirstOrDefault(v => v.Name == p.Name) : null;
				return value != null ? new DashboardParameter(p.Name, p.Type, value.Value) : p;
			}).Cast<DevExpress.Data.IParameter>().ToList();
			IServiceCustomParametersProvider provider = dataEventsProvider != null ? dataEventsProvider.CustomParametersProvider : null;
			if(provider == null)
				return parameters;
			return provider.CustomizeParameters(DashboardId, parameters) ?? parameters;
		}
		void RequestPalette(string itemName, MultiDimensionalData data) {
			ICustomPaletteProvider provider = serviceConfigurator != null ? serviceConfigurator.CustomPaletteProvider : null;
			if(provider == null)
				return;
			CustomPaletteEventArgs args = new CustomPaletteEventArgs(itemName);
			provider.RequestCustomPalette(DashboardId, args);
			if(args.Palette != null && args.Palette.Count > 0)
				ItemPalettes.Set(data, args.Palette);
		}
	}

	/// <summary>
	/// Loads the rows of data sources and keeps them per data session (the viewer's session id)
	/// until the refresh timeout the viewer's life cycle configurator gives has passed. A load
	/// that fails is reported through RaiseDataLoadingError, gives no rows and is not kept.
	/// </summary>
	class DataSourceRecordCache {
		class Entry {
			public IDashboardDataSource DataSource;
			public DateTime LoadedAt;
			public DataRecordSet Records;
		}
		readonly object syncRoot = new object();
		readonly Dictionary<string, Entry> entries = new Dictionary<string, Entry>();
		readonly IDataEventsProvider dataEventsProvider;
		readonly TimeSpan defaultRefreshTimeout;
		public DataSourceRecordCache(IDataEventsProvider dataEventsProvider, TimeSpan defaultRefreshTimeout) {
			this.dataEventsProvider = dataEventsProvider;
			this.defaultRefreshTimeout = defaultRefreshTimeout;
		}
		/// <summary>
		/// The viewer's data session id; empty without one.
		/// </summary>
		public static string GetSessionId(IDataEventsProvider dataEventsProvider) {
			IDataSessionConsumer session = dataEventsProvider != null ? dataEventsProvider.DataSessionConsumer : null;
			return (session != null ? session.GetDataSessionId() : null) ?? string.Empty;
		}
		public DataRecordSet GetRecords(string dashboardId, IDashboardDataSource dataSource) {
			string key = GetSessionId(dataEventsProvider) + "\n" + dataSource.ComponentName;
			IDataSourceLifeCycleConfigurator lifeCycle = dataEventsProvider != null ? dataEventsProvider.LifeCycleConfigurator : null;
			TimeSpan refreshTimeout = lifeCycle != null ? lifeCycle.GetRefreshTimeout(dashboardId, dataSource.ComponentName, null, defaultRefreshTimeout) : defaultRefreshTimeout;
			IServiceDataConnectionParametersProvider provider = dataEventsProvider != null ? dataEventsProvider.DataConnectionParametersProvider : null;
			lock(syncRoot) {
				Entry entry;
				DateTime now = DateTime.UtcNow;
				if(entries.TryGetValue(key, out entry) && ReferenceEquals(entry.DataSource, dataSource) && now - entry.LoadedAt < refreshTimeout)
					return entry.Records;
				DataRecordSet records;
				try {
					records = DataSourceRows.Load(dashboardId, dataSource, provider);
				}
				catch(Exception e) {
					entries.Remove(key);
					if(provider != null)
						provider.RaiseDataLoadingError(dashboardId, new DataLoadingErrorEventArgs(dataSource.ComponentName, dataSource.Name, e));
					return DataRecordSet.Empty;
				}
				entries[key] = new Entry { DataSource = dataSource, LoadedAt = now, Records = records };
				return records;
			}
		}
	}

	/// <summary>
	/// The one place where a data source yields its rows: each kind of data source gives its
	/// data here, which DataRecordReader turns into records with named fields. Another kind of
	/// data source is added as another case.
	/// </summary>
	static class DataSourceRows {
		public static DataRecordSet Load(string dashboardId, IDashboardDataSource dataSource, IServiceDataConnectionParametersProvider provider) {
			DashboardObjectDataSource objectDataSource = dataSource as DashboardObjectDataSource;
			if(objectDataSource != null) {
				object data = provider != null ? provider.RaiseDataLoading(dashboardId, objectDataSource.ComponentName, objectDataSource.Name) : null;
				return DataRecordReader.Read(data ?? objectDataSource.CreateData(dashboardId, provider));
			}
			DashboardSqlDataSource sqlDataSource = dataSource as DashboardSqlDataSource;
			if(sqlDataSource != null)
				return sqlDataSource.LoadRows(dashboardId, provider);
			DashboardExcelDataSource excelDataSource = dataSource as DashboardExcelDataSource;
			if(excelDataSource != null)
				return excelDataSource.LoadRows(dashboardId, provider);
			throw new NotSupportedException(string.Format("Data sources of type {0} are not supported.", dataSource.GetType().Name));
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
