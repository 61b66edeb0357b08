/*
 * Drives interactivity behaviors against a service built from dashboard XML. Most tests use a
 * chart on Region and City and a grid on the same two dimensions. Each test creates a behavior
 * with a recording Client and feeds it loaded data, clicks or commands. It then checks which
 * client calls were made, in what order, and the item state. The grid is loaded with that state as
 * its master, so its cities show what the filter actually does. Further tests cover filter
 * elements, the checking of tree view nodes, and grid multiple selection kept across a reload.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Native.DashboardRestfulService;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardXpf;
using Xunit;

namespace DashboardViewer.Tests {
	// InteractivityController itself can't load under Mono (its base has virtual members taking
	// the WPF KeyEventArgs), so these drive the behaviors it forwards every call to.
	public class InteractivityTests {
		/// <summary>
		/// The detail item: GridCities loads it under a master state and returns its city texts.
		/// </summary>
		const string Grid = "<Grid ComponentName=\"grid\" DataSource=\"ds\"><Dimensions><Dimension UniqueId=\"dGridRegion\" DataMember=\"Region\"/><Dimension UniqueId=\"dGridCity\" DataMember=\"City\"/></Dimensions><Measures><Measure UniqueId=\"mGrid\" DataMember=\"Sales\"/></Measures></Grid>";
		/// <summary>
		/// mode is written as the chart's MasterFilterMode ("Single", "Multiple" or "None"), and
		/// drillDown sets IsDrillDownEnabled.
		/// </summary>
		static XPFService Service(string mode, bool drillDown) {
			return TestData.Service("<Chart ComponentName=\"chart\" DataSource=\"ds\"><InteractivityOptions MasterFilterMode=\"" + mode + "\" IsDrillDownEnabled=\"" + (drillDown ? "true" : "false") + "\"/>" +
				"<Arguments><Dimension UniqueId=\"dRegion\" DataMember=\"Region\" Name=\"Region\"/><Dimension UniqueId=\"dCity\" DataMember=\"City\" Name=\"City\"/></Arguments>" +
				"<Measures><Measure UniqueId=\"mSales\" DataMember=\"Sales\"/></Measures></Chart>" + Grid);
		}
		/// <summary>
		/// Built by reflection, so each behavior type used here needs a public constructor taking
		/// the client, item name, selection dimensions, axis names and element container in this
		/// order.
		/// </summary>
		static T Create<T>(XPFService service, Client client) where T : InteractivityBehavior {
			DataDashboardItem item = service.Item("chart");
			return (T)System.Activator.CreateInstance(typeof(T), client, "chart", item.SelectionDimensionList, new[] { "Argument" }, item.ElementContainer);
		}
		static string[] GridCities(XPFService service, DashboardItemState master) {
			return service.Load("grid", null, master).MDData.Texts("Default");
		}

		[Fact]
		public void SingleMasterFilterSelectsFirstValueThenFiltersByTheClickedOne() {
			XPFService service = Service("Single", false);
			Client client = new Client();
			var behavior = Create<SingleMasterFilterInteractivityBehavior>(service, client);
			MultiDimensionalData data = service.Load("chart").MDData;

			// In single mode the first load selects the first value, Boston, and sends it as the
			// filter: SetSelection before MasterFilterSet.
			behavior.OnDataLoaded(data);
			Assert.Equal(new[] { "SetSelection", "MasterFilterSet" }, client.Calls);
			Assert.Equal(new[] { "Boston" }, GridCities(service, behavior.ItemState));

			behavior.ProcessMouseClick(new[] { data.Tuple("Argument", "Seattle") });
			// The filter value is the whole path of the clicked point, region then city.
			Assert.Equal(new object[] { "West", "Seattle" }, behavior.ItemState.MasterFilterValues.Single());
			Assert.Equal(new[] { "Seattle" }, GridCities(service, behavior.ItemState));

			// Clicking the selected value again does not select anew, and a reload keeps the filter.
			client.Calls.Clear();
			behavior.ProcessMouseDoubleClick(data.Tuple("Argument", "Seattle"));
			behavior.OnDataLoaded(service.Load("chart").MDData);
			Assert.Equal(new[] { "MasterFilterSet", "SetSelection" }, client.Calls);
			// The selection sent after the reload is the Seattle point.
			Assert.Equal("Seattle", client.Selection.Single().AxisPoints[0].DisplayText);
		}

		[Fact]
		public void MultipleMasterFilterReplacesOnClickTogglesInMultiSelectAndClears() {
			XPFService service = Service("Multiple", false);
			Client client = new Client();
			var behavior = Create<MultipleMasterFilterInteractivityBehavior>(service, client);
			MultiDimensionalData data = service.Load("chart").MDData;
			behavior.OnDataLoaded(data);
			// In multiple mode the first load selects nothing and makes no client call.
			Assert.Empty(client.Calls);

			// Outside multi-select a click replaces the filter with the clicked points: first
			// Boston and NewYork, then only Denver.
			behavior.ProcessMouseClick(new[] { data.Tuple("Argument", "Boston"), data.Tuple("Argument", "NewYork") });
			Assert.Equal(new[] { "Boston", "NewYork" }, GridCities(service, behavior.ItemState));
			behavior.ProcessMouseClick(new[] { data.Tuple("Argument", "Denver") });
			Assert.Equal(new[] { "Denver" }, GridCities(service, behavior.ItemState));

			// Multi-select gathers the clicks and sends the filter once when it is turned off.
			client.Calls.Clear();
			behavior.MultiSelect();
			// Starting from the Denver filter, this click adds Boston and NewYork, and the double
			// click toggles Denver out. The filter sent when multi-select ends therefore holds
			// Boston and NewYork.
			behavior.ProcessMouseClick(new[] { data.Tuple("Argument", "Boston"), data.Tuple("Argument", "NewYork") });
			behavior.ProcessMouseDoubleClick(data.Tuple("Argument", "Denver"));
			Assert.DoesNotContain("MasterFilterSet", client.Calls);
			behavior.MultiSelect();
			Assert.Equal("MasterFilterSet", client.Calls.Last());
			Assert.Equal(new[] { "Boston", "NewYork" }, GridCities(service, behavior.ItemState));
			Assert.True(behavior.IsClearMasterFilterButtonEnabled);

			// The title lists each dimension's distinct values.
			var title = behavior.GetMasterFilterValues().Select(v => new TitleMasterFilterValue(v)).ToList();
			// East appears once although two selected cities share it.
			Assert.Equal(new[] { "Region: East", "City: Boston, NewYork" }, title.Select(t => t.Name + ": " + string.Join(", ", t.Values)));

			behavior.ClearMasterFilter();
			Assert.Empty(behavior.ItemState.MasterFilterValues);
			Assert.Equal("MasterClear", client.Calls.Last());
			Assert.False(behavior.IsClearMasterFilterButtonEnabled);
			// With no filter the grid gets all four cities.
			Assert.Equal(4, GridCities(service, behavior.ItemState).Length);
		}

		[Fact]
		public void DrillDownNarrowsTheDataAndDrillUpReturns() {
			// No master filter mode, so clicks only drill down.
			XPFService service = Service("None", true);
			Client client = new Client();
			var behavior = Create<DrillDownInteractivityBehavior>(service, client);
			var performed = new List<object[]>();
			behavior.DrillDownPerformed += (s, e) => performed.Add(e.DrillDownValues.ToArray());
			MultiDimensionalData data = service.Load("chart", behavior.ItemState).MDData;
			Assert.Equal(new[] { "East", "West" }, data.Texts("Argument"));

			// A click at the Region level drills into West and enables drilling up.
			behavior.ProcessMouseClick(new[] { data.Tuple("Argument", "West") });
			Assert.Equal(new object[] { "West" }, behavior.ItemState.DrillDownValues);
			Assert.True(behavior.IsDrillUpButtonEnabled);
			data = service.Load("chart", behavior.ItemState).MDData;
			Assert.Equal(new[] { "Denver", "Seattle" }, data.Texts("Argument"));
			// The drill-down value also filters the grid.
			Assert.Equal(new[] { "Denver", "Seattle" }, GridCities(service, behavior.ItemState));

			// The last level does not drill further.
			behavior.ProcessMouseDoubleClick(data.Tuple("Argument", "Denver"));
			// City is the last level, so the double click adds no call.
			Assert.Equal(new[] { "DrillDown" }, client.Calls);

			behavior.DrillUp();
			Assert.Empty(behavior.ItemState.DrillDownValues);
			Assert.Equal(new[] { "DrillDown", "DrillUp" }, client.Calls);
			// DrillDownPerformed carries the drill-down values after each change: West, then none.
			Assert.Equal(new[] { new object[] { "West" }, new object[0] }, performed);
			Assert.Equal(new[] { "East", "West" }, service.Load("chart", behavior.ItemState).MDData.Texts("Argument"));
			behavior.DrillUp();
			// At the top level DrillUp makes no client call, so the count stays at two.
			Assert.Equal(2, client.Calls.Count);
		}

		[Fact]
		public void MasterFilterWithDrillDownKeepsTheLevelValueAndTitleListsDrilledValuesFirst() {
			XPFService service = Service("Multiple", true);
			Client client = new Client();
			var behavior = Create<MultipleMasterFilterDrillDownInteractivityBehavior>(service, client);
			MultiDimensionalData data = service.Load("chart", behavior.ItemState).MDData;
			behavior.ProcessMouseClick(new[] { data.Tuple("Argument", "East") });
			// At the Region level the filter value holds the region alone.
			Assert.Equal(new object[] { "East" }, behavior.ItemState.MasterFilterValues.Single());

			// Drilling clears the filter; a click then filters by the value at the drilled level.
			behavior.ProcessMouseDoubleClick(data.Tuple("Argument", "East"));
			Assert.Empty(behavior.ItemState.MasterFilterValues);
			data = service.Load("chart", behavior.ItemState).MDData;
			// After drilling into East the filter value holds only the city, and the grid still
			// narrows to NewYork.
			behavior.ProcessMouseClick(new[] { data.Tuple("Argument", "NewYork") });
			Assert.Equal(new object[] { "NewYork" }, behavior.ItemState.MasterFilterValues.Single());
			Assert.Equal(new[] { "NewYork" }, GridCities(service, behavior.ItemState));

			var title = behavior.GetMasterFilterValues().Select(v => new TitleMasterFilterValue(v)).ToList();
			// The drilled region comes before the filtered city.
			Assert.Equal(new[] { "Region", "City" }, title.Select(t => t.Name));
			Assert.Equal(new[] { "East", "NewYork" }, title.Select(t => t.Values.Single()));

			behavior.DrillUp();
			Assert.Empty(behavior.ItemState.MasterFilterValues);
			// Drilling up clears the filter, and the title has no values left.
			Assert.Empty(behavior.GetMasterFilterValues());
		}

		[Fact]
		public void PieElementSelectionShowsTheSelectedMeasure() {
			// A pie with element selection enabled, Region as series and two measures, so the
			// selectable elements are measures.
			XPFService service = TestData.Service("<Pie ComponentName=\"pie\" DataSource=\"ds\" ElementSelectionEnabled=\"true\"><Arguments><Dimension DataMember=\"City\"/></Arguments>" +
				"<SeriesDimensions><Dimension DataMember=\"Region\"/></SeriesDimensions><Measures><Measure UniqueId=\"mSales\" DataMember=\"Sales\" Name=\"Sales\"/><Measure UniqueId=\"mTarget\" DataMember=\"Target\" Name=\"Target\"/></Measures></Pie>");
			Client client = new Client();
			DataDashboardItem item = service.Item("pie");
			var behavior = new NonInteractivityBehavior(client, "pie", item.SelectionDimensionList, new[] { "Argument" }, item.ElementContainer);
			Assert.True(behavior.IsSelectElementButtonVisible);

			// Selecting the Target measure makes one ElementSelect call, and the state then loads
			// data for mTarget only.
			behavior.SelectElement("Target");
			Assert.Equal(new[] { "ElementSelect" }, client.Calls);
			DashboardItemDataInfo info = service.Load("pie", behavior.ItemState);
			// The cast holds only if the factory returns a pie controller for this view model.
			var controller = (DevExpress.DashboardCommon.Viewer.PieViewerDataControllerBase)ChartViewerDataControllerFactory.CreateInstance(info.ViewModel, info.MDData, new DevExpress.DashboardCommon.Viewer.ChartSeriesConfiguratorCache(), new Dictionary<string, System.Collections.IList>(), false);
			Assert.Equal(new[] { "mTarget" }, controller.GetAllValueDataMembers());
		}

		/// <summary>
		/// For filter elements the item itself is passed as the last constructor argument.
		/// </summary>
		static FilterElementInteractivityBehavior Create(XPFService service, string name, Client client) {
			var item = (FilterElementDashboardItem)service.Item(name);
			return new FilterElementInteractivityBehavior(client, name, item.SelectionDimensionList, new[] { "Default" }, item);
		}

		[Fact]
		public void FilterElementSelectsAllOrTheFirstValueAndAnEmptySelectionExcludesAll() {
			XPFService service = TestData.Service(
				"<ListBox ComponentName=\"radio\" DataSource=\"ds\" ListBoxType=\"Radio\" ShowAllValue=\"false\"><Dimensions><Dimension DataMember=\"Region\"/></Dimensions></ListBox>" +
				"<ComboBox ComponentName=\"combo\" DataSource=\"ds\"><Dimensions><Dimension DataMember=\"Region\"/></Dimensions></ComboBox>" + Grid);
			Client client = new Client();
			var all = Create(service, "combo", client);
			// The combo box selects every region on its first load and makes no client call.
			all.OnDataLoaded(service.Load("combo").MDData);
			Assert.Equal(new[] { "East", "West" }, all.ItemState.MasterFilterValues.Select(v => v.Single()));
			Assert.Empty(client.Calls);

			// An empty click sets an empty filter, and the grid then gets no rows at all.
			all.ProcessMouseClick(new AxisPointTuple[0]);
			Assert.Equal(new[] { "MasterFilterSet" }, client.Calls);
			Assert.True(service.Load("grid", null, all.ItemState).MDData.IsEmpty);

			var single = Create(service, "radio", client);
			// A radio list box without an All value selects its first value, East.
			single.OnDataLoaded(service.Load("radio").MDData);
			Assert.Equal(new object[] { "East" }, single.ItemState.MasterFilterValues.Single());
			Assert.Equal(new[] { "Boston", "NewYork" }, GridCities(service, single.ItemState));
		}

		[Fact]
		public void TreeParentCheckedAgainChecksTheChildrenUncheckedBefore() {
			XPFService service = TestData.Service("<TreeView ComponentName=\"tree\" DataSource=\"ds\"><Dimensions><Dimension DataMember=\"Region\"/><Dimension DataMember=\"City\"/></Dimensions></TreeView>");
			// The nodes as TreeViewDashboardItemViewModelXpf builds them.
			var locker = new DevExpress.DashboardWpf.Internal.TreeViewLocker();
			var nodes = new List<TreeViewData>();
			// Each node is created with the shared locker and registered with it against its axis
			// point, as the view model does.
			foreach(AxisPoint point in service.Load("tree").MDData.GetAxisRoot("Default").GetAllAxisPoints(true)) {
				nodes.Add(new TreeViewData(point, locker));
				locker.FillHash(point, nodes.Last());
			}
			int changes = 0;
			nodes.ForEach(n => n.CheckedChanged += (s, e) => changes++);
			TreeViewData east = nodes.Single(n => n.Caption == "East"), boston = nodes.Single(n => n.Caption == "Boston"), newYork = nodes.Single(n => n.Caption == "NewYork");
			boston.IsChecked = false;
			newYork.IsChecked = false;
			// With both children unchecked the parent reads unchecked.
			Assert.False(east.IsChecked);

			east.IsChecked = true;
			Assert.True(boston.IsChecked == true && newYork.IsChecked == true);
			// One change for East and one for each child it checked.
			Assert.Equal(3, changes);
			// The selection is built from leaf nodes only, so all four cities appear and no region
			// does.
			Assert.Equal(new[] { "Boston", "NewYork", "Denver", "Seattle" }, nodes.SelectMany(n => n.GetSelection()).Select(t => t.AxisPoints[0].DisplayText));
		}

		/// <summary>
		/// Rows are value arrays indexed by row handle. GetValueIndex finds a row by comparing its
		/// values item by item and gives -1 when none matches.
		/// </summary>
		class GridController : IGridInteractivityController {
			public readonly List<object[]> Rows = new List<object[]> { new object[] { "East" }, new object[] { "West" }, new object[] { "North" } };
			public DashboardItemState ItemState { get; } = new DashboardItemState("grid");
			public object[] GetValues(int rowHandle) => Rows[rowHandle];
			public int GetValueIndex(object[] value) => Rows.FindIndex(r => r.SequenceEqual(value));
			public void RaiseMasterFilterSet() { }
		}

		[Fact]
		public void GridMultipleSelectionSurvivesAReload() {
			GridController controller = new GridController();
			var behavior = new GridMultipleFilterInteractivityBehavior(controller);
			behavior.BeginUpdate();
			// An update cycle before any selection, as a first load would run.
			behavior.EndUpdate();
			// Rows 0 and 2, East and North.
			behavior.SelectedItems.Add(0);
			behavior.SelectedItems.Add(2);

			// A second cycle stands for a reload. Removing row 0 after it leaves North as the only
			// filter value, so the selection was kept across the cycle.
			behavior.BeginUpdate();
			behavior.EndUpdate();
			behavior.SelectedItems.Remove(0);
			Assert.Equal(new object[] { "North" }, controller.ItemState.MasterFilterValues.Single());
		}
	}
}
