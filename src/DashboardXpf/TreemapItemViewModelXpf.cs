/*
 * View model for a treemap dashboard item. It turns loaded multidimensional data into trees of
 * DashboardTreemapNodeXpf, wraps each node in a cached TreemapNodeXpf for the control, and maps
 * selections and mouse hits back to axis points. OnDataLoaded clears the cache before generating
 * again, so a wrapper is reused only within one data load. SetSelection looks nodes up in that
 * cache to fill SelectedItems. Mouse handlers hit-test the control, expand the node that was hit
 * into its leaf axis points and hand those on, while key events are forwarded unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Native.DashboardRestfulService;
using DevExpress.DashboardCommon.Viewer;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.Mvvm;
using DevExpress.Utils;
using DevExpress.Xpf.TreeMap;
using TreeMapControl = DevExpress.Xpf.TreeMap.TreeMapControl;

namespace DevExpress.DashboardXpf {
	public class TreemapItemViewModelXpf : BaseDashboardItemViewModelXpf, ITreemapNodeGenerator {
		/// <summary>
		/// Holds the node trees from the last load; SetSelection searches them, so it depends on
		/// OnDataLoaded having run first.
		/// </summary>
		IList<DashboardTreemapNode> dataCore { get; set; }
		public override DashboardItemType ItemType => DashboardItemType.Treemap;
		public virtual ObservableCollection<TreemapNodeXpf> SelectedItems { get => selectedItems; set => selectedItems = value; }
		private ObservableCollection<TreemapNodeXpf> selectedItems = new ObservableCollection<TreemapNodeXpf>();
		public virtual IEnumerable Data { get; set; }
		public virtual TreeMapLayoutAlgorithmBase LayoutAlgorithm {
			get {
				// The direction is converted by member name, so both enums must share names;
				// Enum.Parse throws when a name has no match.
				var direction = (LayoutDirection)Enum.Parse(typeof(LayoutDirection), ViewModel.LayoutDirection.ToString());
				// A new algorithm object is created on every read, and any layout value outside
				// the three handled ones throws.
				switch(ViewModel.LayoutAlgorithm) {
					case DashboardTreemapLayoutAlgorithm.SliceAndDice:
					return new SliceAndDiceLayoutAlgorithm { Direction = direction };
					case DashboardTreemapLayoutAlgorithm.Squarified:
					return new SquarifiedLayoutAlgorithm { Direction = direction };
					case DashboardTreemapLayoutAlgorithm.Striped:
					return new StripedLayoutAlgorithm { Direction = direction };
					default:
					throw new InvalidOperationException("TODO : Unknown LayoutAlgorithm");
				}
			}
		}
		/// <summary>
		/// Keyed by node reference, so repeated Generate calls for one node return the same
		/// wrapper, which lets SetSelection add the instances already shown.
		/// </summary>
		readonly Dictionary<IDashboardTreemapNode, TreemapNodeXpf> nodeCache = new Dictionary<IDashboardTreemapNode, TreemapNodeXpf>();
		TreemapDashboardItemViewModel ViewModel { get { return (TreemapDashboardItemViewModel)ItemViewModel; } }

		public TreemapItemViewModelXpf(object parent, string itemName) : base(parent, itemName) {
		}
		public override DashboardLayoutItem CreateLayoutItem() {
			return new TreeMapDashboardLayoutItem();
		}

		public void OnTreeMapKeyDown(KeyEventArgs args) {
			ProcessKeyDown(args);
		}
		public void OnTreeMapKeyUp(KeyEventArgs args) {
			ProcessKeyUp(args);
		}
		public void OnTreeMapMouseDoubleClick(ItemMouseEventArgs args) {
			MouseButtonEventArgs baseArgs = (MouseButtonEventArgs)args.OriginalEvent;
			if(CheckMouseButtonEventArgs(baseArgs)) {
				TreeMapControl control = ((TreeMapControl)args.Sender);
				// Only the first tuple is used, so a double-click on a parent node acts on its
				// first leaf.
				AxisPointTuple clickedTuple = GetAxisPointTuples(control, args.OriginalEvent.GetPosition(control)).FirstOrDefault();
				if(clickedTuple != null) {
					ProcessMouseDoubleClick(baseArgs, clickedTuple);
				}
			}
		}
		public void OnTreeMapMouseUp(ItemMouseEventArgs args) {
			MouseButtonEventArgs baseArgs = (MouseButtonEventArgs)args.OriginalEvent;
			if(CheckMouseButtonEventArgs(baseArgs)) {
				TreeMapControl control = ((TreeMapControl)args.Sender);
				// A click on a parent node passes the axis points of all its leaves as one click.
				ProcessMouseClick(GetAxisPointTuples(control, args.OriginalEvent.GetPosition(control)));
			}
		}

		protected override DashboardItemDataInfo LoadDataCore(XpfItemState state) {
			return XpfDataService.GetDashboardItemData(state);
		}

		protected override void OnDataLoaded(DashboardItemDataInfo result) {
			// Cleared first so that wrappers from earlier data are never matched to the new nodes.
			nodeCache.Clear();
			var viewModel = (TreemapDashboardItemViewModel)result.ViewModel;
			dataCore = new DashboardTreemapNodeGeneratorXpf(viewModel, result.MDData, null).Generate();
			// Data holds wrappers for the top-level nodes only.
			Data = dataCore.Select(x => Generate((IDashboardTreemapNode)x)).ToList();
		}
		public TreemapNodeXpf Generate(IDashboardTreemapNode node) {
			TreemapNodeXpf treemapNode = null;
			// The first call for a node creates and caches its wrapper; later calls return the
			// cached one.
			if(!nodeCache.TryGetValue(node, out treemapNode)) {
				treemapNode = new TreemapNodeXpf(this, node);
				nodeCache[node] = treemapNode;
			}
			return treemapNode;
		}

		protected override void SetSelection(List<AxisPointTuple> values) {
			// Cleared and refilled instead of replaced, so anything bound to the collection keeps
			// the same instance.
			SelectedItems.Clear();
			foreach(AxisPointTuple point in values) {
				// Only the first axis point of each tuple is matched, and nodes without a cached
				// wrapper are skipped.
				foreach(IDashboardTreemapNode node in DashboardTreemapNodeGenerator.GetDashboardTreemapNode(dataCore, point.AxisPoints[0])) {
					TreemapNodeXpf treemapNode = null;
					if(nodeCache.TryGetValue(node, out treemapNode)) {
						SelectedItems.Add(treemapNode);
					}
				}
			}
		}
		protected override InteractivityControllerBase CreateInteractivityController(DataDashboardItem dataDashboardItem) {
			return new TreemapInteractivityController(TargetAxis, this, dataDashboardItem);
		}

		private IList<AxisPointTuple> GetAxisPointTuples(TreeMapControl control, Point point) {
			var axisPointTuples = new List<AxisPointTuple>();
			// A hit outside any item, or on an item whose Tag holds no node, gives an empty list.
			TreeMapItem item = control.CalcHitInfo(point).TreeMapItem;
			if(item != null) {
				var node = (TreemapNodeXpf)item.Tag;
				if(node != null) {
					AddAxisPointTuples(axisPointTuples, node);
				}
			}
			return axisPointTuples;
		}
		private void AddAxisPointTuples(IList<AxisPointTuple> axisPointTuples, TreemapNodeXpf parentNode) {
			// Recurses down to the leaves, and each leaf adds its own axis point. Example: a
			// parent with two leaf children adds two tuples and none for the parent itself.
			if(parentNode.Children.Count() == 0) {
				// Requires every wrapped leaf node to be a DashboardTreemapNodeXpf, because the
				// cast throws otherwise.
				axisPointTuples.Add(new AxisPointTuple(((DashboardTreemapNodeXpf)parentNode.Node).AxisPoint));
			} else {
				foreach(var item in parentNode.Children) {
					AddAxisPointTuples(axisPointTuples, item);
				}
			}
		}
	}
}
