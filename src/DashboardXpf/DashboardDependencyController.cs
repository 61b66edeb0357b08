/*
 * Keeps dashboard items in sync when one item's filter, selection or drill state changes. It
 * builds two maps from the dashboard layout: each item to its master filter items, and each master
 * to the items it affects. Change events from item view models add entries to a pending
 * item-to-masters map. UpdateData swaps that map out and hands it to an AsyncLoader, along with
 * the current states of the masters. Each new load cancels the load before it.
 */
namespace DevExpress.DashboardXpf {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Windows.Input;
    using DevExpress.DashboardCommon;
    using DevExpress.DashboardCommon.Native.DashboardRestfulService;
    using DevExpress.DashboardWpf;
    using DevExpress.Mvvm;
    using DevExpress.Mvvm.Native;

    public class DashboardDependencyController {

        /// <summary>
        /// The full graphs are built once in the constructor and never change; ItemToMaster holds
        /// only what is waiting for the next load.
        /// </summary>
        readonly Dictionary<string, IList<string>> itemToMasterGraph = new Dictionary<string, IList<string>>();
        readonly Dictionary<string, IList<string>> masterToItemGraph = new Dictionary<string, IList<string>>();
        protected Dictionary<string, IList<string>> ItemToMasterGraph { get { return itemToMasterGraph; } }
        protected Dictionary<string, IList<string>> MasterToItemGraph { get { return masterToItemGraph; } }

        public BaseDashboardViewModelXpf ViewModel { get; private set; }
        readonly Dictionary<string, IDashboardInteractivityItem> viewModels;
        readonly IXPFService dataService;
        readonly Dashboard dashboard;
        public event EventHandler OnLoaded;
        CancellationTokenSource cancellationTokenSource;

        public DashboardDependencyController(IXPFService dataService, Dictionary<string, IDashboardInteractivityItem> viewModels, BaseDashboardViewModelXpf mainViewModel) {
            ViewModel = mainViewModel;
            this.dataService = dataService;
            this.viewModels = viewModels;
            this.dashboard = dataService.Dashboard;
            foreach(KeyValuePair<string, IDashboardInteractivityItem> pair in viewModels) {
                string itemName = pair.Key;
                itemToMasterGraph.Add(itemName, GetMasterFilterItems(itemName));
                masterToItemGraph.Add(itemName, GetAffectedItems(itemName));

                pair.Value.Changed += OnItemChanged;
                pair.Value.OnLoaded += OnItemLoaded;
            }
            // ItemToMaster has to exist before InvalidateAllItems, which writes into it.
            this.ItemToMaster = new Dictionary<string, IList<string>>();
            InvalidateAllItems();
        }
        Dictionary<string, IList<string>> ItemToMaster {
            get;
            set;
        }
        /// <summary>
        /// Two items that each list the other as a master would form a cycle that AsyncLoader
        /// cannot order. The dependency on the other item is dropped unless MasterItemHasSelection
        /// keeps it. For example, with neither item selected and A placed before B, A drops B and B
        /// keeps A, so A loads first.
        /// </summary>
        public void InvalidateAllItems() {
            foreach(KeyValuePair<string, IList<string>> keyValue in itemToMasterGraph) {
                string itemName = keyValue.Key;
                IList<string> masterItems = new List<string>(keyValue.Value);
                foreach(string masterItemName in keyValue.Value)
                    if(itemToMasterGraph.ContainsKey(masterItemName))
                        if(itemToMasterGraph[masterItemName].Contains(itemName) && !MasterItemHasSelection(itemName, masterItemName))
                            masterItems.Remove(masterItemName);

                ItemToMaster[itemName] = masterItems;
            }
            InvalidateDashboardControl();
        }
        void InvalidateDashboardControl() {
            ViewModel.With(x => x.DashboardControl).Do(x => {
                x.InvalidateVisual();
                x.Add(() => UpdateData());
            });
        }
        protected virtual void LoadData(Dictionary<string, IList<string>> itemToMasterGraph, Dictionary<string, IEnumerable<DashboardItemState>> initialStates) {
            // Each load cancels the one before it, so a late result of that load can't overwrite
            // newer data.
            if(cancellationTokenSource != null) {
                cancellationTokenSource.Cancel();
                cancellationTokenSource.Dispose();
            }
            // The new token belongs only to this load; the next LoadData call cancels it.
            cancellationTokenSource = new CancellationTokenSource();
            Func<string, IDashboardInteractivityItem> getItem = itemName => viewModels[itemName];
            new AsyncLoader().Load(itemToMasterGraph, initialStates, getItem, cancellationTokenSource.Token);
        }
        IList<string> GetMasterFilterItems(string itemName) {
            return DevExpress.DashboardCommon.Native.DashboardExportModelConfigurator.GetMasterFilterItems(dashboard, itemName);
        }                
        IList<string> GetAffectedItems(string masterItemName) {
            var dependentItemNames = new List<string>();            
            // A name that is not a data item, or an item that can't filter or drill down, affects
            // nothing.
            var masterItem = dashboard.Items[masterItemName] as DataDashboardItem;
            if(masterItem == null)
                return dependentItemNames;
            var interactivityOptions = masterItem.InteractivityOptionsBase as DashboardItemInteractivityOptions;
            if(!(masterItem is FilterElementDashboardItem ||
                masterItem is RangeFilterDashboardItem ||
                interactivityOptions != null && ( interactivityOptions.IsDrillDownEnabled || interactivityOptions.MasterFilterMode != DashboardItemMasterFilterMode.None)))
                return dependentItemNames;
            var interactiveItems = dashboard.Items.Where(item => item is DataDashboardItem).Cast<DataDashboardItem>().ToList();
            IEnumerable<DataDashboardItem> remainingItems = null;
            // In a group that acts as a master filter, the item affects every other item unless
            // that item ignores master filters and is not in a different group that accepts them.
            // In a group that does not act as a master filter, only its own group members are
            // affected. An item outside any group affects items that accept master filters
            // themselves and through their group.
            if(masterItem.Group != null) {
                    if(masterItem.Group.InteractivityOptions.IsMasterFilter)
                        remainingItems = interactiveItems.Where(item => item != masterItem &&
                            (!item.InteractivityOptionsBase.IgnoreMasterFilters || item.Group != null && item.Group != masterItem.Group && !item.Group.InteractivityOptions.IgnoreMasterFilters));
                    else
                        remainingItems = interactiveItems.Where(item => item != masterItem && masterItem.Group == item.Group);                    
            } else
                remainingItems = interactiveItems.Where(item => item != masterItem && 
                    !item.InteractivityOptionsBase.IgnoreMasterFilters &&
                    (item.Group == null || !item.Group.InteractivityOptions.IgnoreMasterFilters));
            dependentItemNames.AddRange(remainingItems.Select(item=> item.ComponentName));
            return dependentItemNames;
        }
        /// <summary>
        /// True keeps masterItemName as a master of itemName. If only one of the pair has a
        /// selection, that one stays the master. If both or neither have one, the item placed later
        /// in the dashboard depends on the earlier one.
        /// </summary>
        bool MasterItemHasSelection(string itemName, string masterItemName) {
            List<string> componentNames = dashboard.Items.Select(i => i.ComponentName).ToList();
            Func<List<string>, bool> isItemAfterMaster = (List<string> itemNames) => { return itemNames.IndexOf(itemName) > itemNames.IndexOf(masterItemName); };
            if(viewModels[masterItemName].HasSelection)
                return !viewModels[itemName].HasSelection || isItemAfterMaster(componentNames);
            else if(viewModels[itemName].HasSelection)
                return false;
            return isItemAfterMaster(componentNames);
        }
        void OnItemChanged(object sender, ViewModelChangeEventArgs e) {
            string itemName = e.ItemName;
            // A master filter or range change reloads the items it affects. Selection and drill
            // down reload only the item itself. Drill up reloads both, and any other reason is
            // ignored.
            switch(e.Reason) {
                case ViewModelChangeReason.MasterFilterSet:
                case ViewModelChangeReason.MasterFilterCleared:
                case ViewModelChangeReason.RangeSet:
                    InvalidateAffectedItems(itemName, false, true);
                    break;
                case ViewModelChangeReason.SelectedElement:
                case ViewModelChangeReason.DrillDownPerformed:
                    InvalidateAffectedItems(itemName, true, false);
                    break;
                case ViewModelChangeReason.DrillUpPerformed:
                    InvalidateAffectedItems(itemName, true, true);
                    break;
            }
        }

