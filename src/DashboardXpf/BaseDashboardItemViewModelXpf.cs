/*
 * Base view model for one dashboard item in the WPF viewer. It holds the item's name, its current
 * DashboardItemViewModel and, for data-bound items, an interactivity controller that keeps master
 * filter, drill-down and element selection state. Initialize creates the controller and then calls
 * Update. LoadData packs the item state and the master items' states into an XpfItemState for
 * LoadDataCore. OnLoadData applies the result and posts the subclass work to the dashboard
 * control's dispatcher. Controller callbacks come in through IInteractivityClient and go out as
 * the Changed event with a reason.
 */
namespace DevExpress.DashboardXpf {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using DevExpress.DashboardCommon;
    using DevExpress.DashboardCommon.Printing;
    using DevExpress.DashboardCommon.Native;
    using DevExpress.DashboardCommon.Native.DashboardRestfulService;
    using DevExpress.DashboardCommon.ViewerData;
    using DevExpress.DashboardCommon.ViewModel;
    using DevExpress.Mvvm;
    using DevExpress.Mvvm.DataAnnotations;
    using DevExpress.Mvvm.POCO;
    using DevExpress.DashboardCommon.Viewer;
    using DevExpress.Xpf.Core.Native;


    public abstract class BaseDashboardItemViewModelXpf : BaseViewModelXpf, IDashboardItemViewModelXpf, IInteractivityClient, IDashboardInteractivityItem {
        public const string ItemViewModelPropertyName = "ItemViewModel";
        private InteractivityControllerBase interactivityController;
        readonly string itemName;
        /// <summary>
        /// Built in the constructor with a condition that reads IsLoading. Selections pushed by the
        /// controller go through it, and OnLoadDataInternal calls Perform after clearing IsLoading.
        /// </summary>
        protected PostponedAction SetSelectionAction { get; set; }
        /// <summary>
        /// Copied from the DataDashboardItem in Update. It stays at its default for items that are
        /// not data items.
        /// </summary>
        DashboardItemMasterFilterMode masterFilterMode;
        EventHandler<ViewModelChangeEventArgs> changed;
        EventHandler onLoaded;
        public abstract DashboardItemType ItemType { get; }
        public abstract DashboardLayoutItem CreateLayoutItem();
        public bool IsMultiSelectButtonVisible { get { return false; } }
        /// <summary>
        /// These flags read the controller and return false when there is none, which is the case
        /// when Initialize got a non-data item.
        /// </summary>
        public bool IsClearMasterFilterButtonVisible { get { return interactivityController != null ? interactivityController.IsClearMasterFilterButtonVisible : false; } }
        public bool IsDrillUpButtonVisible { get { return interactivityController != null ? interactivityController.IsDrillUpButtonVisible : false; } }
        public bool IsSelectElementButtonVisible { get { return interactivityController != null ? interactivityController.IsSelectElementButtonVisible : false; } }
        public virtual bool IsInitialExtentButtonVisible { get { return false; } }
        /// <summary>
        /// True only when a subclass supplies at least one period name. The base returns null, so
        /// the selector is hidden by default.
        /// </summary>
        public bool IsDateTimePeriodVisible { get { return DateTimePeriodNames != null && DateTimePeriodNames.Length > 0; } }
        public virtual bool IsLoading { get; set; }
        public virtual bool IsLoaded { get; set; }
        public string DashboardItemName { get { return itemName; } }
        /// <summary>
        /// Ties change notification for ShowCaption and Caption to ItemViewModel, since both read
        /// straight through it.
        /// </summary>
        [DependsOnProperties(ItemViewModelPropertyName)]
        public virtual bool ShowCaption { get { return ItemViewModel.ShowCaption; } }
        [DependsOnProperties(ItemViewModelPropertyName)]
        public string Caption { get { return ItemViewModel.Caption; } }
        public DashboardItemState ItemState { get { return interactivityController != null ? interactivityController.ItemState : null; } }
        public virtual DashboardItemViewModel ItemViewModel { get; set; }
        public bool IsInteractivityEnabled { get { return interactivityController != null ? interactivityController.IsInteractivityEnabled : false; } }
        /// <summary>
        /// Single master filter mode counts as a selection whatever the state holds. Otherwise a
        /// selection exists when the state has at least one master filter value or a non-empty
        /// range filter. With no controller in a non-Single mode the result is false.
        /// </summary>
        public bool HasSelection {
            get {
                if(masterFilterMode == DashboardItemMasterFilterMode.Single)
                    return true;
                var state = ItemState;
                if(state == null)
                    return false;
                return state.MasterFilterValues.Count > 0 || !state.RangeFilterState.IsEmpty;
            }
        }
        /// <summary>
        /// Resolved on each access from the parent set in the constructor. Exports and OnLoadData
        /// dereference it without a null check.
        /// </summary>
        public BaseDashboardViewModelXpf DashboardViewModel { get { return this.GetParentViewModel<BaseDashboardViewModelXpf>(); } }
        public virtual string[] DateTimePeriodNames { get { return null; } }
        public virtual object DateTimePeriodSelectedItem { get; set; }
        /// <summary>
        /// Axis names handed to the interactivity controller. Subclasses with other axes override
        /// this.
        /// </summary>
        protected virtual string[] TargetAxis { get { return new[] { "Default" }; } }
        protected DashboardItemMasterFilterMode MasterFilterMode { get { return masterFilterMode; } }
        public event EventHandler<ViewModelChangeEventArgs> Changed { add { changed += value; } remove { changed -= value; } }
        public event EventHandler OnLoaded { add { onLoaded += value; } remove { onLoaded -= value; } }
        protected BaseDashboardItemViewModelXpf(object parent, string itemName) {
            this.SetParentViewModel(parent);
            this.itemName = itemName;
            SetSelectionAction = new PostponedAction(() => IsLoading);
        }
        public bool CanClearMasterFilter() { return interactivityController != null ? interactivityController.IsClearMasterFilterButtonEnabled : false; }
        public bool CanDrillUp() { return interactivityController != null ? interactivityController.IsDrillUpButtonEnabled : false; }
        public bool CanMultiSelect(object arg) { return interactivityController != null ? interactivityController.IsMultiSelectButtonEnabled : false; }
        public virtual bool CanInitialExtent() { return true; }
        /// <summary>
        /// The subclass hook runs before the controller clears its master filter.
        /// </summary>
        public void ClearMasterFilter() {
            OnClearMasterFilter();
            ClearMasterFilterValues();
        }
        public virtual void InitialExtent() {
        }
        public void DrillUp() {
            if(interactivityController != null)
                interactivityController.DrillUp();
        }
        public void MultiSelect(object arg) {
            OnMultiSelect();
            if(interactivityController != null)
                interactivityController.MultiSelect();
        }
        /// <summary>
        /// The command argument must be a string element name; any other non-null type fails at the
        /// cast.
        /// </summary>
        public void SelectElement(object arg) {
            if(interactivityController != null)
                interactivityController.SelectElement((string)arg);
        }
        public void SelectDateTimePeriod(object arg) {
            SelectDateTimePeriodInternal((string)arg);
        }
        /// <summary>
        /// Whole-dashboard exports use the dashboard title as caption. The item exports below use
        /// this item's Caption and SingleItem mode.
        /// </summary>
        public void ExportDashboardToPdf() {
            PerformExport(DashboardExportFormat.Pdf, new DashboardPdfExportOptions(), DashboardExportMode.EntireDashboard, DashboardViewModel.Title.Title);
        }
        public void ExportDashboardToImage() {
            PerformExport(DashboardExportFormat.Image, new DashboardImageExportOptions(), DashboardExportMode.EntireDashboard, DashboardViewModel.Title.Title);
        }
        public void ExportDashboardToExcel() {
            PerformExport(DashboardExportFormat.Excel, new DashboardExcelExportOptions(), DashboardExportMode.EntireDashboard, DashboardViewModel.Title.Title);
        }
        public void ExportToPdf() {
            PerformExport(DashboardExportFormat.Pdf, new DashboardPdfExportOptions(), DashboardExportMode.SingleItem, Caption);
        }
        public void ExportToImage() {
            PerformExport(DashboardExportFormat.Image, new DashboardImageExportOptions(), DashboardExportMode.SingleItem, Caption);
        }
        public void ExportToExcel() {
            PerformExport(DashboardExportFormat.Excel, new DashboardExcelExportOptions(), DashboardExportMode.SingleItem, Caption);
        }
        /// <summary>
        /// Export needs the item's laid-out size from ILayoutItemSizeService, truncated to whole
        /// pixels (320.7 becomes 320). If no such service is registered, nothing is exported.
        /// </summary>
        void PerformExport(DashboardExportFormat format, IDashboardExportOptions options, DashboardExportMode exportMode, string caption) {
            var service = this.GetService<ILayoutItemSizeService>();
            if(service != null)
                DashboardViewModel.PerformExport(itemName, format, exportMode, options, caption, (int)service.ActualWidth, (int)service.ActualHeight);
        }
        /// <summary>
        /// Replaces ItemViewModel with a fresh one on every call. The master filter mode is
        /// refreshed only for data items, so a non-data item keeps the previous mode.
        /// </summary>
        public virtual void Update(XpfItemModel itemModel) {
            DashboardItem item = itemModel.DashboardItem;
            ItemViewModel = item.CreateViewModel();
            var dataDashboardItem = item as DataDashboardItem;
            if(dataDashboardItem != null)
                this.masterFilterMode = dataDashboardItem.MasterFilterMode;
        }
        /// <summary>
        /// The controller is created before Update runs, and only for data items. A later call
        /// replaces it.
        /// </summary>
        public void Initialize(XpfItemModel itemModel) {
            DataDashboardItem dataDashboardItem = itemModel.DashboardItem as DataDashboardItem;
            if (dataDashboardItem != null)
                interactivityController = CreateInteractivityController(dataDashboardItem);
            Update(itemModel);
        }
        /// <summary>
        /// Combines this item's current state with the master items' states and defers to
        /// LoadDataCore, which returns null in this class.
        /// </summary>
        public DashboardItemDataInfo LoadData(List<DashboardItemState> masterItemsStates) {
            return LoadDataCore(GetXpfState(masterItemsStates));
        }
        /// <summary>
        /// A null result leaves everything as is and just reports the current state. Otherwise
        /// ItemViewModel and the controller are updated at once, while OnDataLoaded and the loading
        /// flags run later on the UI dispatcher. The returned state therefore reflects the
        /// controller after it saw the new data, but before the subclass has handled it.
        /// </summary>
        public DashboardItemState OnLoadData(DashboardItemDataInfo dataInfo) {
            if(dataInfo == null)
                return ItemState;
            this.ItemViewModel = dataInfo.ViewModel;
            if(interactivityController != null)
                interactivityController.OnDataLoaded(dataInfo.MDData);
            DashboardViewModel.DashboardControl.Dispatcher.BeginInvoke((Action<DashboardItemDataInfo>)(x => { OnLoadDataInternal(x); }), new object[] { dataInfo });
            return ItemState;
        }
        /// <summary>
        /// Order matters here. The subclass consumes the data first, and IsLoading is cleared
        /// before the postponed selection action is performed. OnLoaded fires last, after both.
        /// </summary>
        protected void OnLoadDataInternal(DashboardItemDataInfo dataInfo) {
            OnDataLoaded(dataInfo);
            this.IsLoading = false;
            this.IsLoaded = true;
            SetSelectionAction.Perform();
            if(onLoaded != null)
                onLoaded(this, EventArgs.Empty);
        }
        protected XpfItemState GetXpfState(List<DashboardItemState> masterItemsStates) {
            return new XpfItemState(itemName, ItemState, masterItemsStates);
        }
        protected virtual InteractivityControllerBase CreateInteractivityController(DataDashboardItem dataDashboardItem) {
            return new InteractivityController(TargetAxis, this, dataDashboardItem);
        }
        /// <summary>
        /// The base hooks do nothing. A null from LoadDataCore makes OnLoadData skip the update.
        /// </summary>
        protected virtual DashboardItemDataInfo LoadDataCore(XpfItemState state) { return null; }
        protected virtual void OnDataLoaded(DashboardItemDataInfo result) { }
        protected virtual void OnMultiSelect() { }
        protected virtual void OnClearMasterFilter() { }
        protected virtual void SelectDateTimePeriodInternal(string name) { }

