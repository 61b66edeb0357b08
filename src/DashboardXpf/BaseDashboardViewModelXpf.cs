/*
 * Builds the view model for a whole dashboard from an XPFService: the constructor registers
 * services, walks the layout tree to create one item view model per named node, and keeps the
 * non-group item view models in a dictionary keyed by item name. That dictionary is the shared
 * state read by printing, export, the title's master-filter values and the dependency controller.
 * Export gathers parameter values and every item's state into a DashboardState and passes it to
 * the data service; the file and dialog overloads both end in the stream overload.
 */
using System;
using System.Collections.Generic;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Native;
using DevExpress.DashboardCommon.Native.DashboardRestfulService;
using DevExpress.DashboardExport;
using DevExpress.DashboardWpf.Internal;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using DevExpress.Mvvm.UI;
using DevExpress.DashboardWpf;
using System.Linq;
using DevExpress.XtraPrinting;
using DevExpress.DashboardCommon.Printing;
using System.IO;
using Microsoft.Win32;
using DevExpress.DashboardXpf.Internal;
namespace DevExpress.DashboardXpf {
    /// <summary>
    /// XpfDataService resolves IDashboardService from the service container on every access, so it
    /// works only after a DashboardService has been registered, as the derived constructor does
    /// first.
    /// </summary>
    public abstract class BaseViewModelXpf : ViewModelBase {
        public virtual IDispatcherService DispatcherService { get { return null; } }
        public XPFService XpfDataService { get { return DashboardService.DataService; } }
        IDashboardService DashboardService { get { return this.GetRequiredService<IDashboardService>(); } }
    }
    public abstract class BaseDashboardViewModelXpf : BaseViewModelXpf, IBaseDashboardViewModel {
        public static readonly string TitlePropertyName = "Title";
        /// <summary>
        /// Holds only non-group item view models, keyed by item name; a repeated name overwrites
        /// the earlier entry. IsLoaded, export, printing and master-filter gathering all read this
        /// dictionary.
        /// </summary>
        protected readonly Dictionary<string, IDashboardInteractivityItem> viewModels = new Dictionary<string, IDashboardInteractivityItem>();
        readonly DashboardDependencyController dependencyController;
        DevExpress.Mvvm.BindableBase IBaseDashboardViewModel.Title { get { return Title; } }
        IDashboardItemWrapper IBaseDashboardViewModel.Layout { get { return Layout; } }
 
