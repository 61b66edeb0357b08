/*
 * Turns a map dashboard item's model and multidimensional data into the layers, colorizer, legends
 * and tooltips of a WPF map control, and turns clicks and shift-selection on that map back into
 * axis point tuples for dashboard interactivity. Update stores the shape geometry first;
 * LoadDataCore then fetches data and OnDataLoaded builds the choropleth shapes and the geo point,
 * bubble or pie layers. The first SizeChanged event binds the map control and its two timers.
 * After that, resizes and pans are debounced by 500 ms timers, and when clustering is on they
 * re-request data for the visible viewport and rebuild only the point, bubble and pie layers.
 * Selection lives in per-layer collections keyed by the "Selection" attribute or by
 * latitude/longitude selection values, and is converted to and from tuples through multiData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Dashboard.Model;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Native;
using DevExpress.DashboardCommon.Native.DashboardRestfulService;
using DevExpress.DashboardCommon.Service;
using DevExpress.DashboardCommon.Viewer;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.Map;
using DevExpress.Map.Native;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Map;
using DevExpress.Xpf.Map.Native;

namespace DevExpress.DashboardXpf {
	/// <summary>
	/// View model behind the map dashboard item. It owns the layer and legend view models bound by
	/// the view, and receives the map control's events through EventToCommand handlers.
	/// </summary>
	public class MapItemViewModelXpf : BaseDashboardItemViewModelXpf {
		/// <summary>
		/// The two RangeStopCount values are the count passed to GetRangeStops. ClusteredBubbleSize
		/// is the bubble maximum when no weight measure is bound. MaxClusteredBubbleSize is the
		/// starting maximum for cluster markers. CenterPointAvailableOffset is the screen-point
		/// threshold used by CheckCenterPointOffset.
		/// </summary>
		const int
			BubbleWeightRangeStopCount = 4,
			ClusteredBubbleSize = 40,
			MaxClusteredBubbleSize = 60,
			MaxBubbleSizeDefault = 60,
			PieValueRangeStopCount = 4,
			CenterPointAvailableOffset = 5;
		/// <summary>
		/// Attribute names written onto map items and read back by selection, titles and the
		/// colorizer. LabelFormatPattern puts a shape title and its value on two lines.
		/// </summary>
		const string
			SelectionAttributeName = "Selection",
			IncludeSummaryValueShapeTitleAttributeName = "LabelAttribute",
			LabelFormatPattern = "{0}\r\n{1}",
			ToolTipPattern = "{0}: {1}",
			DeltaColorAttributeName = "DeltaColor";
		/// <summary>
		/// Subtracted from the fitted zoom level when the model viewport asks for viewer paddings,
		/// which zooms out slightly around the region.
		/// </summary>
		const double ZoomPadding = 0.1;
		readonly MapColorizerViewModelXpf colorizer;
		/// <summary>
		/// DeltaColors is used with DeltaRangeStops for delta colorizers. GradientColors is copied
		/// whenever a colorizer model supplies no colors of its own.
		/// </summary>
		List<Color>
			DeltaColors = new List<Color> {
				Color.FromRgb(229, 82, 83),
				Color.FromRgb(224, 194, 58),
				Color.FromRgb(154, 181, 126)
			},
			GradientColors = new List<Color> {
				(Color)ColorConverter.ConvertFromString("#5F8195"),
				(Color)ColorConverter.ConvertFromString("#B55951")
			};
		/// <summary>
		/// Range stops paired with DeltaColors when the colorizer is bound to the DeltaColor
		/// attribute.
		/// </summary>
		List<double>
			DeltaRangeStops = new List<double> {
				0.5,
				1.5,
				2.5
			};
		/// <summary>
		/// Request state kept from LoadDataCore so that ProcessDataRequest can query again with new
		/// clusterization info. While it is null, no re-query happens.
		/// </summary>
		XpfItemState state;
		/// <summary>
		/// Viewport the user has panned or zoomed to. Null means the model's own viewport applies,
		/// and InitialExtent sets it back to null.
		/// </summary>
		XpfMapViewport clientViewport;
		/// <summary>
		/// Debounce timers: each is restarted on every event and does its work 500 ms after the
		/// last one.
		/// </summary>
		System.Windows.Threading.DispatcherTimer
			sizeChangedTimer = new System.Windows.Threading.DispatcherTimer(),
			viewportChangedTimer = new System.Windows.Threading.DispatcherTimer();
		/// <summary>
		/// Assigned on the first OnSizeChanged. Hit-testing, viewport fitting and the shift-mode
		/// handlers all dereference it, so they rely on a size change having arrived first.
		/// </summary>
		MapControl mapControl;
		/// <summary>
		/// Data from the most recent OnDataLoaded, used to resolve clicked and selected values into
		/// axis points; ProcessDataRequest does not replace it.
		/// </summary>
		MultiDimensionalData multiData;
		double clientWidth;
		double clientHeight;
		/// <summary>
		/// Corners from the latest ViewportChanged event, consumed when the viewport timer fires.
		/// </summary>
		GeoPoint
			pendingTopLeft,
			pendingBottomRight;
		/// <summary>
		/// Shape items captured in Update and turned into the choropleth layer by OnDataLoaded.
		/// </summary>
		MapShapeItem[] geometry;
		/// <summary>
		/// Kept apart from the base class copy so that the key and mouse handlers can enter, test
		/// and leave shift mode.
		/// </summary>
		MapInteractivityController interactivityController;
		public override bool IsInitialExtentButtonVisible { get { return !ViewModel.LockNavigation; } }
		/// <summary>
		/// Set only for choropleth models in OnDataLoaded; the choropleth colorizer and tooltip
		/// code depend on it.
		/// </summary>
		ChoroplethMapViewerDataController DataController { get; set; }
		public MapColorizerViewModelXpf Colorizer { get { return colorizer; } }
		public BubbleLayerViewModelXpf BubbleLayerViewModel { get; set; }
		ClusteredGeoPointLayerViewModelXpf ClusteredGeoPointLayerViewModel { get; set; }
		public DashboardsLayerViewModelXpf DashboardsLayerViewModel { get; set; }
		public GeoPointLayerViewModelXpf GeoPointLayerViewModel { get; set; }
		PieLayerViewModelXpf PieLayerViewModel { get; set; }
		DashboardColorListLegend DashboardColorListLegend { get; set; }
		DashboardColorScaleLegend DashboardColorScaleLegend { get; set; }
		BubbleColorListLegend BubbleColorListLegend { get; set; }
		BubbleColorScaleLegend BubbleColorScaleLegend { get; set; }
		BubbleSizeLegend BubbleSizeLegend { get; set; }
		PieColorListLegend PieColorListLegend { get; set; }
		PieColorScale PieColorScale { get; set; }
		PieSizeLegend PieSizeLegend { get; set; }
		public override DashboardItemType ItemType { get { return DashboardItemType.Map; } }
		public bool EnableNavigation { get { return !ViewModel.LockNavigation; } }
		/// <summary>
		/// Fixed list of the five layer view models created in the constructor; the properties and
		/// this collection hold the same instances.
		/// </summary>
		public ObservableCollection<MapLayerViewModelXpf> Layers { get; private set; }
		public ObservableCollection<MapLegendViewModelXpf> Legends { get; private set; }
		public ICommand CustomizeMapItemCommand { get; protected set; }
		/// <summary>
		/// Filled only for unweighted pie maps, where this class builds MapPie items itself.
		/// </summary>
		public virtual IList<MapPie> PieData { get; set; }
		public virtual IList<TooltipItem> ToolTipItems { get; set; }
		public virtual bool UseSprings { get; set; }
		public MapDashboardItemViewModel ViewModel { get { return (MapDashboardItemViewModel)ItemViewModel; } }
		/// <summary>
		/// Virtual so a derived class can supply the service whose ToolTip OnItemMouseEnter
		/// attaches to the hovered element; this base returns null.
		/// </summary>
		protected virtual IMapControlToolTipService ToolTipService { get { return null; } }

		/// <summary>
		/// Creates every layer and legend view model once through ViewModelSource, so that they get
		/// bindable proxies. Each layer receives this instance as its parent. The item is reused
		/// across data loads, and later code only changes these objects' properties.
		/// </summary>
		public MapItemViewModelXpf(object parent, string itemName) : base(parent, itemName) {
			this.colorizer = ViewModelSource.Create<MapColorizerViewModelXpf>();
			this.DashboardsLayerViewModel = ViewModelSource.Create(() => new DashboardsLayerViewModelXpf(this));
			this.BubbleLayerViewModel = ViewModelSource.Create(() => new BubbleLayerViewModelXpf(this));
			this.GeoPointLayerViewModel = ViewModelSource.Create(() => new GeoPointLayerViewModelXpf(this));
			this.ClusteredGeoPointLayerViewModel = ViewModelSource.Create(() => new ClusteredGeoPointLayerViewModelXpf(this));
			this.PieLayerViewModel = ViewModelSource.Create(() => new PieLayerViewModelXpf(this));
			// The order of this collection is the order in which the layers are listed to the
			// view.
			this.Layers = new ObservableCollection<MapLayerViewModelXpf> {
				this.DashboardsLayerViewModel,
				this.BubbleLayerViewModel,
				this.GeoPointLayerViewModel,
				this.ClusteredGeoPointLayerViewModel,
				this.PieLayerViewModel
			};
			this.DashboardColorListLegend = ViewModelSource.Create(() => new DashboardColorListLegend());
			this.DashboardColorScaleLegend = ViewModelSource.Create(() => new DashboardColorScaleLegend());
			this.BubbleColorListLegend = ViewModelSource.Create(() => new BubbleColorListLegend());
			this.BubbleColorScaleLegend = ViewModelSource.Create(() => new BubbleColorScaleLegend());
			this.BubbleSizeLegend = ViewModelSource.Create(() => new BubbleSizeLegend());
			this.PieColorListLegend = ViewModelSource.Create(() => new PieColorListLegend());
			this.PieColorScale = ViewModelSource.Create(() => new PieColorScale());
			this.PieSizeLegend = ViewModelSource.Create(() => new PieSizeLegend());
			// Legend visibility flags are later set on all eight legends together, so each legend
			// has every flag available.
			this.Legends = new ObservableCollection<MapLegendViewModelXpf> {
				this.DashboardColorListLegend,
				this.DashboardColorScaleLegend,
				this.BubbleColorListLegend,
				this.BubbleColorScaleLegend,
				this.BubbleSizeLegend,
				this.PieColorListLegend,
				this.PieColorScale,
				this.PieSizeLegend
			};
			this.CustomizeMapItemCommand = CreateCustomizeMapItemCommand();
		}
		public override DashboardLayoutItem CreateLayoutItem() {
			return new MapDashboardLayoutItem();
		}
		/// <summary>
		/// The controller is stored so that shift-mode multi-selection can be toggled from key
		/// events.
		/// </summary>
		protected override InteractivityControllerBase CreateInteractivityController(DataDashboardItem dataDashboardItem) {
			this.interactivityController = new MapInteractivityController(TargetAxis, this, dataDashboardItem);
			return this.interactivityController;
		}
		protected virtual ICommand CreateCustomizeMapItemCommand() {
			return new DelegateCommand<CustomizeMapItemEventArgs>(args => OnCustomizeMapItem(args));
		}
		/// <summary>
		/// Gives items that the map creates itself the same hover tooltip handling as items built
		/// here.
		/// </summary>
		public void OnCustomizeMapItem(CustomizeMapItemEventArgs args) {
			args.MapItem.MouseEnter += OnItemMouseEnter;
			args.MapItem.MouseLeave += OnItemMouseLeave;
		}
		/// <summary>
		/// Filters selection as the map makes it. Items that CancelSelection rejects are collected
		/// first and removed afterwards, because the selection list cannot change while it is being
		/// enumerated.
		/// </summary>
		public void OnSelectionChanged(EventToCommandEventArgs args) {
			MapItemSelectionChangedEventArgs selectionArgs = args.Cast<MapItemSelectionChangedEventArgs>();
			List<object> itemsToRemove = new List<object>();
			foreach(object selectionItem in (List<object>)selectionArgs.Selection) {
				MapItem item = selectionItem as MapItem;
				if(item != null && CancelSelection(item))
					itemsToRemove.Add(selectionItem);
			}
			foreach(object itemToRemove in itemsToRemove)
				((List<object>)selectionArgs.Selection).Remove(itemToRemove);
		}
		/// <summary>
		/// The first call, or a call from a different control, binds the control, sets both timers
		/// to 500 ms and fits the model viewport, then returns without starting the size timer.
		/// Later calls keep the same geographic area visible at the new size and restart the size
		/// timer, so that data is requested once resizing settles.
		/// </summary>
		public void OnSizeChanged(EventToCommandEventArgs args) {
			SizeChangedEventArgs sizeArgs = args.Cast<SizeChangedEventArgs>();
			this.clientWidth = sizeArgs.NewSize.Width;
			this.clientHeight = sizeArgs.NewSize.Height;
			if(this.mapControl == null ||  this.mapControl != args.Sender) {
				this.mapControl = (MapControl)args.Sender;
				this.viewportChangedTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
				// Removing before adding keeps each handler attached only once when a new control
				// is bound.
				this.viewportChangedTimer.Tick -= OnViewportChangedTimerTick;
				this.viewportChangedTimer.Tick += OnViewportChangedTimerTick;
				this.sizeChangedTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
				this.sizeChangedTimer.Tick -= OnSizeChangedTimerTick;
				this.sizeChangedTimer.Tick += OnSizeChangedTimerTick;
				SetInitialViewport();
				return;
			}
			// Refits the user's last viewport to the new client size instead of snapping back to
			// the model viewport.
			if(this.clientViewport != null) {
				this.mapControl.CenterPoint = this.clientViewport.Center;
				this.mapControl.ZoomLevel = ZoomToRegionHelper.CalculateZoomLevel(this.clientViewport.TopLeft,
					this.clientViewport.BottomRight, mapControl.ZoomLevel, this.clientViewport.Center,
					new MapSizeCore(this.clientWidth, this.clientHeight), 0);
			}
			else
				SetInitialViewport();
			// Stop then Start restarts the countdown, so only the last of a burst of resizes fires
			// a tick.
			this.sizeChangedTimer.Stop();
			this.sizeChangedTimer.Start();
			// Cancels a pending viewport tick. While the size timer runs, OnViewportChanged
			// ignores changes, so the size tick makes the data request.
			this.viewportChangedTimer.Stop();
		}
		/// <summary>
		/// Holding Key.LeftShift (only the left key) switches the map to multiple selection, so
		/// clicks add to a selection instead of being sent one at a time. Every other key goes to
		/// the base handling.
		/// </summary>
		public void OnKeyDown(EventToCommandEventArgs args) {
			KeyEventArgs keyArgs = args.Cast<KeyEventArgs>();
			if(keyArgs.Key == Key.LeftShift) {
				this.interactivityController.ActivateShiftMode();
				this.mapControl.SelectionMode = ElementSelectionMode.Multiple;
			}
			else
				ProcessKeyDown(keyArgs);
		}
		/// <summary>
		/// Releasing left shift sends everything selected while it was held as one click that
		/// carries all the tuples, and only then leaves shift mode.
		/// </summary>
		public void OnKeyUp(EventToCommandEventArgs args) {
			KeyEventArgs keyArgs = args.Cast<KeyEventArgs>();
			if(keyArgs.Key == Key.LeftShift) {
				System.Collections.Generic.IList<AxisPointTuple> selectedValues = GetSelection();
				ProcessMouseClick(selectedValues);
				this.interactivityController.DeactivateShiftMode();
				this.mapControl.SelectionMode = ElementSelectionMode.None;
			}
			else
				ProcessKeyUp(keyArgs);
		}
		/// <summary>
		/// Ignored in shift mode. A left double-click is hit-tested into a tuple, and misses send
		/// nothing.
		/// </summary>
		public void OnMouseDoubleClick(EventToCommandEventArgs args) {
			MouseButtonEventArgs mouseButtonArgs = args.Cast<MouseButtonEventArgs>();
			if(interactivityController.IsShiftMode)
				return;
			if(mouseButtonArgs.ChangedButton == MouseButton.Left) {
				AxisPointTuple tuple = GetAxisPointTuple(mouseButtonArgs.GetPosition(mapControl));
				if(tuple != null)
					ProcessMouseDoubleClick(mouseButtonArgs, tuple);
			}
		}
		/// <summary>
		/// Ignored in shift mode, because selection is collected until shift is released. Otherwise
		/// a hit sends a single-tuple click.
		/// </summary>
		public void OnMouseUp(EventToCommandEventArgs args) {
			MouseButtonEventArgs mouseButtonArgs = args.Cast<MouseButtonEventArgs>();
			if(interactivityController.IsShiftMode)
				return;
			if(CheckMouseButtonEventArgs(mouseButtonArgs)) {
				AxisPointTuple tuple = GetAxisPointTuple(mouseButtonArgs.GetPosition(mapControl));
				if(tuple != null)
					ProcessMouseClick(new List<AxisPointTuple>() { tuple });
			}
		}
		/// <summary>
		/// Ignored while a resize is settling, because the size tick requests data anyway.
		/// Otherwise the latest corners are stored and the viewport timer is restarted.
		/// </summary>
		public void OnViewportChanged(ViewportChangedEventArgs args) {
			if(this.sizeChangedTimer.IsEnabled)
				return;
			this.pendingBottomRight = args.BottomRight;
			this.pendingTopLeft = args.TopLeft;
			this.viewportChangedTimer.Stop();
			this.viewportChangedTimer.Start();
		}
		/// <summary>
		/// clientViewport is cleared before ProcessDataRequest, so the clusterization request falls
		/// back to the model viewport that has just been applied.
		/// </summary>
		public override void InitialExtent() {
			SetInitialViewport();
			this.clientViewport = null;
			ProcessDataRequest();
		}
		public override bool CanInitialExtent() {
			return true;
		}
		/// <summary>
		/// For pies, the attribute holds one list per segment and only the first segment's measures
		/// are shown. Each value is paired by index with the caption in the view model list, giving
		/// lines such as "Sales: 120".
		/// </summary>
		protected void ConfigTooltipMeasuresInformation(IList<TooltipDataItemViewModel> tooltipMeasuresViewModel, MapItem mapItem, bool isPie, List<TooltipItem> toolTipItems) {
			IList<object> values = isPie
				? (IList<object>)((IList)mapItem.Attributes["TooltipMeasures"].Value)[0]
				: (IList<object>)mapItem.Attributes["TooltipMeasures"].Value;
			if(values != null && values.Count > 0) {
				for(int i = 0; i < values.Count; i++) {
					toolTipItems.Add(new TooltipItem(string.Format(ToolTipPattern, tooltipMeasuresViewModel[i].Caption, values[i])));
				}
			}
		}
		/// <summary>
		/// With one tooltip dimension, its value is shown in bold on its own. With several, each
		/// caption is shown in bold and followed by its value. For example, City and State give
		/// four lines. Values are read by the model's index, and pie attributes use the first
		/// segment's list.
		/// </summary>
		protected void ConfigureTooltipDimensionsInformation(MapItem mapItem, bool isPie, List<TooltipItem> toolTipItems) {
			var itemModel = (GeoPointMapDashboardItemViewModelBase)ViewModel;
			int tooltipDimensionsCount = itemModel.TooltipDimensions != null ? itemModel.TooltipDimensions.Count : 0;
			var tooltipDimensions = isPie
				? (IList<string>)((IList)mapItem.Attributes["TooltipDimensions"].Value)[0]
				: (IList<string>)mapItem.Attributes["TooltipDimensions"].Value;
			if(tooltipDimensionsCount > 0 && tooltipDimensions.Count > 0) {
				for(int i = 0; i < tooltipDimensionsCount; i++) {
					if(tooltipDimensionsCount > 1) {
						toolTipItems.Add(new TooltipItem(itemModel.TooltipDimensions[i].Caption, FontWeights.Bold));
						toolTipItems.Add(new TooltipItem(tooltipDimensions[i]));
					}
					else
						toolTipItems.Add(new TooltipItem(tooltipDimensions[i], FontWeights.Bold));
				}
			}
		}
		/// <summary>
		/// Returns a new collection on each call, so GetWeightClusterRangeStops can extend its copy
		/// freely.
		/// </summary>
		protected DoubleCollection GetColorClusterRangeStops() {
			return new DoubleCollection { 0, 10, 100, 1000 };
		}
		/// <summary>
		/// One bubble per row index of the data source.
		/// </summary>
		protected System.Collections.Generic.IList<DashboardMapBubble> GetBubbleData(BubbleMapDashboardItemViewModel viewModel, BubbleMapMultiDimensionalDataSource data) {
			System.Collections.Generic.IList<DashboardMapBubble> result = new List<DashboardMapBubble>();
			for(int i = 0; i < data.Count; i ++) {
				result.Add(new DashboardMapBubble(viewModel, data, i));
			}
			return result;
		}
		/// <summary>
		/// Evenly spaced stops that start at minValue and stop one step short of maxValue. For
		/// example, min 0, max 100 and count 4 give 0, 25, 50, 75. A count of zero gives an empty
		/// collection.
		/// </summary>
		protected DoubleCollection GetRangeStops(double minValue, double maxValue, int count) {
			DoubleCollection result = new DoubleCollection();
			for(int i = 0; i < count; i++) {
				result.Add(minValue + ((maxValue - minValue) * i / count));
			}
			return result;
		}
		/// <summary>
		/// When summary values are included in shape titles, the titles bind to the combined label
		/// attribute that UpdateLabelAttribute writes. Otherwise they bind to the model's
		/// attribute, which may be null and then hides the titles.
		/// </summary>
		protected virtual string GetShapeTitleAttributeName(MapDashboardItemViewModel viewModel) {
			var choroplethViewModel = viewModel as ChoroplethMapDashboardItemViewModel;
			if(choroplethViewModel != null && choroplethViewModel.IncludeSummaryValueToShapeTitle)
				return IncludeSummaryValueShapeTitleAttributeName;
			return viewModel.ShapeTitleAttributeName;
		}
		/// <summary>
		/// Multiplies by ten until the last stop reaches maxValue. For example, a maximum of 2500
		/// gives 0, 10, 100, 1000, 10000.
		/// </summary>
		protected DoubleCollection GetWeightClusterRangeStops(double maxValue) {
			DoubleCollection weightRangeStops = GetColorClusterRangeStops();
			while (maxValue > weightRangeStops.Last())
				weightRangeStops.Add(weightRangeStops.Last() * 10);
			return weightRangeStops;
		}
		/// <summary>
		/// The state is stored for later re-queries by ProcessDataRequest. Clusterization info is
		/// null unless the model clusters.
		/// </summary>
		protected override DashboardItemDataInfo LoadDataCore(XpfItemState state) {
			this.state = state;
			state.ClusterizationInfo = GetClusterizationRequestInfo();
			return XpfDataService.GetDashboardItemData(state);
		}
		/// <summary>
		/// The geometry is read after the base update so that it comes from the new model;
		/// OnDataLoaded needs it to be current.
		/// </summary>
		public override void Update(XpfItemModel itemModel) {
			base.Update(itemModel);
			this.geometry = this.ViewModel.MapItems;
		}
		/// <summary>
		/// Builds the layers that match the model type, then recomputes the visibility, alignment
		/// and formatters of every legend. The legend view models share the same flag names, so
		/// each flag is set on all of them.
		/// </summary>
		protected override void OnDataLoaded(DashboardItemDataInfo result) {
			this.multiData = result.MDData;
			if(ViewModel is ChoroplethMapDashboardItemViewModel) {
				// Must exist before UpdateColorizerViewer, which reads values and unique values
				// through it.
				this.DataController = new ChoroplethMapViewerDataController(result.MDData, ((ChoroplethMapDashboardItemViewModel)ViewModel).AttributeDimensionId);
			}
			this.DashboardsLayerViewModel.Items = PrepareMapItems(this.geometry);
			if(ViewModel is ChoroplethMapDashboardItemViewModel) {
				UpdateColorizerViewer((ChoroplethMapDashboardItemViewModel)ViewModel, this.DashboardsLayerViewModel.Items);
			}
			if(this.ViewModel is GeoPointMapDashboardItemViewModel) {
				PrepareGeoPoints((GeoPointMapDashboardItemViewModel)ViewModel, result.MDData);
			}
			if (this.ViewModel is BubbleMapDashboardItemViewModel) {
				PrepareBubbles((BubbleMapDashboardItemViewModel)ViewModel, result.MDData);
			}
			if(this.ViewModel is PieMapDashboardItemViewModel) {
				PreparePies((PieMapDashboardItemViewModel)ViewModel, result.MDData);
			}
			UpdateTitleOptions();
			// Collapsing first clears the legends left over from a previous load or model type.
			foreach(MapLegendViewModelXpf legend in this.Legends) {
				legend.ColorScaleLegendVisibility = Visibility.Collapsed;
				legend.ColorListLegendVisibility = Visibility.Collapsed;
			}
			var choroplethModel = this.ViewModel as ChoroplethMapDashboardItemViewModel;
			if(choroplethModel != null) {
				var choroplethColorizer = choroplethModel.ChoroplethColorizer as MapValueColorizerViewModel;
				var choroplethLegend = choroplethModel.Legend;
				if(choroplethColorizer != null && choroplethLegend != null) {
					// A color legend appears only when the colorizer has range stops; vertical
					// orientation uses the scale form and horizontal uses the list form.
					if(choroplethLegend.Visible && choroplethColorizer.Colorizer.RangeStops.Count > 0) {
						if(choroplethLegend.Orientation == MapLegendOrientation.Vertical) {
							foreach(MapLegendViewModelXpf legend in this.Legends)
								legend.ColorScaleLegendVisibility = Visibility.Visible;
						}
						else {
							foreach(MapLegendViewModelXpf legend in this.Legends)
								legend.ColorListLegendVisibility = Visibility.Visible;
						}
						foreach(MapLegendViewModelXpf legend in this.Legends)
							legend.ColorLegendAlignment = ConvertLegendAlignment(choroplethLegend.Position);
					}
					// The value formatter is set even when the legend stays hidden.
					foreach(MapLegendViewModelXpf legend in this.Legends) {
						legend.ColorLegendFormatter.Formatter = FormatterBase.CreateFormatter(this.DataController.GetMeasureFormat(choroplethColorizer.ValueId));
					}
				}
			}
			// Same pattern for bubbles: a color legend needs a bound color measure, and a size
			// legend needs a bound weight measure.
			foreach(MapLegendViewModelXpf legend in this.Legends) {
				legend.BubbleColorScaleLegendVisibility = Visibility.Collapsed;
				legend.BubbleColorListLegendVisibility = Visibility.Collapsed;
				legend.BubbleSizeVisibility = Visibility.Collapsed;
			}
			var bubbleModel = this.ViewModel as BubbleMapDashboardItemViewModel;
			if(bubbleModel != null) {
				if (bubbleModel.ColorId != null && bubbleModel.ColorLegend.Visible) {
					if (bubbleModel.ColorLegend.Orientation == MapLegendOrientation.Vertical) {
						foreach (MapLegendViewModelXpf legend in this.Legends)
							legend.BubbleColorScaleLegendVisibility = Visibility.Visible;
					} else {
						foreach (MapLegendViewModelXpf legend in this.Legends)
							legend.BubbleColorListLegendVisibility = Visibility.Visible;
					}
					foreach (MapLegendViewModelXpf legend in this.Legends)
						legend.ColorLegendAlignment = ConvertLegendAlignment(bubbleModel.ColorLegend.Position);
				}
				if (bubbleModel.WeightId != null && bubbleModel.WeightedLegend.Visible) {
					foreach (MapLegendViewModelXpf legend in this.Legends) {
						legend.BubbleSizeVisibility = Visibility.Visible;
						legend.SizeLegendAlignment = ConvertLegendAlignment(bubbleModel.WeightedLegend.Position);
						// Linear weighted legends render inline and any other type renders nested.
						legend.SizeLegendMode = bubbleModel.WeightedLegend.Type == WeightedLegendType.Linear ? SizeLegendType.Inline : SizeLegendType.Nested;
					}
				}
			}
			// Pie legends follow the same pattern; the size legend depends on IsWeighted instead
			// of a weight id.
			foreach(MapLegendViewModelXpf legend in this.Legends) {
				legend.PieColorScaleLegendVisibility = Visibility.Collapsed;
				legend.PieColorListLegendVisibility = Visibility.Collapsed;
				legend.PieSizeVisibility = Visibility.Collapsed;
			}
			var pieModel = this.ViewModel as PieMapDashboardItemViewModel;
			if(pieModel != null) {
				if (pieModel.ColorLegend.Visible) {
					if (pieModel.ColorLegend.Orientation == MapLegendOrientation.Vertical) {
						foreach (MapLegendViewModelXpf legend in this.Legends)
							legend.PieColorScaleLegendVisibility = Visibility.Visible;
					} else {
						foreach (MapLegendViewModelXpf legend in this.Legends)
							legend.PieColorListLegendVisibility = Visibility.Visible;
					}
					foreach (MapLegendViewModelXpf legend in this.Legends)
						legend.ColorLegendAlignment = ConvertLegendAlignment(pieModel.ColorLegend.Position);
				}
				if (pieModel.IsWeighted && pieModel.WeightedLegend.Visible) {
					foreach (MapLegendViewModelXpf legend in this.Legends) {
						legend.PieSizeVisibility = Visibility.Visible;
						legend.SizeLegendAlignment = ConvertLegendAlignment(pieModel.WeightedLegend.Position);
						legend.SizeLegendMode = pieModel.WeightedLegend.Type == WeightedLegendType.Linear ? SizeLegendType.Inline : SizeLegendType.Nested;
					}
				}
			}
		}
		/// <summary>
		/// Takes the model's colors, or a copy of GradientColors so that trimming cannot alter the
		/// field. Colors beyond the number of stops are dropped: five colors and three stops keep
		/// the first three. Fewer colors than stops are left as they are.
		/// </summary>
		protected List<Color> PrepareChoroplethColorizerColors(MapColorizerViewModel colorizerViewModel, List<double> rangeStops) {
			List<Color> colors = colorizerViewModel.Colors != null
					? colorizerViewModel.Colors.Select(model => Color.FromRgb(model.R, model.G, model.B)).ToList()
					: new List<Color>(GradientColors);
			if (rangeStops != null) {
				var rangeStopsCount = rangeStops.Count;
				if (colors.Count > rangeStopsCount)
					colors.RemoveRange(rangeStopsCount, colors.Count - rangeStopsCount);
			}
			return colors;
		}
		/// <summary>
		/// Percent stops are mapped onto the data range. For example, min 10, max 110 and stops 0
		/// and 50 give 10 and 60. Absolute stops come back as the model's own list instance.
		/// </summary>
		protected List<double> PrepareChoroplethColorizerRangeStops(MapColorizerViewModel colorizerViewModel, double minValue, double maxValue) {
			List<double> rangeStops = colorizerViewModel.RangeStops;
			if(colorizerViewModel.UsePercentRangeStops)
				rangeStops = rangeStops.Select(r => minValue + r / 100 * (maxValue - minValue)).ToList();
			return rangeStops;
		}
		/// <summary>
		/// Each shape record becomes a MapDot or a MapPath carrying copies of its attributes.
		/// Highlighting starts off and is enabled later only for shapes that receive data in
		/// UpdateLabelAttribute. A null input gives an empty list.
		/// </summary>
		protected List<MapItem> PrepareMapItems(IEnumerable<MapShapeItem> shapeItems) {
			List<MapItem> results  = new List<MapItem>();
			if(shapeItems == null) return results;
			foreach(var record in shapeItems) {
				MapItem mapItem = null;
				var dot = record as MapShapeDot;
				if(dot != null)
					mapItem = PrepareMapDot(dot);
				var path = record as MapShapePath;
				if(path != null)
					mapItem = PrepareMapPath(path);
				FillAttributes(mapItem, record.Attributes);
				mapItem.EnableHighlighting = false;
				results.Add(mapItem);
			}
			return results;
		}
		/// <summary>
		/// Clears every layer's selection and then reselects the items that match the tuples.
		/// </summary>
		protected override void SetSelection(List<AxisPointTuple> values) {
			DashboardsLayerViewModel.SelectedItems.Clear();
			GeoPointLayerViewModel.GeoPointSelection.Clear();
			this.ClusteredGeoPointLayerViewModel.GeoPointClusteredSelection.Clear();
			BubbleLayerViewModel.BubblesSelection.Clear();
			PieLayerViewModel.PieSelection.Clear();
			if(ViewModel is ChoroplethMapDashboardItemViewModel) {
				// Choropleth tuples carry the shape's unique value as their first axis point, and
				// it is matched against the Selection attribute.
				var selectedItems = DashboardsLayerViewModel.Items.Where(item => item.Attributes[SelectionAttributeName] != null).Where(mapItem => values.Select(tuple => tuple.AxisPoints[0].UniqueValue).Any(sel => Equals(sel, mapItem.Attributes[SelectionAttributeName].Value)));
				foreach(var selected in selectedItems)
					DashboardsLayerViewModel.SelectedItems.Add(selected);
			}
			if(this.ViewModel is GeoPointMapDashboardItemViewModelBase) {
				// For geo point models, a tuple's first axis point holds the longitude value and
				// its parent holds the latitude value. The same test is applied to points,
				// clusters, bubbles, pie segments and unweighted pies.
				var geoPoints = GeoPointLayerViewModel.GeoPoints == null ? new GeoPointDataXpf[0] : GeoPointLayerViewModel.GeoPoints.Where(geoPoint => values.Select(tuple => tuple.AxisPoints[0]).Any(axisPoint => Equals(axisPoint.UniqueValue, geoPoint.LongitudeSelection) && Equals(axisPoint.Parent.UniqueValue, geoPoint.LatitudeSelection)));
				foreach(var geoPoint in geoPoints)
					GeoPointLayerViewModel.GeoPointSelection.Add(geoPoint);
				var clusteredPoints = ClusteredGeoPointLayerViewModel.ClusteredGeoPoints == null ? new GeoPointDataXpf[0] : ClusteredGeoPointLayerViewModel.ClusteredGeoPoints.Where(geoPoint => values.Select(tuple => tuple.AxisPoints[0]).Any(axisPoint => Equals(axisPoint.UniqueValue, geoPoint.LongitudeSelection) && Equals(axisPoint.Parent.UniqueValue, geoPoint.LatitudeSelection)));
				foreach (var geoPoint in clusteredPoints)
					this.ClusteredGeoPointLayerViewModel.GeoPointClusteredSelection.Add(geoPoint);
				var bubbles = BubbleLayerViewModel.Bubbles == null ? new DashboardMapBubble[0] : BubbleLayerViewModel.Bubbles.Where(bubble => values.Select(tuple => tuple.AxisPoints[0]).Any(axisPoint => Equals(axisPoint.UniqueValue, bubble.LongitudeSelection) && Equals(axisPoint.Parent.UniqueValue, bubble.LatitudeSelection)));
				foreach(var bubble in bubbles)
					BubbleLayerViewModel.BubblesSelection.Add(bubble);
				var pieSegments = PieLayerViewModel.PieSegmentData == null ? new DashboardMapPieSegment[0] : PieLayerViewModel.PieSegmentData.Where(segment => values.Select(tuple => tuple.AxisPoints[0]).Any(axisPoint => Equals(axisPoint.UniqueValue, segment.LongitudeSelection) && Equals(axisPoint.Parent.UniqueValue, segment.LatitudeSelection)));
				foreach(var segment in pieSegments)
					PieLayerViewModel.PieSelection.Add(segment);
				// Unweighted pies keep their selection values as one-element arrays, so index 0 is
				// read.
				var unweightedPies = PieData == null ? new MapPie[0] : PieData.Where(pie => values.Select(tuple => tuple.AxisPoints[0]).Any(axisPoint => Equals(axisPoint.UniqueValue, ((IList)pie.Attributes["LongitudeSelection"].Value)[0]) && Equals(axisPoint.Parent.UniqueValue, ((IList)pie.Attributes["LatitudeSelection"].Value)[0])));
				foreach (var pie in unweightedPies)
					PieLayerViewModel.PieSelection.Add(pie);
			}
		}
		/// <summary>
		/// The counterpart of SetSelection: the tuples of what the layers hold as selected, keyed
		/// as GetAxisPointTuple keys a click. Items with no matching axis point are skipped, and
		/// the segments of one pie give one tuple.
		/// </summary>
		System.Collections.Generic.IList<AxisPointTuple> GetSelection() {
			// Pairs are built as latitude then longitude, the same order that GetAxisPointTuple
			// uses for a click.
			var values = new List<object[]>();
			if(ViewModel is ChoroplethMapDashboardItemViewModel)
				values.AddRange(DashboardsLayerViewModel.SelectedItems.OfType<MapItem>().Where(item => item.Attributes[SelectionAttributeName] != null).Select(item => new object[] { item.Attributes[SelectionAttributeName].Value }));
			if(ViewModel is GeoPointMapDashboardItemViewModelBase) {
				values.AddRange(GeoPointLayerViewModel.GeoPointSelection.Concat(ClusteredGeoPointLayerViewModel.GeoPointClusteredSelection).OfType<GeoPointDataXpf>().Select(point => new object[] { point.LatitudeSelection, point.LongitudeSelection }));
				values.AddRange(BubbleLayerViewModel.BubblesSelection.OfType<DashboardMapBubble>().Select(bubble => new object[] { bubble.LatitudeSelection, bubble.LongitudeSelection }));
				values.AddRange(PieLayerViewModel.PieSelection.OfType<DashboardMapPieSegment>().Select(segment => new object[] { segment.LatitudeSelection, segment.LongitudeSelection }));
				values.AddRange(PieLayerViewModel.PieSelection.OfType<MapPie>().Select(pie => new object[] { ((IList)pie.Attributes["LatitudeSelection"].Value)[0], ((IList)pie.Attributes["LongitudeSelection"].Value)[0] }));
			}
			return values.Select(value => multiData.GetAxisPointByUniqueValues("Default", value)).Where(axisPoint => axisPoint != null).Distinct().Select(axisPoint => new AxisPointTuple(axisPoint)).ToList();
		}
		/// <summary>
		/// A pattern of "{name}" makes the layer display that attribute's value as each shape's
		/// title.
		/// </summary>
		private void UpdateTitleOptions() {
			string shapeTitleAttributeName = GetShapeTitleAttributeName(ViewModel);
			DashboardsLayerViewModel.ShapeTitlesPattern = null;
			if(shapeTitleAttributeName != null) {
				DashboardsLayerViewModel.ShapeTitlesVisibility = VisibilityMode.Visible;
				DashboardsLayerViewModel.ShapeTitlesPattern = "{" + shapeTitleAttributeName + "}";
			} else
				DashboardsLayerViewModel.ShapeTitlesVisibility = VisibilityMode.Hidden;
		}
		/// <summary>
		/// Springs are switched off so that the jump is not animated. The zoom is fitted so the
		/// model's corners fill the current client size, then reduced by ZoomPadding if paddings
		/// are requested.
		/// </summary>
		void SetInitialViewport() {
			this.UseSprings = false;
			var viewport = this.ViewModel.Viewport;
			var center = new GeoPoint(viewport.CenterPointLatitude, viewport.CenterPointLongitude);
			this.mapControl.CenterPoint = center;
			this.mapControl.ZoomLevel = ZoomToRegionHelper.CalculateZoomLevel(new GeoPoint(viewport.TopLatitude, viewport.LeftLongitude), new GeoPoint(viewport.BottomLatitude, viewport.RightLongitude),
				this.mapControl.ZoomLevel, center, new MapSizeCore(this.clientWidth, this.clientHeight), 0);
			if(viewport.CreateViewerPaddings)
				this.mapControl.ZoomLevel -= ZoomPadding;
			this.UseSprings = true;
		}
		/// <summary>
		/// Returns true when an item must not become selected. In choropleth maps, shapes without a
		/// Selection attribute (no matching data) are rejected. In geo point maps, background
		/// shapes on DashboardsLayer are rejected. For other models, every item is rejected.
		/// </summary>
		bool CancelSelection(MapItem item) {
			if(ViewModel is ChoroplethMapDashboardItemViewModel)
				return !item.Attributes.Select(attr => attr.Name).Contains(SelectionAttributeName);
			return !(ViewModel is GeoPointMapDashboardItemViewModelBase) || item.Layer.Name == "DashboardsLayer";
		}
		/// <summary>
		/// Compares the new center with the model viewport's center in screen space. It returns
		/// true when either axis differs by more than CenterPointAvailableOffset; for example, x
		/// 106 against 100 differs by 6, which exceeds 5.
		/// </summary>
		bool CheckCenterPointOffset(GeoPoint newCenter) {
			var mapPoint = mapControl.CoordPointToScreenPoint(newCenter);
			var prevCenter = new GeoPoint(this.ViewModel.Viewport.CenterPointLatitude, this.ViewModel.Viewport.CenterPointLongitude);
			var vmPoint = mapControl.CoordPointToScreenPoint(prevCenter);
			return Math.Abs(mapPoint.X - vmPoint.X) > CenterPointAvailableOffset ||
				Math.Abs(mapPoint.Y - vmPoint.Y) > CenterPointAvailableOffset;
		}
		/// <summary>
		/// TopLeft and any unlisted position map to TopLeft.
		/// </summary>
		LegendAlignment ConvertLegendAlignment(MapLegendPosition position) {
			switch(position) {
				case MapLegendPosition.TopCenter:
					return LegendAlignment.TopCenter;
				case MapLegendPosition.TopRight:
					return LegendAlignment.TopRight;
				case MapLegendPosition.BottomLeft:
					return LegendAlignment.BottomLeft;
				case MapLegendPosition.BottomCenter:
					return LegendAlignment.BottomCenter;
				case MapLegendPosition.BottomRight:
					return LegendAlignment.BottomRight;
				default:
					return LegendAlignment.TopLeft;
			}
		}
		/// <summary>
		/// Clamps the latitude to the range -90 to 90, so 95 becomes 90 and -120 becomes -90.
		/// </summary>
		double CorrectLatitude(object value) {
			double doubleValue = Helper.ConvertToDouble(value);
			if(doubleValue > 90)
				return 90;
			if(doubleValue < -90)
				return -90;
			return doubleValue;
		}
		/// <summary>
		/// With an argument dimension, each row gives one segment, and each argument value gets an
		/// index in order of first appearance: rows A, B, A give indices 0, 1, 0. Without an
		/// argument, each row gives one segment per value measure, so 3 rows and 2 values give 6
		/// segments.
		/// </summary>
		List<DashboardMapPieSegment> CreatePieSegments(PieMapDashboardItemViewModel viewModel, MultiDimensionalData mdData) {
			var dataController = new GeoPointMapViewerDataController(viewModel, mdData);
			var dataSource = (PieMapMultiDimensionalDataSource)dataController.GetDataSource();
			var argumentIndexDictionary = new Dictionary<object, int>();
			List<DashboardMapPieSegment> data = new List<DashboardMapPieSegment>();
			int index = 0;
			for(int i = 0; i < dataSource.Count; i++) {
				if(viewModel.ArgumentDataId != null) {
					DashboardMapPieSegment segment = new DashboardMapPieSegment(viewModel, dataSource, i);
					segment.Fill(viewModel, dataSource, i);
					object uniqueValue = segment.Argument.Value;
					int argumentIndex;
					if(argumentIndexDictionary.TryGetValue(uniqueValue, out argumentIndex))
						segment.SetPieArgumentIndex(argumentIndex);
					else {
						argumentIndexDictionary.Add(uniqueValue, index);
						segment.SetPieArgumentIndex(index);
						index++;
					}
					data.Add(segment);
				}
				else
					for(int j = 0; j < viewModel.Values.Count; j++) {
						DashboardMapPieSegment segment = new DashboardMapPieSegment(viewModel, dataSource, i);
						segment.Fill(viewModel.Values[j], dataSource, i, j);
						data.Add(segment);
					}
			}
			// Size legend formatting follows the data source's value format when it has one.
			ValueFormatViewModel sizeLegendFormat = dataSource.GetValueFormat();
			if(sizeLegendFormat != null)
				foreach(MapLegendViewModelXpf legend in this.Legends) {
					legend.SizeLegendFormatter.Formatter = FormatterBase.CreateFormatter(sizeLegendFormat);
				}
			return data;
		}

		/// <summary>
		/// Copies each attribute's name and value into a new MapItemAttribute on the item.
		/// </summary>
		void FillAttributes(MapItem item, List<MapShapeItemAttribute> attributes) {
			foreach(IMapItemAttribute attributeModel in attributes) {
				item.Attributes.Add(new MapItemAttribute() { Name = attributeModel.Name, Value = attributeModel.Value });
			}
		}
		/// <summary>
		/// Tooltip order is dimensions, then the cluster count, then the main tooltip lines, then
		/// the measures.
		/// </summary>
		void FillBubbleTooltip(MapBubble bubble, List<TooltipItem> toolTipItems) {
			GeoPointMapDashboardItemViewModelBase viewModel = (GeoPointMapDashboardItemViewModelBase)ViewModel;
			this.ConfigureTooltipDimensionsInformation(bubble, false, toolTipItems);
			// The "points" line appears only for real clusters, meaning a count above one.
			if(viewModel.EnableClustering && bubble.Attributes["ClusteredCount"] != null) {
				int clusteredCount = (int)bubble.Attributes["ClusteredCount"].Value;
				if(clusteredCount > 1) {
					toolTipItems.Add(new TooltipItem(String.Format("{0} points", clusteredCount), FontWeights.Bold));
				}
			}
			var tooltip = bubble.Attributes["MainTooltip"].Value as IList<string>;
			if(tooltip != null) {
				foreach(string value in tooltip) {
					toolTipItems.Add(new TooltipItem(value));
				}
			}
			this.ConfigTooltipMeasuresInformation(viewModel.TooltipMeasures, bubble, false, toolTipItems);
		}
		/// <summary>
		/// Shows the title attribute in bold, then either the colorizer value or the actual and
		/// delta values, then the tooltip measures. Lines that depend on data appear only when the
		/// shape's binding attribute exists.
		/// </summary>
		void FillChoroplethTooltip(MapItem item, List<TooltipItem> toolTipItems) {
			ChoroplethMapDashboardItemViewModel choroplethModel = (ChoroplethMapDashboardItemViewModel)ViewModel;
			var mainAttribute = item.Attributes.FirstOrDefault(attr => attr.Name == choroplethModel.ToolTipAttributeName);
			if(mainAttribute != null) {
				toolTipItems.Add(new TooltipItem(mainAttribute.Value.ToString(), FontWeights.Bold));
			}
			if(choroplethModel.ChoroplethColorizer != null) {
				MapItemAttribute bindingAttribute = item.Attributes[choroplethModel.ChoroplethColorizer.AttributeName];
				if(bindingAttribute != null) {
					MapValueColorizerViewModel colorizerModel = choroplethModel.ChoroplethColorizer as MapValueColorizerViewModel;
					if(colorizerModel != null) {
						string actualValue = this.DataController.GetDisplayText(bindingAttribute.Value, colorizerModel.ValueId);
						if(actualValue != null) {
							toolTipItems.Add(new TooltipItem(String.Format(ToolTipPattern, colorizerModel.ValueName, actualValue)));
						}
					}
					MapDeltaColorizerViewModel deltaColorizerModel = choroplethModel.ChoroplethColorizer as MapDeltaColorizerViewModel;
					if(deltaColorizerModel != null) {
						DeltaValue deltaValue = this.DataController.GetDeltaValue(bindingAttribute.Value, deltaColorizerModel.DeltaValueId);
						if(deltaValue != null) {
							toolTipItems.Add(new TooltipItem(String.Format(ToolTipPattern, deltaColorizerModel.ActualValueName, deltaValue.ActualValue.DisplayText)));
							// The second delta line follows the configured delta type;
							// GetDeltaValue returns null for other types and the line is then
							// omitted.
							MeasureValue targetValue = GetDeltaValue(deltaValue, deltaColorizerModel.DeltaValueType);
							if(targetValue != null) {
								toolTipItems.Add(new TooltipItem(String.Format(ToolTipPattern, deltaColorizerModel.DeltaValueName, targetValue.DisplayText)));
							}
						}
					}
					this.FillToolTipMeasures(choroplethModel.TooltipMeasures, bindingAttribute, toolTipItems);
				}
			}
		}
		/// <summary>
		/// Uses the same dimension layout as ConfigureTooltipDimensionsInformation, but reads the
		/// values and their count from the point's own data; captions still come from the model by
		/// index.
		/// </summary>
		void FillGeoPointTooltip(MapCustomElement geoPoint, List<TooltipItem> toolTipItems) {
			GeoPointDataXpf geoPointData = (GeoPointDataXpf)geoPoint.Content;
			GeoPointMapDashboardItemViewModelBase viewModel = (GeoPointMapDashboardItemViewModelBase)ViewModel;
			if(geoPointData.TooltipDimensions != null) {
				for(int i = 0; i < geoPointData.TooltipDimensions.Count; i++) {
					if(geoPointData.TooltipDimensions.Count > 1) {
						toolTipItems.Add(new TooltipItem(viewModel.TooltipDimensions[i].Caption, FontWeights.Bold));
						toolTipItems.Add(new TooltipItem(geoPointData.TooltipDimensions[i])); }
					else
						toolTipItems.Add(new TooltipItem(geoPointData.TooltipDimensions[i], FontWeights.Bold));
				}
			}
			var tooltips = geoPointData.MainTooltip;
			foreach (string t in tooltips) {
				toolTipItems.Add(new TooltipItem(t));
			}
			if (geoPointData.TooltipMeasures != null) {
				for(int i = 0; i < geoPointData.TooltipMeasures.Count; i++) {
					toolTipItems.Add(new TooltipItem(String.Format(ToolTipPattern, ((MapDashboardItemViewModel)viewModel).TooltipMeasures[i].Caption, geoPointData.TooltipMeasures[i])));
				}
			}
		}
		/// <summary>
		/// Pie attributes hold one entry per segment. The cluster count is read from the first
		/// segment, while the main tooltip lines of every segment are listed.
		/// </summary>
		void FillPieTooltip(MapPie pie, List<TooltipItem> toolTipItems) {
			PieMapDashboardItemViewModel viewModel = (PieMapDashboardItemViewModel)ViewModel;
			this.ConfigureTooltipDimensionsInformation(pie, true, toolTipItems);
			if(viewModel.EnableClustering) {
				int clusteredCount = (int)((IList)pie.Attributes["ClusteredCount"].Value)[0];
				if(clusteredCount > 1) {
					toolTipItems.Add(new TooltipItem(String.Format("{0} points", clusteredCount), FontWeights.Bold));
				}
			}
			var tooltips = (IList)pie.Attributes["MainTooltip"].Value;
			foreach(IList<string> list in tooltips) {
				if(list != null)
					foreach(string t in list) {
						toolTipItems.Add(new TooltipItem(t));
					}
			}
			this.ConfigTooltipMeasuresInformation(viewModel.TooltipMeasures, pie, true, toolTipItems);
		}
		/// <summary>
		/// Each measure's display text is looked up through DataController with the shape's binding
		/// value; measures without text are skipped.
		/// </summary>
		void FillToolTipMeasures(IList<TooltipDataItemViewModel> tooltipMeasuresViewModel, MapItemAttribute bindingAttribute, List<TooltipItem> toolTipItems) {
			if(tooltipMeasuresViewModel != null) {
				foreach (TooltipDataItemViewModel measure in tooltipMeasuresViewModel) {
					string tooltipMeasure = DataController.GetDisplayText(bindingAttribute.Value, measure.DataId);
					if (tooltipMeasure != null)
						toolTipItems.Add(new TooltipItem(String.Format(ToolTipPattern, measure.Caption, tooltipMeasure)));
				}
			}
		}
		/// <summary>
		/// Hit-tests the point and collects the values that identify the item. A later match
		/// overwrites an earlier one, so a custom element takes precedence over a pie, and a pie
		/// over a bubble. Geo values are latitude then longitude on the "Default" axis. It returns
		/// null when nothing resolves to an axis point.
		/// </summary>
		AxisPointTuple GetAxisPointTuple(Point location) {
			System.Collections.Generic.IEnumerable<object> values = null;// no hitInfo
			MapHitInfo hitInfo = mapControl.CalcHitInfo(location);
			if(ViewModel is ChoroplethMapDashboardItemViewModel && hitInfo.InMapPath) {
				MapPath mapPath = hitInfo.MapPath;
				MapItemAttributeCollection attributes = mapPath.Attributes;
				if(attributes != null && attributes.Count > 0) {
					MapItemAttribute selectionAttribute = attributes[SelectionAttributeName];
					if(selectionAttribute!= null)
						values = new List<object>() { selectionAttribute.Value };
				}
			}
			if(ViewModel is GeoPointMapDashboardItemViewModelBase) {
				if(hitInfo.InMapBubble)
					values = new List<object>() { hitInfo.MapBubble.Attributes["LatitudeSelection"].Value, hitInfo.MapBubble.Attributes["LongitudeSelection"].Value };
				if(hitInfo.InMapPie)
					values = new List<object>() { ((IList)hitInfo.MapPie.Attributes["LatitudeSelection"].Value)[0], ((IList)hitInfo.MapPie.Attributes["LongitudeSelection"].Value)[0] };
				if(hitInfo.InCustomElement) {
					GeoPointDataXpf data = (GeoPointDataXpf)((MapCustomElement)hitInfo.HitObjects.First()).Content;
					values = new List<object>() { data.LatitudeSelection, data.LongitudeSelection };
				}
			}
			if(values != null) {
				AxisPoint axisPoint = multiData.GetAxisPointByUniqueValues("Default", values.ToArray());
				if(axisPoint != null)
					return new AxisPointTuple(axisPoint);
			}
			return null;
		}
		/// <summary>
		/// Returns null unless a geo point model has clustering on. The client size is rounded to
		/// whole units, and the viewport is the user's current one when known, otherwise the
		/// model's.
		/// </summary>
		MapClusterizationRequestInfo GetClusterizationRequestInfo() {
			MapClusterizationRequestInfo requestInfo = null;
			var geoPointModel = ViewModel as GeoPointMapDashboardItemViewModelBase;
			if(geoPointModel != null && geoPointModel.EnableClustering) {
				requestInfo = new MapClusterizationRequestInfo() {
					ClientSize = new System.Drawing.Size(Convert.ToInt32(this.clientWidth), Convert.ToInt32(this.clientHeight))
				};
				if(this.clientViewport != null)
					requestInfo.Viewport = new MapViewportState() {
						CenterPointLatitude = this.clientViewport.Center.Latitude,
						CenterPointLongitude = this.clientViewport.Center.Longitude,
						BottomLatitude = this.clientViewport.BottomRight.Latitude,
						TopLatitude = this.clientViewport.TopLeft.Latitude,
						LeftLongitude = this.clientViewport.TopLeft.Longitude,
						RightLongitude = this.clientViewport.BottomRight.Longitude
					};
				else
					requestInfo.Viewport = new MapViewportState() {
						CenterPointLatitude = ViewModel.Viewport.CenterPointLatitude,
						CenterPointLongitude = ViewModel.Viewport.CenterPointLongitude,
						BottomLatitude = ViewModel.Viewport.BottomLatitude,
						TopLatitude = ViewModel.Viewport.TopLatitude,
						LeftLongitude = ViewModel.Viewport.LeftLongitude,
						RightLongitude = ViewModel.Viewport.RightLongitude
					};
			}
			return requestInfo;
		}
		/// <summary>
		/// Only Warning and the two arrow indicators get a color; every other indicator gives None,
		/// and no DeltaColor attribute is then written.
		/// </summary>
		DeltaColorType GetDeltaColorType(IndicatorType indicatorType, bool isGood) {
			switch(indicatorType) {
				case IndicatorType.Warning:
					return DeltaColorType.Warning;
				case IndicatorType.UpArrow:
				case IndicatorType.DownArrow:
					return isGood ? DeltaColorType.Good : DeltaColorType.Bad;
				default:
					return DeltaColorType.None;
			}
		}
		/// <summary>
		/// Any other delta type gives null, and callers then fall back to the actual value.
		/// </summary>
		MeasureValue GetDeltaValue(DeltaValue deltaValue, DeltaValueType deltaValueType) {
			switch(deltaValueType) {
				case DeltaValueType.AbsoluteVariation:
					return deltaValue.AbsoluteVariation;
				case DeltaValueType.PercentVariation:
					return deltaValue.PercentVariation;
				case DeltaValueType.PercentOfTarget:
					return deltaValue.PercentOfTarget;
				default:
					return null;
			}
		}
		/// <summary>
		/// Builds the tooltip lines for whichever kind of item is under the mouse. MapItem is
		/// tested last, as the fallback for anything not matched earlier. ToolTipItems is replaced
		/// before the tooltip is attached, so the tooltip shows the new lines. The hand cursor
		/// signals that the item is clickable.
		/// </summary>
		void OnItemMouseEnter(object sender, MouseEventArgs e) {
			List<TooltipItem> toolTipItems = new List<TooltipItem>();
			if(sender is MapCustomElement) {
				MapCustomElement geoPoint = (MapCustomElement)sender;
				GeoPointDataXpf geoPointData = (GeoPointDataXpf)geoPoint.Content;
				// Hovered is cleared again in OnItemMouseLeave.
				geoPointData.Hovered = true;
				FillGeoPointTooltip(geoPoint, toolTipItems);
			}
			else if(sender is MapBubble) {
				FillBubbleTooltip((MapBubble)sender, toolTipItems);
			}
			else if(sender is MapPie) {
				FillPieTooltip((MapPie)sender, toolTipItems);
			}
			else if(sender is MapItem) {
				FillChoroplethTooltip((MapItem)sender, toolTipItems);
			}
			ToolTipItems = toolTipItems;
			MayBe.Do(e.OriginalSource as FrameworkElement, x => {
				x.ToolTip = ToolTipService.ToolTip;
				x.Cursor = Cursors.Hand;
			});
		}
		/// <summary>
		/// Only geo point elements carry hover state; leaving other items needs no action.
		/// </summary>
		void OnItemMouseLeave(object sender, MouseEventArgs e) {
			MapCustomElement geoPoint = sender as MapCustomElement;
			if(geoPoint != null) {
				GeoPointDataXpf geoPointData = (GeoPointDataXpf)geoPoint.Content;
				geoPointData.Hovered = false;
			}
		}
		/// <summary>
		/// Runs once after resizing settles: it re-queries for the new size, handles a pending
		/// viewport change if one is still queued, and stops itself so that it does not repeat.
		/// </summary>
		void OnSizeChangedTimerTick(object sender, EventArgs e) {
			this.ProcessDataRequest();
			if(this.viewportChangedTimer.IsEnabled)
				this.RaiseFileLayerViewportChanged();
			this.sizeChangedTimer.Stop();
		}
		/// <summary>
		/// RaiseFileLayerViewportChanged stops this timer, so each burst of viewport changes ends
		/// in a single tick.
		/// </summary>
		void OnViewportChangedTimerTick(object sender, EventArgs e) {
			this.RaiseFileLayerViewportChanged();
		}
		/// <summary>
		/// Bubbles with a weight measure use the larger maximum size and four weight stops taken
		/// from the smallest to the largest weight. Without a weight they use fixed stops of 0 and
		/// 2. Color stops come from the colorizer model, or a single 0 when no color measure is
		/// bound. With no bubbles, the stops, colorizer and formatters are left as they were.
		/// </summary>
		void PrepareBubbles(BubbleMapDashboardItemViewModel bubbleModel, MultiDimensionalData data) {
			var dataController = new GeoPointMapViewerDataController(bubbleModel, data);
			var dataSource = (BubbleMapMultiDimensionalDataSource)dataController.GetDataSource();
			BubbleLayerViewModel.Bubbles = GetBubbleData(bubbleModel, dataSource);
			BubbleLayerViewModel.BubbleMaxSize = bubbleModel.WeightId != null ? MaxBubbleSizeDefault : ClusteredBubbleSize;
			if (BubbleLayerViewModel.Bubbles.Count > 0) {
				BubbleLayerViewModel.BubbleRangeStops = bubbleModel.WeightId != null ? GetRangeStops(BubbleLayerViewModel.Bubbles.Min(bubble => bubble.Weight), BubbleLayerViewModel.Bubbles.Max(bubble => bubble.Weight), BubbleWeightRangeStopCount) : new DoubleCollection { 0, 2 };
				List<double> rangeStops = bubbleModel.ColorId != null ? PrepareChoroplethColorizerRangeStops(bubbleModel.Colorizer, BubbleLayerViewModel.Bubbles.Min(bubble => bubble.Color), BubbleLayerViewModel.Bubbles.Max(bubble => bubble.Color)) : new List<double> { 0 };
				List<Color> colors = PrepareChoroplethColorizerColors(bubbleModel.Colorizer, rangeStops);
				PrepareMapColorizer(colors, rangeStops, "Color");
				ValueFormatViewModel colorizerFormat = dataSource.GetColorFormat();
				if(colorizerFormat != null)
					foreach(MapLegendViewModelXpf legend in this.Legends) {
						legend.ColorLegendFormatter.Formatter = FormatterBase.CreateFormatter(colorizerFormat);
					}
				ValueFormatViewModel sizeLegendFormat = dataSource.GetWeightFormat();
				if(sizeLegendFormat != null)
					foreach(MapLegendViewModelXpf legend in this.Legends) {
						legend.SizeLegendFormatter.Formatter = FormatterBase.CreateFormatter(sizeLegendFormat);
					}
			}
		}
		/// <summary>
		/// Cluster markers grow by 10 for each weight stop beyond the four color stops. For
		/// example, a largest count of 2500 gives five weight stops and a maximum size of 70.
		/// Colors follow fixed stops of 0, 10, 100 and 1000 on the ClusteredCount attribute.
		/// </summary>
		void PrepareClusteredGeoPointData(List<GeoPointDataXpf> clusteredGeoPoints) {
			this.ClusteredGeoPointLayerViewModel.ClusteredGeoPoints = clusteredGeoPoints;
			this.ClusteredGeoPointLayerViewModel.ClusteredGeoPointMaxSize = MaxClusteredBubbleSize;
			if (clusteredGeoPoints.Count > 0) {
				DoubleCollection weightRangeStops = GetWeightClusterRangeStops(clusteredGeoPoints.Max(geoPoint => geoPoint.ClusteredCount));
				DoubleCollection colorRangeStops = GetColorClusterRangeStops();
				for(int i = 0; i < weightRangeStops.Count - colorRangeStops.Count; i++){
					this.ClusteredGeoPointLayerViewModel.ClusteredGeoPointMaxSize += 10;
				}
				this.ClusteredGeoPointLayerViewModel.ClusteredGeoPointRangeStops = weightRangeStops;
				PrepareMapColorizer(new List<Color> { Colors.Blue, Colors.Green, Colors.Orange, Colors.Red }, colorRangeStops.ToList(), "ClusteredCount");
			}
		}
		/// <summary>
		/// Points whose cluster count is above one go to the clustered list, and the rest go to the
		/// plain layer. The clustered layer is updated only when clustering is enabled.
		/// </summary>
		void PrepareGeoPoints(GeoPointMapDashboardItemViewModel viewModel, MultiDimensionalData data) {
			var dataController = new GeoPointMapViewerDataController(viewModel, data);
			var dataSource = (GeoPointMapMultiDimensionalDataSource)dataController.GetDataSource();
			var geoPoints = new List<GeoPointDataXpf>();
			var clusteredGeoPoints = new List<GeoPointDataXpf>();
			for (int i = 0; i < dataSource.Count; i ++) {
				GeoPointDataXpf geoPointData = ViewModelSource.Create(() => new GeoPointDataXpf(viewModel, dataSource, i));
				if (geoPointData.ClusteredCount > 1)
					clusteredGeoPoints.Add(geoPointData);
				else
					geoPoints.Add(geoPointData);
			}
			GeoPointLayerViewModel.GeoPoints = geoPoints;
			if (viewModel.EnableClustering) {
				this.PrepareClusteredGeoPointData(clusteredGeoPoints);
			}
		}
		/// <summary>
		/// Fills the single shared colorizer, so the layer prepared last in a load decides the
		/// colors. attributeName names the item attribute whose value selects a color.
		/// </summary>
		void PrepareMapColorizer(List<Color> colors, List<double> rangeStops, string attributeName) {
			var colorCollection = new ColorCollection();
			foreach(Color color in colors)
				colorCollection.Add(color);
			var rangeStopsCollection = new DoubleCollection();
			foreach(double rangeStop in rangeStops)
				rangeStopsCollection.Add(rangeStop);
			this.Colorizer.Colors = colorCollection;
			this.Colorizer.RangeStops = rangeStopsCollection;
			this.Colorizer.AttributeName = attributeName;
		}
		MapDot PrepareMapDot(MapShapeDot shapeDot) {
			return new MapDot {
				Location = new GeoPoint(shapeDot.Latitude, shapeDot.Longitude),
			};
		}
		/// <summary>
		/// Each segment becomes a figure, and each of its boundaries becomes a further figure with
		/// the same closed and filled flags. The first point of each point list becomes the
		/// StartPoint and also stays in the polyline, so each list needs at least one point.
		/// </summary>
		MapPath PrepareMapPath(MapShapePath shapePath) {
			MapPathGeometry path = new MapPathGeometry();
			foreach(var segment in shapePath.Segments) {
				MapPathFigure figure = new MapPathFigure();
				MapPolyLineSegment lineSegment = new MapPolyLineSegment();
				figure.IsClosed = segment.IsClosed;
				figure.IsFilled = segment.IsFilled;
				foreach(var point in segment.Points) {
					lineSegment.Points.Add(new GeoPoint(point.Latitude, point.Longitude));
				}
				figure.StartPoint = lineSegment.Points[0];
				figure.Segments.Add(lineSegment);
				path.Figures.Add(figure);
				foreach(var boundary in segment.Boundaries) {
					MapPathFigure boundaryFigure = new MapPathFigure();
					MapPolyLineSegment boundaryLineSegment = new MapPolyLineSegment();
					boundaryFigure.IsClosed = segment.IsClosed;
					boundaryFigure.IsFilled = segment.IsFilled;
					foreach(var point in boundary.Points) {
						boundaryLineSegment.Points.Add(new GeoPoint(point.Latitude, point.Longitude));
					}
					boundaryFigure.StartPoint = boundaryLineSegment.Points[0];
					boundaryFigure.Segments.Add(boundaryLineSegment);
					path.Figures.Add(boundaryFigure);
				}
			}
			return new MapPath() {
				Data = path
			};
		}
		/// <summary>
		/// Weighted pies get range stops over the per-pie sums of segment values: sums of 10 and 40
		/// give 10, 17.5, 25 and 32.5. Unweighted pies are built here as MapPie items, one per
		/// PieItemDataMember group.
		/// </summary>
		void PreparePies(PieMapDashboardItemViewModel viewModel, MultiDimensionalData data) {
			PieLayerViewModel.PieSegmentData = this.CreatePieSegments(viewModel, data);
			PieLayerViewModel.WeightedPies = viewModel.IsWeighted;
			if (viewModel.IsWeighted) {
				if (PieLayerViewModel.PieSegmentData.Count > 0) {
					double rangeStart = PieLayerViewModel.PieSegmentData.GroupBy(segment => segment.PieItemDataMember).Min(group => group.Sum(segment => segment.Value));
					double rangeEnd = PieLayerViewModel.PieSegmentData.GroupBy(segment => segment.PieItemDataMember).Max(group => group.Sum(segment => segment.Value));
					PieLayerViewModel.PieRangeStops = GetRangeStops(rangeStart, rangeEnd, PieValueRangeStopCount);
				}
			} else
				this.PieData = PieLayerViewModel.PieSegmentData.GroupBy(segment => segment.PieItemDataMember).Select(group => {
					// The first segment supplies the location and the selection values for its
					// whole group.
					DashboardMapPieSegment sample = group.First();
					MapPie pieData = new MapPie() {
						Location = new GeoPoint(CorrectLatitude(sample.Latitude), Helper.ConvertToDouble(sample.Longitude))
					};
					foreach(DashboardMapPieSegment segment in group)
						pieData.Segments.Add(new PieSegment() {
							SegmentId = segment.Argument,
							Value = segment.Value
						});
					// Tooltip and count attributes hold one entry per segment; the tooltip code
					// reads them with that layout.
					pieData.Attributes.Add(new MapItemAttribute() {
						Name = "ClusteredCount",
						Value = group.Select(segment => segment.ClusteredCount).ToArray()
					});
					pieData.Attributes.Add(new MapItemAttribute() {
						Name = "TooltipDimensions",
						Value = group.Select(segment => segment.TooltipDimensions).ToArray()
					});
					pieData.Attributes.Add(new MapItemAttribute() {
						Name = "TooltipMeasures",
						Value = group.Select(segment => (IList<object>)segment.TooltipMeasures).ToArray()
					});
					pieData.Attributes.Add(new MapItemAttribute() {
						Name = "MainTooltip",
						Value = group.Select(segment => segment.MainTooltip).ToArray()
					});
					pieData.Attributes.Add(new MapItemAttribute() {
						Name = "LatitudeSelection",
						Value = new object[] { sample.LatitudeSelection }
					});
					pieData.Attributes.Add(new MapItemAttribute() {
						Name = "LongitudeSelection",
						Value = new object[] { sample.LongitudeSelection }
					});
					// The size starts at 20, gains 10 for a cluster and 10 when more than one
					// segment is non-zero, so it is 20, 30 or 40.
					pieData.Size = 20;
					if(sample.ClusteredCount > 1)
						pieData.Size += 10;
					if(group.Count(segment => segment.Value != 0) > 1)
						pieData.Size += 10;
					pieData.MouseEnter += OnItemMouseEnter;
					pieData.MouseLeave += OnItemMouseLeave;
					return pieData;
				}).ToList();
			// One legend key and one color per distinct argument index, in order of first
			// appearance.
			this.PieLayerViewModel.PieColorizerColors = new ColorCollection();
			this.PieLayerViewModel.PieColorizerKeys = new ColorizerKeyItemCollection();
			List<int> arguments = new List<int>();
			foreach(var segment in this.PieLayerViewModel.PieSegmentData) {
				DashboardMapPieArgument argument = segment.Argument;
				if(!arguments.Contains(argument.Index)) {
					arguments.Add(argument.Index);
					this.PieLayerViewModel.PieColorizerKeys.Add(new ColorizerKeyItem {
						Key = argument,
						Name = argument.DisplayText
					});
					this.PieLayerViewModel.PieColorizerColors.Add(ColorHelper.FromColor(argument.Color));
				}
			}
		}
		/// <summary>
		/// Acts only when clustering is on and a load has already stored the state. It re-queries
		/// with the current size and viewport and rebuilds the point, bubble or pie layers. The
		/// choropleth shapes and multiData stay as they were.
		/// </summary>
		void ProcessDataRequest() {
			var clusterizationInfo = GetClusterizationRequestInfo();
			if(clusterizationInfo != null && this.state != null) {
				this.state.ClusterizationInfo = clusterizationInfo;
				var itemData = XpfDataService.GetDashboardItemData(state);
				if(itemData.ViewModel is GeoPointMapDashboardItemViewModel) {
					this.PrepareGeoPoints((GeoPointMapDashboardItemViewModel)itemData.ViewModel, itemData.MDData);
				}
				if(itemData.ViewModel is BubbleMapDashboardItemViewModel) {
					this.PrepareBubbles((BubbleMapDashboardItemViewModel)itemData.ViewModel, itemData.MDData);
				}
				if(ViewModel is PieMapDashboardItemViewModel) {
					this.PreparePies((PieMapDashboardItemViewModel)itemData.ViewModel, itemData.MDData);
				}
			}
		}
		/// <summary>
		/// A change is applied only when the center has moved past the offset threshold from the
		/// model's center. The stored corners and the control's current center then become
		/// clientViewport, and data is re-queried.
		/// </summary>
		void RaiseFileLayerViewportChanged() {
			this.viewportChangedTimer.Stop();
			GeoPoint newCenter = (GeoPoint)mapControl.CenterPoint;
			if(CheckCenterPointOffset(newCenter)) {
				this.clientViewport = new XpfMapViewport() {
					Center = newCenter,
					BottomRight = this.pendingBottomRight,
					TopLeft = this.pendingTopLeft
				};
				this.ProcessDataRequest();
			}
		}
		/// <summary>
		/// The colorizer is set up only when a choropleth colorizer exists and the controller has
		/// records. Hover handlers are attached to every shape in all cases.
		/// </summary>
		void UpdateColorizerViewer(ChoroplethMapDashboardItemViewModel viewModel, IList<MapItem> mapItems) {
			if(viewModel.ChoroplethColorizer != null && this.DataController.HasRecords) {
				MapValueColorizerViewModel valueColorizerModel = viewModel.ChoroplethColorizer as MapValueColorizerViewModel;
				if(valueColorizerModel != null) {
					this.UpdateValueColorizerViewer(viewModel, valueColorizerModel, mapItems);
				}
				MapDeltaColorizerViewModel deltaColorizerModel = viewModel.ChoroplethColorizer as MapDeltaColorizerViewModel;
				if(deltaColorizerModel != null) {
					this.UpdateDeltaColorizerViewer(viewModel, deltaColorizerModel, mapItems);
				}
			}
			foreach (MapItem mapItem in mapItems) {
				mapItem.MouseEnter += OnItemMouseEnter;
				mapItem.MouseLeave += OnItemMouseLeave;
			}
		}
		/// <summary>
		/// Uses the fixed delta colors and stops on the DeltaColor attribute. The resolver type is
		/// taken from the first shape's binding value. Each shape whose binding value resolves gets
		/// a Selection attribute, a DeltaColor value unless the indicator maps to None, and a label
		/// showing the configured delta or else the actual value.
		/// </summary>
		void UpdateDeltaColorizerViewer(ChoroplethMapDashboardItemViewModel viewModel, MapDeltaColorizerViewModel colorizerModel, IList<MapItem> mapItems) {
			this.PrepareMapColorizer(DeltaColors, DeltaRangeStops, DeltaColorAttributeName);
			string bindingAttributeName = ((ChoroplethColorizerViewModel)colorizerModel).AttributeName;
			if(bindingAttributeName != null) {
				DataController.UpdateResolver(mapItems.Count > 0 ? mapItems.First().Attributes[bindingAttributeName].Value.GetType() : null);
				foreach(MapItem mapItem in mapItems) {
					MapItemAttribute bindingAttribute = mapItem.Attributes[bindingAttributeName];
					if(bindingAttribute != null) {
						object uniqueValue = DataController.GetUniqueValue(bindingAttribute.Value);
						if(uniqueValue != null) {
							mapItem.Attributes.Add(new MapItemAttribute() { Name = SelectionAttributeName, Value = DataController.GetUniqueValue(bindingAttribute.Value) });
							DeltaValue deltaValue = DataController.GetDeltaValue(bindingAttribute.Value, colorizerModel.DeltaValueId);
							DeltaColorType deltaColorType = GetDeltaColorType(deltaValue.IndicatorType, deltaValue.IsGood);
							if(deltaColorType != DeltaColorType.None)
								mapItem.Attributes.Add(new MapItemAttribute() { Name = DeltaColorAttributeName, Value = (int)deltaColorType });
							MeasureValue targetDeltaValue = GetDeltaValue(deltaValue, colorizerModel.DeltaValueType);
							string valueToDisplay = targetDeltaValue != null ? targetDeltaValue.DisplayText : deltaValue.ActualValue.DisplayText;
							UpdateLabelAttribute(viewModel, valueToDisplay, mapItem);
						}
					}
				}
			}
		}
		/// <summary>
		/// When summary values are included, writes the label attribute as the title and value on
		/// two lines, such as "Ohio" over "12", or the value alone when there is no title. Either
		/// way the shape becomes highlightable, because it now has data.
		/// </summary>
		void UpdateLabelAttribute(ChoroplethMapDashboardItemViewModel viewModel, string valueDisplayText, MapItem item) {
			if(viewModel.IncludeSummaryValueToShapeTitle) {
				string newValue = valueDisplayText;
				if(viewModel.ShapeTitleAttributeName != null) {
					MapItemAttribute labelAttribute = item.Attributes[viewModel.ShapeTitleAttributeName];
					if(labelAttribute != null)
						newValue = String.Format(LabelFormatPattern, labelAttribute.Value, newValue);
				}
				item.Attributes.Add(new MapItemAttribute { Name = IncludeSummaryValueShapeTitleAttributeName, Value = newValue });
			}
			item.EnableHighlighting = true;
		}
		/// <summary>
		/// Range stops come from the measure's minimum and maximum. Each shape with a resolvable
		/// binding value gets a Selection attribute and an attribute named after the value, which
		/// is the attribute the colorizer reads, plus its label.
		/// </summary>
		void UpdateValueColorizerViewer(ChoroplethMapDashboardItemViewModel viewModel, MapValueColorizerViewModel colorizerModel, IList<MapItem> mapItems) {
			Tuple<double, double> minAndMax = DataController.GetMinMaxValues(colorizerModel.ValueId);
			var rangeStops = PrepareChoroplethColorizerRangeStops(colorizerModel.Colorizer, minAndMax.Item1, minAndMax.Item2);
			var colors = PrepareChoroplethColorizerColors(colorizerModel.Colorizer, rangeStops);
			this.PrepareMapColorizer(colors, rangeStops, colorizerModel.ValueName);
			string bindingAttributeName = ((ChoroplethColorizerViewModel)colorizerModel).AttributeName;
			if(bindingAttributeName != null) {
				DataController.UpdateResolver(mapItems.Count > 0 ? mapItems.First().Attributes[bindingAttributeName].Value.GetType() : null);
				foreach(MapItem mapItem in mapItems) {
					MapItemAttribute bindingAttribute = mapItem.Attributes[bindingAttributeName];
					if(bindingAttribute != null) {
						object uniqueValue = DataController.GetUniqueValue(bindingAttribute.Value);
						if(uniqueValue != null) {
							mapItem.Attributes.Add(new MapItemAttribute() { Name = SelectionAttributeName, Value = uniqueValue });
							mapItem.Attributes.Add(new MapItemAttribute() { Name = colorizerModel.ValueName, Value = DataController.GetValue(bindingAttribute.Value, colorizerModel.ValueId) });
							string valueToDisplay = DataController.GetDisplayText(bindingAttribute.Value, colorizerModel.ValueId);
							UpdateLabelAttribute(viewModel, valueToDisplay, mapItem);
						}
					}
				}
			}
		}
	}
}