        protected void ClearMasterFilterValues() {
            if(interactivityController != null)
                interactivityController.ClearMasterFilter();
        }
        protected bool CheckMouseButtonEventArgs(MouseButtonEventArgs args) {
            return args.ChangedButton == MouseButton.Left;
        }
        /// <summary>
        /// A null or empty tuple list is dropped before it reaches the controller.
        /// </summary>
        protected virtual void ProcessMouseClick(IList<AxisPointTuple> axisPointTuples) {
            if(axisPointTuples == null || !axisPointTuples.Any())
                return;
            if(interactivityController != null)
                interactivityController.ProcessMouseClick(axisPointTuples);
        }
        /// <summary>
        /// Double clicks are forwarded only for the left mouse button.
        /// </summary>
        protected void ProcessMouseDoubleClick(MouseButtonEventArgs args, AxisPointTuple axisPointTuple) {
            if(interactivityController != null && args.ChangedButton == MouseButton.Left)
                interactivityController.ProcessMouseDoubleClick(axisPointTuple);
        }
        protected void ProcessKeyDown(KeyEventArgs e) {
            interactivityController.KeyDown(e);
        }
        protected void ProcessKeyUp(KeyEventArgs e) {
           interactivityController.KeyUp(e);
        }
        /// <summary>
        /// Returns null, not an empty dictionary, when there is no controller.
        /// </summary>
        protected Dictionary<string, System.Collections.IList> GetDrillDownState() {
            return interactivityController != null ? interactivityController.GetDrillDownState() : null;
        }
        protected virtual void SetSelection(List<AxisPointTuple> values) {
        }