        public void UpdateData() {
            if(ItemToMaster.Count == 0)
                return;
            // The pending map is swapped for an empty one so that changes made while this load
            // runs are kept for the next call.
            Dictionary<string, IList<string>> itemToMaster = ItemToMaster;
            this.ItemToMaster = new Dictionary<string, IList<string>>();
            // Items that the load cancelled below has not finished load again with this one.
            foreach(string itemName in viewModels.Keys.Where(n => viewModels[n].IsLoading && !itemToMaster.ContainsKey(n)))
                itemToMaster[itemName] = new List<string>();

            LoadData(itemToMaster, GetInitialStates(itemToMaster));
        }
        Dictionary<string, IEnumerable<DashboardItemState>> GetInitialStates(Dictionary<string, IList<string>> itemToMaster) {
            Dictionary<string, IEnumerable<DashboardItemState>> result = new Dictionary<string, IEnumerable<DashboardItemState>>();
            // Select is lazy, so the masters' ItemState values are read when the loader's task
            // concatenates them, not at this point.
            foreach(string itemName in itemToMaster.Keys)
                result.Add(itemName, itemToMasterGraph[itemName].Select(m => viewModels[m].ItemState));
            return result;            
        }
        void OnItemLoaded(object sender, EventArgs e) {
            if(OnLoaded != null) {
                OnLoaded(sender, e);
            }
        }
        void InvalidateAffectedItems(string itemName, bool selectMasterItem, bool selectAffectedItems) {
            // An empty master list lets the item load at once, with no master tasks to wait for;
            // the masters' current states still reach it through GetInitialStates.
            if(selectMasterItem)
                ItemToMaster[itemName] = new List<string>();
            if(selectAffectedItems)
                foreach(string affectedItemName in masterToItemGraph[itemName])
                    ItemToMaster[affectedItemName] = new List<string>();
            InvalidateDashboardControl();
        }
    }
}
