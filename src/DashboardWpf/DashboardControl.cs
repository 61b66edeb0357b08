/*
 * Hosts a dashboard in a WPF control. A Dashboard object can be set directly or through
 * DashboardSource as a Type, file path or Stream. Each new Dashboard gets a fresh view model,
 * whose data is loaded once the control is loaded and which carries export and printing. The
 * control passes itself into the XPFService it builds. Its explicit interface members raise the
 * matching public events and return whatever handlers left in the event arguments. Assigning a new
 * Dashboard disposes the previous one, and exports need an assigned dashboard and use the
 * control's current size.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Native.DashboardRestfulService;
using DevExpress.DataAccess.Sql;
using DevExpress.DataAccess.ConnectionParameters;
using DevExpress.Mvvm.POCO;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Mvvm.Native;
using DevExpress.DashboardCommon.Native;
using DevExpress.Mvvm;
using DevExpress.Xpf;
using DevExpress.Xpf.Core;
using DevExpress.XtraPrinting;
using DevExpress.DataAccess;
using DevExpress.Data.Filtering;
using DevExpress.DataAccess.Excel;
using DevExpress.DataAccess.EntityFramework;
using DevExpress.DashboardXpf;
using DevExpress.DashboardXpf.Internal;

namespace DevExpress.DashboardWpf {
	using Dashboard = DevExpress.DashboardCommon.Dashboard;
	using DataLoadingEventArgs = DevExpress.DashboardCommon.DataLoadingEventArgs;
	using DataLoadingEventHandler = DevExpress.DashboardCommon.DataLoadingEventHandler;
	using DashboardCustomFilterExpressionEventArgs = DevExpress.DashboardCommon.DashboardCustomFilterExpressionEventArgs;
	using DashboardCustomFilterExpressionEventHandler = DevExpress.DashboardCommon.DashboardCustomFilterExpressionEventHandler;
	using DataLoadingErrorEventArgs = DevExpress.DashboardCommon.DataLoadingErrorEventArgs;
	using DataLoadingErrorEventHandler = DevExpress.DashboardCommon.DataLoadingErrorEventHandler;
	using CustomExportEventArgs = DevExpress.DashboardCommon.CustomExportEventArgs;
	using CustomExportEventHandler = DevExpress.DashboardCommon.CustomExportEventHandler;
	using ConfigureItemDataCalculationEventArgs = DevExpress.DashboardXpf.ConfigureItemDataCalculationEventArgs;
	using ConfigureItemDataCalculationEventHandler = DevExpress.DashboardXpf.ConfigureItemDataCalculationEventHandler;
	using CustomizeExportDocumentEventArgs = DevExpress.DashboardCommon.CustomizeExportDocumentEventArgs;
	using CustomizeExportDocumentEventHandler = DevExpress.DashboardCommon.CustomizeExportDocumentEventHandler;
	using DashboardCustomAssemblyLoadingEventArgs = DevExpress.DashboardCommon.DashboardCustomAssemblyLoadingEventArgs;
	using DashboardCustomAssemblyLoadingEventHandler = DevExpress.DashboardCommon.DashboardCustomAssemblyLoadingEventHandler;
	using BeforeExportDocumentEventArgs = DevExpress.DashboardCommon.BeforeExportDocumentEventArgs;
	using BeforeExportDocumentEventHandler = DevExpress.DashboardCommon.BeforeExportDocumentEventHandler;
	using CustomPaletteEventArgs = DevExpress.DashboardCommon.CustomPaletteEventArgs;
	using CustomPaletteEventHandler = DevExpress.DashboardCommon.CustomPaletteEventHandler;
	using ConfigureDataConnectionEventArgs = DevExpress.DataAccess.Sql.ConfigureDataConnectionEventArgs;
	using ConfigureDataConnectionEventHandler = DevExpress.DataAccess.Sql.ConfigureDataConnectionEventHandler;
	using ConnectionErrorEventArgs = DevExpress.DataAccess.Sql.ConnectionErrorEventArgs;
	using ConnectionErrorEventHandler = DevExpress.DataAccess.Sql.ConnectionErrorEventHandler;
	using ValidateDashboardCustomSqlQueryEventArgs = DevExpress.DashboardCommon.ValidateDashboardCustomSqlQueryEventArgs;
	using ValidateDashboardCustomSqlQueryEventHandler = DevExpress.DashboardCommon.ValidateDashboardCustomSqlQueryEventHandler;
	[DXToolboxBrowsable, LicenseProvider(typeof(DXDashboardLicenseProvider))]
	public class DashboardControl : DashboardControlBase, IDataEventsProvider, IFillDataSourceEventsProvider, IDataSourceKeyEventsProvider, IDataServiceConfigurator, IServiceDataConnectionParametersProvider, IServiceCustomParametersProvider, IDataSessionConsumer, IDataSourceLifeCycleConfigurator, ICustomPaletteProvider, ICustomizeItemDataCalculationService, IExportDocumentCustomizationService, IDashboardCustomizationService, IDashboardCustomizationProvider {
		const string XpfSessionId = "XpfSessionId";
		/// <summary>
		/// Runs once per type, before any instance is built. It sets the localizer on a static
		/// instance, which is shared by everything in the process. It registers both dependency
		/// properties with change callbacks, so any assignment, including one from a binding or
		/// XAML, goes through OnDashboardChanged or OnDashboardSourceChanged.
		/// </summary>
		static DashboardControl() {
			About.CheckLicenseShowNagScreen(typeof(DashboardControl));
			DashboardLocalizationStringExtension.Instance = WpfDashboardLocalizer.Instance;
			DependencyPropertyRegistrator<DashboardControl>.New()
				.Register(x => x.Dashboard, out DashboardProperty, default(DevExpress.DashboardCommon.Dashboard), (d, oldValue, newValue) => d.OnDashboardChanged(oldValue, newValue))
				.Register(x => x.DashboardSource, out DashboardSourceProperty, default(object), (d, oldValue, newValue) => d.OnDashboardSourceChanged(oldValue, newValue));
		}
		/// <summary>
		/// One schema provider per control, handed out through
		/// IFillDataSourceEventsProvider.DbSchemaProviderEx.
		/// </summary>
		readonly IDBSchemaProviderEx dbSchemaProvider = new DBSchemaProviderEx();
		/// <summary>
		/// These option objects are created once and never replaced. The export overloads without
		/// an options argument pass them along, so settings changed through the matching properties
		/// apply to every later default export.
		/// </summary>
		readonly DashboardPdfExportOptions pdfExportOptions = new DashboardPdfExportOptions();
		readonly DashboardImageExportOptions imageExportOptions = new DashboardImageExportOptions();
		readonly DashboardExcelExportOptions excelExportOptions = new DashboardExcelExportOptions();
		/// <summary>
		/// Stays null until IDashboardCustomizationProvider.SetDashboardCustomizationService is
		/// called. Until then the IDashboardCustomizationService members do nothing.
		/// </summary>
		IDashboardCustomizationService dashboardCustomizationService;
		/// <summary>
		/// Mirrors DashboardViewModel. RaiseCustomFilterExpression reads it to reach the current
		/// dashboard's data sources.
		/// </summary>
		BaseDashboardViewModelXpf dashboardViewModelXpf;
		/// <summary>
		/// Loaded defers data loading until the visual tree is ready. LayoutUpdated drains the
		/// queue filled through Add.
		/// </summary>
		public DashboardControl() {
			Loaded += OnDashboardControlLoaded;
			LayoutUpdated += OnDashboardControlLayoutUpdated;
		}
		/// <summary>
		/// FIFO queue of work that must run after the next layout pass.
		/// </summary>
		List<Action> pendingLayoutActions = new List<Action>();
		/// <summary>
		/// Each action is removed before it runs. An action that queues another one therefore never
		/// sees itself again, and actions queued during the loop run in this same pass. If an
		/// action throws, the ones still queued wait for the next LayoutUpdated.
		/// </summary>
		void OnDashboardControlLayoutUpdated(object sender, EventArgs e) {
			while (0 < pendingLayoutActions.Count) {
				Action action = pendingLayoutActions[0];
				pendingLayoutActions.RemoveAt(0);
				action();
			}
		}
		internal void Add(Action action) {
			pendingLayoutActions.Add(action);
		}
#pragma warning disable DX0025
		public event BeforeExportDocumentEventHandler BeforeExportDocument;
		public event EventHandler<BeforeFillEventArgs> BeforeFill;
		public event ConfigureDataConnectionEventHandler ConfigureDataConnection;
		public event ConfigureItemDataCalculationEventHandler ConfigureItemDataCalculation;
		public event ConnectionErrorEventHandler ConnectionError;
		public event DashboardCustomAssemblyLoadingEventHandler CustomAssemblyLoading;
		public event CustomExportEventHandler CustomExport;
		public event DashboardCustomFilterExpressionEventHandler CustomFilterExpression;
		public event CustomizeExportDocumentEventHandler CustomizeExportDocument;
		public event CustomPaletteEventHandler CustomPalette;
		public event DataLoadingEventHandler DataLoading;
		public event DataLoadingErrorEventHandler DataLoadingError;
		public event ValidateDashboardCustomSqlQueryEventHandler ValidateCustomSqlQuery;
#pragma warning restore DX0025
		public Dashboard Dashboard {
			get { return (Dashboard)GetValue(DashboardProperty); }
			set { SetValue(DashboardProperty, value); }
		}
		public object DashboardSource {
			get { return GetValue(DashboardSourceProperty); }
			set { SetValue(DashboardSourceProperty, value); }
		}
		/// <summary>
		/// Hides the base property with the WPF-specific type by casting the base value. The setter
		/// is internal, so only this control replaces the view model.
		/// </summary>
		public new BaseDashboardViewModelXpf DashboardViewModel {
			get { return (BaseDashboardViewModelXpf)base.DashboardViewModel; }
			internal set { base.DashboardViewModel = value; }
		}
		public DashboardExcelExportOptions ExcelExportOptions { get { return excelExportOptions; } }
		public DashboardImageExportOptions ImageExportOptions { get { return imageExportOptions; } }
		public DashboardPdfExportOptions PdfExportOptions { get { return pdfExportOptions; } }
		/// <summary>
		/// The dashboard is loaded into a new object before assignment. If loading from the file
		/// fails, the current Dashboard is left untouched. On success, the assignment disposes the
		/// previous dashboard and builds a new view model.
		/// </summary>
		public void LoadDashboard(string path) {
			DevExpress.DashboardCommon.Dashboard dashboard = new DashboardCommon.Dashboard();
			dashboard.LoadFromXml(path);
			Dashboard = dashboard;
		}
		/// <summary>
		/// Same as the path overload, reading the XML from the stream's current position.
		/// </summary>
		public void LoadDashboard(Stream stream) {
			DevExpress.DashboardCommon.Dashboard dashboard = new DashboardCommon.Dashboard();
			dashboard.LoadFromXml(stream);
			Dashboard = dashboard;
		}
		/// <summary>
		/// Subclasses can override this to supply their own view model. The default ignores the
		/// parameter and reads the Dashboard property, which already holds the new value when
		/// called from OnDashboardChanged. AllowPrintDashboardItems is copied only at creation, and
		/// OnAllowPrintDashboardItemsChanged keeps it in sync later.
		/// </summary>
		protected virtual BaseDashboardViewModelXpf CreateDashboardViewModel(DevExpress.DashboardCommon.Dashboard dashboard) {
			return ViewModelSource.Create<DashboardViewModelXpf>(() =>
				new DashboardViewModelXpf(new XPFService(this, this, Dashboard)) {
					DashboardControl = this,
					AllowPrintDashboardItems = AllowPrintDashboardItems
				});
		}
		/// <summary>
		/// Pushes later changes of the setting to the view model that already exists.
		/// </summary>
		protected override void OnAllowPrintDashboardItemsChanged(bool oldValue, bool newValue) {
			DashboardViewModel.Do(x => x.AllowPrintDashboardItems = newValue);
		}
		/// <summary>
		/// The control takes ownership of assigned dashboards. The old one is disposed as soon as
		/// it is replaced, so a Dashboard instance should not be shared with other code. Both the
		/// property and the mirror field are updated together, so RaiseCustomFilterExpression sees
		/// the same view model.
		/// </summary>
		protected virtual void OnDashboardChanged(DevExpress.DashboardCommon.Dashboard oldValue, DevExpress.DashboardCommon.Dashboard newValue) {
			if (oldValue != null)
				oldValue.Dispose();
			if (newValue != null) {
				DashboardViewModel = dashboardViewModelXpf = CreateDashboardViewModel(Dashboard);
				LoadDashboardData();
			}
			else {
				DashboardViewModel = dashboardViewModelXpf = null;
			}
		}
		/// <summary>
		/// A Type is instantiated through Activator.CreateInstance, which needs a public
		/// parameterless constructor. A Type that does not derive from Dashboard sets Dashboard to
		/// null. A string is treated as a file path and a Stream as XML content. Only one of the
		/// three casts can match any given value.
		/// </summary>
		protected virtual void OnDashboardSourceChanged(object oldValue, object newValue) {
			(newValue as Type).Do(x => Dashboard = x != null && typeof(DevExpress.DashboardCommon.Dashboard).IsAssignableFrom(x) ? Activator.CreateInstance(x) as DevExpress.DashboardCommon.Dashboard : null);
			(newValue as string).Do(x => LoadDashboard(x));
			(newValue as Stream).Do(x => LoadDashboard(x));
		}
		/// <summary>
		/// Skipped while the control is not loaded. A dashboard assigned before Loaded is picked up
		/// by OnDashboardControlLoaded instead, so the dependency controller is updated in either
		/// order.
		/// </summary>
		void LoadDashboardData() {
			var viewModel = DashboardViewModel;
			if (viewModel != null && IsLoaded) {
				viewModel.UpdateDependencyController();
			}
		}
		void OnDashboardControlLoaded(object sender, RoutedEventArgs e) {
			LoadDashboardData();
		}
		/// <summary>
		/// Every export overload ends in one of the two PerformExport methods. Whole-dashboard
		/// exports pass a null item name and EntireDashboard mode.
		/// </summary>
		public void ExportToPdf(Stream stream) {
			ExportToPdf(stream, PdfExportOptions);
		}
		public void ExportToPdf(Stream stream, DashboardPdfExportOptions options) {
			PerformExport(stream, null, DashboardExportFormat.PDF, DashboardExportMode.EntireDashboard, options);
		}
		public void ExportToPdf(string filePath) {
			ExportToPdf(filePath, PdfExportOptions);
		}
		public void ExportToPdf(string filePath, DashboardPdfExportOptions options) {
			PerformExport(filePath, null, DashboardExportFormat.PDF, DashboardExportMode.EntireDashboard, options);
		}
		public void ExportToImage(Stream stream) {
			ExportToImage(stream, ImageExportOptions);
		}
		public void ExportToImage(Stream stream, DashboardImageExportOptions options) {
			PerformExport(stream, null, DashboardExportFormat.Image, DashboardExportMode.EntireDashboard, options);
		}
		public void ExportToImage(string filePath) {
			ExportToImage(filePath, ImageExportOptions);
		}
		public void ExportToImage(string filePath, DashboardImageExportOptions options) {
			PerformExport(filePath, null, DashboardExportFormat.Image, DashboardExportMode.EntireDashboard, options);
		}
		public void ExportToExcel(Stream stream) {
			ExportToExcel(stream, ExcelExportOptions);
		}
		public void ExportToExcel(Stream stream, DashboardExcelExportOptions options) {
			PerformExport(stream, null, DashboardExportFormat.Excel, DashboardExportMode.EntireDashboard, options);
		}
		public void ExportToExcel(string filePath) {
			ExportToExcel(filePath, ExcelExportOptions);
		}
		public void ExportToExcel(string filePath, DashboardExcelExportOptions options) {
			PerformExport(filePath, null, DashboardExportFormat.Excel, DashboardExportMode.EntireDashboard, options);
		}
		/// <summary>
		/// Single-item exports pass the item name with SingleItem mode. The name selects which
		/// dashboard item is exported.
		/// </summary>
		public void ExportDashboardItemToPdf(string dashboardItemName, Stream stream) {
			ExportDashboardItemToPdf(dashboardItemName, stream, PdfExportOptions);
		}
		public void ExportDashboardItemToPdf(string dashboardItemName, Stream stream, DashboardPdfExportOptions options) {
			PerformExport(stream, dashboardItemName, DashboardExportFormat.PDF, DashboardExportMode.SingleItem, options);
		}
		public void ExportDashboardItemToPdf(string dashboardItemName, string filePath) {
			ExportDashboardItemToPdf(dashboardItemName, filePath, PdfExportOptions);
		}
		public void ExportDashboardItemToPdf(string dashboardItemName, string filePath, DashboardPdfExportOptions options) {
			PerformExport(filePath, dashboardItemName, DashboardExportFormat.PDF, DashboardExportMode.SingleItem, options);
		}
		public void ExportDashboardItemToImage(string dashboardItemName, Stream stream) {
			ExportDashboardItemToImage(dashboardItemName, stream, ImageExportOptions);
		}
		public void ExportDashboardItemToImage(string dashboardItemName, Stream stream, DashboardImageExportOptions options) {
			PerformExport(stream, dashboardItemName, DashboardExportFormat.Image, DashboardExportMode.SingleItem, options);
		}
		public void ExportDashboardItemToImage(string dashboardItemName, string filePath) {
			ExportDashboardItemToImage(dashboardItemName, filePath, ImageExportOptions);
		}
		public void ExportDashboardItemToImage(string dashboardItemName, string filePath, DashboardImageExportOptions options) {
			PerformExport(filePath, dashboardItemName, DashboardExportFormat.Image, DashboardExportMode.SingleItem, options);
		}
		public void ExportDashboardItemToExcel(string dashboardItemName, Stream stream) {
			ExportDashboardItemToExcel(dashboardItemName, stream, ExcelExportOptions);
		}
		public void ExportDashboardItemToExcel(string dashboardItemName, Stream stream, DashboardExcelExportOptions options) {
			PerformExport(stream, dashboardItemName, DashboardExportFormat.Excel, DashboardExportMode.SingleItem, options);
		}
		public void ExportDashboardItemToExcel(string dashboardItemName, string filePath) {
			ExportDashboardItemToExcel(dashboardItemName, filePath, ExcelExportOptions);
		}
		public void ExportDashboardItemToExcel(string dashboardItemName, string filePath, DashboardExcelExportOptions options) {
			PerformExport(filePath, dashboardItemName, DashboardExportFormat.Excel, DashboardExportMode.SingleItem, options);
		}
		/// <summary>
		/// Requires an assigned Dashboard, since DashboardViewModel is null otherwise. The
		/// control's rendered size is truncated to whole pixels, for example an ActualWidth of
		/// 800.6 becomes 800. Before the first layout pass both sizes are 0.
		/// </summary>
		void PerformExport(Stream stream, string itemName, DashboardExportFormat format, DashboardExportMode exportMode, IDashboardExportOptions options) {
			DashboardViewModel.PerformExport(stream, itemName, format, exportMode, options, (int)ActualWidth, (int)ActualHeight);
		}
		void PerformExport(string filePath, string itemName, DashboardExportFormat format, DashboardExportMode exportMode, IDashboardExportOptions options) {
			DashboardViewModel.PerformExport(filePath, itemName, format, exportMode, options, (int)ActualWidth, (int)ActualHeight);
		}
		/// <summary>
		/// Also requires an assigned Dashboard. The lookup by item name is left to the view model.
		/// </summary>
		public IPrintable GetPrintableComponent(string dashboardItemName) {
			return DashboardViewModel.GetPrintableComponent(dashboardItemName);
		}
		/// <summary>
		/// Passes the parameter list through unchanged.
		/// </summary>
		List<DevExpress.Data.IParameter> IServiceCustomParametersProvider.CustomizeParameters(string dashboardId, List<DevExpress.Data.IParameter> parameters) {
			return parameters;
		}
		/// <summary>
		/// A fresh args object is built for each call, and the return value is whatever the last
		/// handler left in CalculateAllTotals. Without a handler, the args object's initial value
		/// is returned.
		/// </summary>
		bool ICustomizeItemDataCalculationService.GetCalculateAllTotals(string dashboardId, string itemId) {
			ConfigureItemDataCalculationEventArgs args = new ConfigureItemDataCalculationEventArgs(itemId);
			if (ConfigureItemDataCalculation != null)
				ConfigureItemDataCalculation(this, args);
			return args.CalculateAllTotals;
		}
		TimeSpan IDataSourceLifeCycleConfigurator.GetRefreshTimeout(string dashboardId, string dataSourceId, string queryName, TimeSpan defaultRefreshTimeout) {
			return new TimeSpan(int.MaxValue);
		}
		void ICustomPaletteProvider.RequestCustomPalette(string dashboardId, CustomPaletteEventArgs eventArgs) {
			if (CustomPalette != null)
				CustomPalette(this, eventArgs);
		}
		/// <summary>
		/// The control acts as its own provider for most of these roles, so all of them raise the
		/// events declared here. No custom object data source fill service is supplied.
		/// </summary>
		IServiceDataConnectionParametersProvider IFillDataSourceEventsProvider.DataConnectionParametersProvider { get { return this; } }
		IObjectDataSourceCustomFillService IFillDataSourceEventsProvider.CustomObjectDataSourceFillService { get { return null; } }
		IDBSchemaProviderEx IFillDataSourceEventsProvider.DbSchemaProviderEx { get { return dbSchemaProvider; } }
		IServiceCustomParametersProvider IDataSourceKeyEventsProvider.CustomParametersProvider { get { return this; } }
		IDataSessionConsumer IDataSourceKeyEventsProvider.DataSessionConsumer { get { return this; } }
		IDataSourceLifeCycleConfigurator IDataEventsProvider.LifeCycleConfigurator { get { return this; } }
		ICustomPaletteProvider IDataServiceConfigurator.CustomPaletteProvider { get { return this; } }
		ICustomizeItemDataCalculationService IDataServiceConfigurator.CustomizeItemDataCalculationService { get { return this; } }
		IExportDocumentCustomizationService IDataServiceConfigurator.ExportDocumentCustomizationService { get { return this; } }
		IDashboardCustomizationService IDataServiceConfigurator.DashboardCustomizationService { get { return this; } }
		void IServiceDataConnectionParametersProvider.RaiseValidateCustomSql(string dashboardId, ValidateDashboardCustomSqlQueryEventArgs args) {
			if (ValidateCustomSqlQuery != null)
				ValidateCustomSqlQuery(this, args);
		}
		/// <summary>
		/// The incoming AllowLoading becomes the handler's starting value. The handler's final
		/// decision is returned but not written back to eventArgs. With no handler, the incoming
		/// value is returned as is.
		/// </summary>
		bool IServiceDataConnectionParametersProvider.RaiseCustomAssemblyLoading(string dashboardId, string dataSourceName, string dataSourceComponentName, BeforeLoadCustomAssemblyEventArgs eventArgs) {
			if (CustomAssemblyLoading != null) {
				var args = new DashboardCustomAssemblyLoadingEventArgs(dataSourceName, dataSourceComponentName, eventArgs.ContextName, eventArgs.AssemblyPath, eventArgs.AllowLoading);
				CustomAssemblyLoading(this, args);
				return args.AllowLoading;
			}
			else {
				return eventArgs.AllowLoading;
			}
		}
		/// <summary>
		/// Data starts as null, so null comes back when there is no handler or the handler assigns
		/// nothing.
		/// </summary>
		object IServiceDataConnectionParametersProvider.RaiseDataLoading(string dashboardId, string dataSourceComponentName, string dataSourceName) {
			if (DataLoading != null) {
				var args = new DataLoadingEventArgs(dataSourceComponentName, dataSourceName) { Data = null };
				DataLoading(this, args);
				return args.Data;
			}
			return null;
		}
		/// <summary>
		/// A handler can swap the connection parameters by replacing ConnectionParameters on the
		/// args. Without a handler, the incoming parameters are returned unchanged.
		/// </summary>
		DataConnectionParametersBase IServiceDataConnectionParametersProvider.RaiseConfigureDataConnection(string dashboardId, string connectionName, string dataSourceName, DataConnectionParametersBase parameters) {
			if (ConfigureDataConnection != null) {
				var args = new ConfigureDataConnectionEventArgs(connectionName, parameters);
				ConfigureDataConnection(this, args);
				return args.ConnectionParameters;
			}
			return parameters;
		}
		/// <summary>
		/// Handlers work on a copy seeded with the incoming Handled and Cancel flags. Their results
		/// for Handled, Cancel and ConnectionParameters are then written back onto the caller's
		/// args, so the caller sees the decisions. The return value is args.ConnectionParameters,
		/// which is the original parameters when no handler is attached.
		/// </summary>
		DataConnectionParametersBase IServiceDataConnectionParametersProvider.RaiseHandleConnectionError(string dashboardId, string dataSourceName, ConnectionErrorEventArgs args) {
			DataConnectionParametersBase defaultParameters = args.ConnectionParameters;
			if (ConnectionError != null) {
				var connectionErrorEventArgs = new ConnectionErrorEventArgs(args.ConnectionName, defaultParameters, args.Exception) { Handled = args.Handled, Cancel = args.Cancel };
				ConnectionError(this, connectionErrorEventArgs);
				args.Handled = connectionErrorEventArgs.Handled;
				args.Cancel = connectionErrorEventArgs.Cancel;
				args.ConnectionParameters = connectionErrorEventArgs.ConnectionParameters;
			}
			return args.ConnectionParameters;
		}
		/// <summary>
		/// Returns null when no dashboard is assigned. Otherwise the data source is looked up by
		/// component name in the current dashboard. The incoming filter is the starting value, so
		/// it is returned unchanged unless a handler replaces FilterExpression.
		/// </summary>
		CriteriaOperator IServiceDataConnectionParametersProvider.RaiseCustomFilterExpression(string dashboardId, DevExpress.DataAccess.CustomFilterExpressionEventArgs eventArgs) {
			if (dashboardViewModelXpf != null) {
				var args = new DashboardCustomFilterExpressionEventArgs(dashboardViewModelXpf.XpfDataService.Dashboard.DataSources[eventArgs.DataSourceComponentName], eventArgs.TableName) { FilterExpression = eventArgs.FilterExpression };
				if (CustomFilterExpression != null)
					CustomFilterExpression(this, args);
				return args.FilterExpression;
			}
			else {
				return null;
			}
		}
		void IServiceDataConnectionParametersProvider.RaiseDataLoadingError(string dashboardId, DataLoadingErrorEventArgs eventArgs) {
			if (DataLoadingError != null)
				DataLoadingError(this, eventArgs);
		}
		void IServiceDataConnectionParametersProvider.RaiseExcelDataSourceBeforeFill(string dashboardId, string dataSourceComponentName, string dataSourceName, BeforeFillEventArgs e) {
			if (BeforeFill != null)
				BeforeFill(this, e);
		}
		/// <summary>
		/// The id is a constant, so every instance of this control reports the same data session
		/// id.
		/// </summary>
		string IDataSessionConsumer.GetDataSessionId() {
			return XpfSessionId;
		}
		void IExportDocumentCustomizationService.OnCustomExport(string dashboardId, CustomExportEventArgs args) {
			if (CustomExport != null)
				CustomExport(this, args);
		}
		void IExportDocumentCustomizationService.OnCustomizeExportDocument(string dashboardId, CustomizeExportDocumentEventArgs args) {
			if (CustomizeExportDocument != null)
				CustomizeExportDocument(this, args);
		}
		void IExportDocumentCustomizationService.OnBeforeExportDocument(string dashboardId, BeforeExportDocumentEventArgs args) {
			if (BeforeExportDocument != null)
				BeforeExportDocument(this, args);
		}
		/// <summary>
		/// The three customization calls forward to the service supplied through
		/// SetDashboardCustomizationService and do nothing while none is set.
		/// </summary>
		void IDashboardCustomizationService.CustomizeDataSourceOnDataRequest(CustomizeDataSourceEventArgs args) {
			if (dashboardCustomizationService != null)
				dashboardCustomizationService.CustomizeDataSourceOnDataRequest(args);
		}
		void IDashboardCustomizationService.CustomizeFieldList(CustomizeFieldListEventArgs fieldListEventArgs) {
			if (dashboardCustomizationService != null)
				dashboardCustomizationService.CustomizeFieldList(fieldListEventArgs);
		}
		void IDashboardCustomizationService.CustomizeDashboardItemOnDataRequest(CustomizeDashboardItemEventArgs args) {
			if (dashboardCustomizationService != null)
				dashboardCustomizationService.CustomizeDashboardItemOnDataRequest(args);
		}
		void IDashboardCustomizationProvider.SetDashboardCustomizationService(IDashboardCustomizationService customizationService) {
			this.dashboardCustomizationService = customizationService;
		}
		public static readonly DependencyProperty DashboardProperty;
		public static readonly DependencyProperty DashboardSourceProperty;
	}
}