        public virtual DashboardTitleViewModelXpf Title { get; protected set; }
        public virtual bool AllowPrintDashboardItems { get; set; }
        internal DashboardItemWrapper Layout { get; private set; }
        protected internal DashboardControl DashboardControl { get; set; }
        /// <summary>
        /// With an empty dictionary, for example a dashboard made only of groups, All returns true.
        /// </summary>
        internal bool IsLoaded { get { return viewModels.Values.All(x => x.IsLoaded); } }
        protected BaseDashboardViewModelXpf(XPFService dataService) {
            // Registration must come first: Title creation and CreateLayout, through
            // CreateViewModel, both read XpfDataService, which needs the registered
            // DashboardService.
            ServiceContainer.RegisterService(new DashboardService(dataService));
            ServiceContainer.RegisterService(new DispatcherService());
            Layout = CreateLayout(dataService.GetLayout());
            Title = ViewModelSource.Create(() => new DashboardTitleViewModelXpf(this, XpfDataService.Dashboard.CreateTitleViewModel()));
            // CreateLayout has already filled viewModels by the time the dependency controller is
            // given the dictionary.
            dependencyController = new DashboardDependencyController(dataService, viewModels, this);
            dependencyController.OnLoaded += OnDependencyControllerLoaded;
        }
        public void UpdateDependencyController() {
            dependencyController.UpdateData();
        }
        /// <summary>
        /// Sends only the named item's state, so the printout reflects that item alone; a name
        /// missing from viewModels, such as a group's, makes the indexer throw
        /// KeyNotFoundException, and a null state leaves the DashboardState empty.
        /// </summary>
        public IPrintable GetPrintableComponent(string dashboardItemName) {
            DashboardState dashboardState = new DashboardState();
            DashboardItemState state = viewModels[dashboardItemName].ItemState;
            if(state != null) dashboardState.Items.Add(state);
            return XpfDataService.GetPrintableComponent(dashboardItemName, dashboardState);
        }
        public void PerformExport(Stream stream, string itemName, DashboardExportFormat format, DashboardExportMode exportMode, IDashboardExportOptions options, int width, int height) {
            DashboardState dashboardState = new DashboardState();
            // Parameters are copied by name, value and type, so the export uses their current
            // values.
            foreach(DashboardParameter parameter in XpfDataService.Dashboard.Parameters) {
                dashboardState.Parameters.Add(new DashboardParameterState(parameter.Name, parameter.Value, parameter.Type));
            }
            // For a whole-dashboard export the on-screen size replaces the given size, truncated
            // by the cast (1023.7 becomes 1023); without a DashboardControl, or in item mode, the
            // passed width and height are used.
            if(exportMode == DashboardExportMode.EntireDashboard && DashboardControl != null) {
                width = (int)DashboardControl.ActualWidth;
                height = (int)DashboardControl.ActualHeight;
            }
            // States of all items go in, not only itemName's, so a single-item export still sees
            // the other items' current state.
            foreach(IDashboardInteractivityItem item in viewModels.Values)
                FillDashboardItemState(dashboardState, item);
            XpfDataService.PerformExport(stream, itemName, DashboardExport.ExportHelper.ConvertToExportFormat(format), exportMode, dashboardState, options, width, height);
        }
        public void PerformExport(string filePath, string itemName, DashboardExportFormat format, DashboardExportMode exportMode, IDashboardExportOptions options, int width, int height) {
            // FileMode.Create truncates an existing file at this path.
            FileStream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite);
            try {
                PerformExport(fileStream, itemName, format, exportMode, options, width, height);
                fileStream.Close();
            } catch {
                fileStream.Close();
                File.Delete(filePath);
                throw;
            }
        }
        public void PerformExport(string itemName, DashboardExportFormat format, DashboardExportMode exportMode, IDashboardExportOptions options, string caption, int width, int height) {
            // The dialog filter is built from the format and the options' image, PDF and Excel
            // settings, so options must not be null.
            SaveFileDialog saveFileDialog = new SaveFileDialog() { FileName = caption, Filter = FileFiltersBase.GetFileFilters(format, options.ImageOptions, options.PdfOptions, options.ExcelOptions) };
            bool? result = saveFileDialog.ShowDialog();
            // ShowDialog returns null or false on cancel; only an explicit true starts the export.
            if(result.HasValue && result.Value)
                PerformExport(saveFileDialog.FileName, itemName, format, exportMode, options, width, height);
        }
        /// <summary>
        /// Flattens every item's DimensionFilterValues into one list, in dictionary enumeration
        /// order; items with no filter values add nothing.
        /// </summary>
        internal IList<TitleMasterFilterValue> GetMasterFilterValues() {
            List<TitleMasterFilterValue> filterValues = new List<TitleMasterFilterValue>();
            foreach(IDashboardInteractivityItem item in viewModels.Values)
                foreach(DimensionFilterValues dfv in item.GetMasterFilterValues())
                    filterValues.Add(new TitleMasterFilterValue(dfv));
            return filterValues;
        }
        /// <summary>
        /// Chooses the view model class from the item model's ItemType string; chart, scatter chart
        /// and pie also receive the DashboardItem, and the four map types share
        /// MapItemViewModelXpf.
        /// </summary>
        protected virtual IDashboardItemViewModelXpf CreateViewModel(string itemName) {
            XpfItemModel itemModel = XpfDataService.GetItemModel(itemName);
            var viewModelType = itemModel.ItemType;
            BaseDashboardItemViewModelXpf viewModel;
            switch(viewModelType) {
                case "GROUP":
                    viewModel = ViewModelSource.Create(() => new GroupViewModelXpf(this, itemName));
                    break;
                case "TEXT":
                    viewModel = ViewModelSource.Create(() => new TextBoxItemViewModelXpf(this, itemName));
                    break;
                case "IMAGE":
                    viewModel = ViewModelSource.Create(() => new ImageItemViewModelXpf(this, itemName));
                    break;
                case "BOUNDIMAGE":
                    viewModel = ViewModelSource.Create(() => new BoundImageItemViewModelXpf(this, itemName));
                    break;
                case "GRID":
                    viewModel = ViewModelSource.Create(() => new GridItemViewModelXpf(this, itemName));
                    break;
                case "CHART":
                    viewModel = ViewModelSource.Create(() => new ChartItemViewModelXpf(this, itemName, itemModel.DashboardItem));
                    break;
                case "SCATTERCHART":
                    viewModel = ViewModelSource.Create(() => new ScatterChartItemViewModelXpf(this, itemName, itemModel.DashboardItem));
                    break;
                case "COMBOBOX" :
                    viewModel = ViewModelSource.Create(() => new ComboBoxDashboardItemViewModelXpf(this, itemName));
                    break;
                case "LISTBOX" :
                    viewModel = ViewModelSource.Create(() => new ListBoxDashboardItemViewModelXpf(this, itemName));
                    break;
                case "TREEVIEW" :
                    viewModel = ViewModelSource.Create(() => new TreeViewDashboardItemViewModelXpf(this, itemName));
                    break;
                case "RANGEFILTER":
                    viewModel = ViewModelSource.Create(() => new RangeItemViewModelXpf(this, itemName));
                    break;
                case "TREEMAP":
                    viewModel = ViewModelSource.Create(() => new TreemapItemViewModelXpf(this, itemName));
                    break;
                case "CARD":
                    viewModel = ViewModelSource.Create(() => new CardItemViewModelXpf(this, itemName));
                    break;
                case "GAUGE":
                    viewModel = ViewModelSource.Create(() => new GaugeItemViewModelXpf(this, itemName));
                    break;
                case "PIVOT" :
                    viewModel = ViewModelSource.Create(() => new PivotItemViewModelXpf(this, itemName));
                    break;
                case "CHOROPLETHMAP":
                case "GEOPOINTMAP":
                case "BUBBLEMAP":
                case "PIEMAP":
                    viewModel = ViewModelSource.Create(() => new MapItemViewModelXpf(this, itemName));
                    break;
                case "PIE":
                    viewModel = ViewModelSource.Create(() => new PieItemViewModelXpf(this, itemName, itemModel.DashboardItem));
                    break;
                default:
                    // Any unrecognised type falls back to CustomItemViewModelXpf, created with new
                    // rather than through ViewModelSource.
                    viewModel = new CustomItemViewModelXpf(this, itemName);
                    break;
            }
            // The view model is stored before Initialize runs; groups are left out of viewModels
            // but still returned for the layout.
            if(itemModel.ItemType != "GROUP") viewModels[itemName] = viewModel;
            viewModel.Initialize(itemModel);
            return viewModel;
        }
        void OnDependencyControllerLoaded(object sender, EventArgs e) {
            // Each time the dependency controller reports it has loaded, the title refreshes its
            // filter values.
            Title.UpdateFilterValues();
        }
        void FillDashboardItemState(DashboardState dashboardState, IDashboardInteractivityItem viewModel) {
            DashboardItemState state = viewModel.ItemState;
            // Items without state add nothing, so the DashboardState carries entries only for
            // items that report one.
            if(state != null) 
                dashboardState.Items.Add(state);
            
        }
        /// <summary>
        /// Recursive, depth-first: a node with a non-empty item name gets a view model, and a group
        /// node then appends wrappers for its children in ChildNodes order, so the wrapper tree
        /// mirrors the layout tree. A node can be both named and a group, receiving a view model
        /// and children.
        /// </summary>
        DashboardItemWrapper CreateLayout(IDashboardLayoutNode layoutNode) {
            DashboardItemWrapper layout = new DashboardItemWrapper {
                DashboardLayoutNode = layoutNode
            };
            if(!string.IsNullOrEmpty(layoutNode.DashboardItemName))
                layout.ViewModel = CreateViewModel(layoutNode.DashboardItemName);
            if(layoutNode.IsGroup) {
                foreach(IDashboardLayoutNode childNode in layoutNode.ChildNodes) {
                    layout.AddChild(CreateLayout(childNode));
                }
            }
            return layout;
        }
    }
}