        /// <summary>
        /// Selection from the controller is not applied directly. It is routed through
        /// SetSelectionAction, whose condition is IsLoading.
        /// </summary>
        void IInteractivityClient.SetSelection(List<AxisPointTuple> values) {
            SetSelectionAction.PerformPostpone(() => SetSelection(values));
        }
        /// <summary>
        /// Suppressed while a load is in progress, so no MasterFilterSet change is raised during
        /// loading.
        /// </summary>
        void IInteractivityClient.RaiseMasterFilterSet() {
            if(IsLoading)
                return;
            RaiseChanged(ViewModelChangeReason.MasterFilterSet);
        }
        /// <summary>
        /// Pushes an empty selection straight to SetSelection, bypassing the postponed action, and
        /// only then raises the change.
        /// </summary>
        void IInteractivityClient.RaiseMasterClear() {
            SetSelection(new List<AxisPointTuple>());
            RaiseChanged(ViewModelChangeReason.MasterFilterCleared);
        }
        void IInteractivityClient.RaiseDrillDown() {
            RaiseChanged(ViewModelChangeReason.DrillDownPerformed);
        }
        void IInteractivityClient.RaiseDrillUp() {
            RaiseChanged(ViewModelChangeReason.DrillUpPerformed);
        }
        void IInteractivityClient.RaiseElementSelect() {
            RaiseChanged(ViewModelChangeReason.SelectedElement);
        }
        /// <summary>
        /// Gives an empty list rather than null when there is no controller.
        /// </summary>
        IList<DimensionFilterValues> IDashboardInteractivityItem.GetMasterFilterValues() {
            if(interactivityController == null)
                return new List<DimensionFilterValues>();
            return interactivityController.GetMasterFilterValues();
        }
        /// <summary>
        /// Each event carries this item's name so a listener can tell which item changed.
        /// </summary>
        protected void RaiseChanged(ViewModelChangeReason reason) {
           if(changed != null)
                changed(this, new ViewModelChangeEventArgs(itemName, reason));
        }
    }
}
