/*
 * Tests AsyncLoader.Load on two dashboard items from one data source: a radio list box on Region
 * and a grid on City that lists the list box as its master. Each item is wrapped in a test Item
 * that records the master states it is asked to load with and every result it is handed, and sets
 * Done when a result arrives. Load returns the load order at once, and the tests then wait on the
 * grid's Done, with a five-second limit, before reading what was recorded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Native.DashboardRestfulService;
using DevExpress.DashboardCommon.Printing;
using DevExpress.DashboardXpf;
using Xunit;

namespace DashboardViewer.Tests {
	// DashboardDependencyController can't load under Mono (it reaches the WPF DashboardControl), so
	// AsyncLoader is driven with the graph and initial states that controller hands it.
	public class AsyncLoaderTests {
		/// <summary>
		/// An item as the item view models load: data from the service for its state and its
		/// masters' states, then its behavior sees the data.
		/// </summary>
		class Item : IDashboardInteractivityItem {
			readonly XPFService service;
			readonly InteractivityBehavior behavior;
			/// <summary>
			/// One entry per LoadData call, holding the master states passed in.
			/// </summary>
			public readonly List<List<DashboardItemState>> Requests = new List<List<DashboardItemState>>();
			/// <summary>
			/// One entry per OnLoadData call, null results included.
			/// </summary>
			public readonly List<DashboardItemDataInfo> Results = new List<DashboardItemDataInfo>();
			/// <summary>
			/// Set by OnLoadData so a test can block until the item has received its result.
			/// </summary>
			public readonly ManualResetEventSlim Done = new ManualResetEventSlim();
			public Item(XPFService service, string name, InteractivityBehavior behavior) {
				this.service = service;
				this.behavior = behavior;
				DashboardItemName = name;
			}
			public string DashboardItemName { get; }
			public bool IsLoaded { get; set; }
			public bool IsLoading { get; set; }
			public bool HasSelection => false;
			public DashboardItemState ItemState => behavior.ItemState;
			public event EventHandler<ViewModelChangeEventArgs> Changed { add { } remove { } }
			public event EventHandler OnLoaded { add { } remove { } }
			public void Update(XpfItemModel itemModel) { }
			public IList<DimensionFilterValues> GetMasterFilterValues() => behavior.GetMasterFilterValues();
			/// <summary>
			/// Asks the service for this item's data, built from its own current state and the
			/// masters' states it was handed.
			/// </summary>
			public DashboardItemDataInfo LoadData(List<DashboardItemState> masterItemStates) {
				Requests.Add(masterItemStates);
				return service.GetDashboardItemData(new XpfItemState(DashboardItemName, ItemState, masterItemStates));
			}
			/// <summary>
			/// A null result, as a cancelled load gives, is recorded but not shown to the behavior.
			/// The returned ItemState reflects anything the behavior changed on seeing the data,
			/// such as a first selection.
			/// </summary>
			public DashboardItemState OnLoadData(DashboardItemDataInfo result) {
				Results.Add(result);
				if(result != null)
					behavior.OnDataLoaded(result.MDData);
				Done.Set();
				return ItemState;
			}
		}

		/// <summary>
		/// The list box has no All value, so its filter-element behavior picks a value on its first
		/// load. The grid's behavior is non-interactive, so its state stays as created.
		/// </summary>
		static Dictionary<string, Item> Items() {
			XPFService service = TestData.Service(
				"<ListBox ComponentName=\"region\" DataSource=\"ds\" ListBoxType=\"Radio\" ShowAllValue=\"false\"><Dimensions><Dimension DataMember=\"Region\"/></Dimensions></ListBox>" +
				"<Grid ComponentName=\"grid\" DataSource=\"ds\"><Dimensions><Dimension DataMember=\"City\"/></Dimensions></Grid>");
			var region = new FilterElementInteractivityBehavior(new Client(), "region", service.Item("region").SelectionDimensionList, new[] { "Default" }, (FilterElementDashboardItem)service.Item("region"));
			var grid = new NonInteractivityBehavior(new Client(), "grid", service.Item("grid").SelectionDimensionList, new[] { "Default" }, null);
			return new Dictionary<string, Item> { { "grid", new Item(service, "grid", grid) }, { "region", new Item(service, "region", region) } };
		}

		[Fact]
		public void MasterLoadsFirstAndItsNewStateFiltersTheItemsItAffects() {
			var items = Items();
			// Each key lists the items it depends on: the grid depends on the region list box,
			// which depends on nothing.
			var graph = new Dictionary<string, IList<string>> { { "grid", new List<string> { "region" } }, { "region", new List<string>() } };
			// An extra initial state for the grid, named after an item outside the graph, to check
			// where initial states go in the request.
			var other = new DashboardItemState("other");
			var initial = new Dictionary<string, IEnumerable<DashboardItemState>> { { "grid", new[] { other } } };

			// The region list box comes first because the grid waits for it.
			IList<string> order = new AsyncLoader().Load(graph, initial, name => items[name], CancellationToken.None);
			Assert.Equal(new[] { "region", "grid" }, order);
			Assert.True(items["grid"].IsLoading && items["region"].IsLoading);
			// Waiting for the grid is enough, since it loads only after the region list box.
			Assert.True(items["grid"].Done.Wait(5000));

			// The grid asks with the master's state after the master's load picked East, then its
			// own initial states.
			Assert.Empty(items["region"].Requests.Single());
			// The master's state comes first, then the grid's initial states in their given order.
			Assert.Equal(new[] { items["region"].ItemState, other }, items["grid"].Requests.Single());
			Assert.Equal(new[] { "Boston", "NewYork" }, items["grid"].Results.Single().MDData.Texts("Default"));
		}

		[Fact]
		public void CancelledLoadHandsNullToEveryItemAndACycleIsRejected() {
			var items = Items();
			var graph = new Dictionary<string, IList<string>> { { "grid", new List<string> { "region" } }, { "region", new List<string>() } };
			var initial = new Dictionary<string, IEnumerable<DashboardItemState>>();
			// The token is cancelled before Load starts, so no item should reach the service.
			new AsyncLoader().Load(graph, initial, name => items[name], new CancellationToken(true));
			Assert.True(items["grid"].Done.Wait(5000));
			Assert.All(items.Values, item => {
				Assert.Empty(item.Requests);
				Assert.Null(item.Results.Single());
			});

			// Making the grid a master of the region list box closes a cycle, which Load rejects
			// with InvalidOperationException.
			graph["region"].Add("grid");
			Assert.Throws<InvalidOperationException>(() => new AsyncLoader().Load(graph, initial, name => items[name], CancellationToken.None));
		}
	}
}
