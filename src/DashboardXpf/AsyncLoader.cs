/*
 * Loads dashboard items in the background so that each item's load starts only after the loads of
 * all its master items have produced their states. Load takes an item-to-masters graph and
 * schedules one task per item in dependency order. Items with no masters start at once. Any other
 * item runs as a continuation of all its masters' tasks. Each task's result goes through the
 * item's OnLoadData, and the state that returns is what dependent items receive as input.
 */
namespace DevExpress.DashboardXpf {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using DevExpress.DashboardCommon;
    using DevExpress.DashboardCommon.Native.DashboardRestfulService;
    using DevExpress.Mvvm.Native;

    public class AsyncLoader {
        /// <summary>
        /// Every item is marked as loading first, then a task is created for each one. Load returns
        /// the names in the order their tasks were created and does not wait for the tasks to
        /// finish. For example, with B depending on A, A's task comes first and B's task continues
        /// from it.
        /// </summary>
        public IList<string> Load(Dictionary<string, IList<string>> itemToMasterGraph, Dictionary<string, IEnumerable<DashboardItemState>> initialStates, Func<string, IDashboardInteractivityItem> getItem, CancellationToken token) { 
            List<string> asyncItems = new List<string>();
            List<string> itemNames = itemToMasterGraph.Keys.ToList();                
            Dictionary<string, Task<DashboardItemState>> createdTasks = new Dictionary<string, Task<DashboardItemState>>();
            itemNames.ForEach(x => getItem(x).Do(y => y.IsLoading = true));
            while(itemNames.Count > 0) {
                // First throws InvalidOperationException when no remaining item has all its
                // masters scheduled, for example when two items list each other as masters.
                string itemName = GetAvailableItemForLoad(itemNames, itemToMasterGraph, createdTasks);
                IEnumerable<DashboardItemState> initialState = initialStates.ContainsKey(itemName) ? initialStates[itemName] : new DashboardItemState[] { };

                createdTasks.Add(itemName, CreateTask(
                    getItem(itemName),
                    initialState,
                    itemToMasterGraph[itemName].Select(n => createdTasks[n]),
                    token));

                itemNames.Remove(itemName);
                asyncItems.Add(itemName);
            }

            return asyncItems;
        }

        string GetAvailableItemForLoad(List<string> itemNames, Dictionary<string, IList<string>> itemToMasterGraph, Dictionary<string, Task<DashboardItemState>> createdTasks) {
            return itemNames.First(n => itemToMasterGraph[n].All(createdTasks.ContainsKey));
        }

        protected virtual Task<DashboardItemState> CreateTask(IDashboardInteractivityItem item, IEnumerable<DashboardItemState> initialStates, IEnumerable<Task<DashboardItemState>> masterTasks, CancellationToken token) {
            Func<IEnumerable<DashboardItemState>, DashboardItemDataInfo> loadData = states => {
                if(token.IsCancellationRequested)
                    return null;
                // States from the master tasks come before the item's initial states in the list
                // handed to LoadData.
                DashboardItemDataInfo result = item.LoadData(states.Concat(initialStates).ToList());                
                if (token.IsCancellationRequested)
                    return null;
                return result;
            };
            // An item with masters waits for all of their tasks; an item without masters starts
            // right away with an empty state list.
            Task<DashboardItemDataInfo> dataTask = masterTasks.Any() ? CreateAffectedTask(masterTasks, loadData) : CreateMasterTask(loadData);
            // OnLoadData gets null when the token was cancelled. An exception in the data task
            // comes out of task.Result and faults this task, and with it every dependent that
            // reads its Result.
            return dataTask.ContinueWith(task => item.OnLoadData(task.Result));
        }

        Task<DashboardItemDataInfo> CreateMasterTask(Func<IEnumerable<DashboardItemState>, DashboardItemDataInfo> loadData) {
            return Task.Factory.StartNew<DashboardItemDataInfo>(() => {
                return loadData(new DashboardItemState[] { });
            });
        }
        Task<DashboardItemDataInfo> CreateAffectedTask(IEnumerable<Task<DashboardItemState>> masterTasks, Func<IEnumerable<DashboardItemState>, DashboardItemDataInfo> loadData) {
            return Task.Factory.ContinueWhenAll(masterTasks.ToArray(), tasks => {
                return loadData(tasks.Select(t => t.Result));
            });
        }
    }
}
