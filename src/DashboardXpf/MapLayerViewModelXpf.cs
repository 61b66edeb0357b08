using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;
using DevExpress.DashboardCommon.Viewer;
using DevExpress.Mvvm;
using DevExpress.Xpf.Map;

namespace DevExpress.DashboardXpf {
	/// <summary>
	/// Base of the five map layers. A layer holds the items MapItemViewModelXpf prepares for it and
	/// the items selected in it. Selections are plain object collections (what the map control
	/// selects) and WPF-typed values are kept in object fields, so a layer has no field of a WPF
	/// type.
	/// </summary>
	public abstract class MapLayerViewModelXpf : ViewModelBase {
		protected MapLayerViewModelXpf(MapItemViewModelXpf owner) {
			Owner = owner;
		}
		/// <summary>
		/// The map item whose data the layer shows; its colorizer and commands are shared by all
		/// layers.
		/// </summary>
		public MapItemViewModelXpf Owner { get; private set; }
		/// <summary>
		/// Creates a selection that keeps each geo point's Selected flag equal to whether the
		/// point is in it, so a point's appearance follows the selection (Clear included).
		/// </summary>
		protected static ObservableCollection<object> CreateGeoPointSelection(System.Func<IEnumerable<GeoPointDataXpf>> points) {
			var selection = new ObservableCollection<object>();
			selection.CollectionChanged += (sender, e) => {
				foreach(GeoPointDataXpf point in points() ?? new GeoPointDataXpf[0])
					point.Selected = selection.Contains(point);
			};
			return selection;
		}
	}
	/// <summary>
	/// The shapes of the map (choropleth areas, or the base map under geo point items).
	/// </summary>
	public class DashboardsLayerViewModelXpf : MapLayerViewModelXpf {
		object items;
		public DashboardsLayerViewModelXpf(MapItemViewModelXpf owner) : base(owner) {
			SelectedItems = new ObservableCollection<object>();
		}
		public IList<MapItem> Items {
			get { return (IList<MapItem>)items; }
			set { items = value; RaisePropertyChanged("Items"); }
		}
		/// <summary>
		/// Shapes (MapItem) selected by the user or by SetSelection.
		/// </summary>
		public ObservableCollection<object> SelectedItems { get; private set; }
		public virtual string ShapeTitlesPattern { get; set; }
		public virtual VisibilityMode ShapeTitlesVisibility { get; set; }
	}
	/// <summary>
	/// Single geo points (ClusteredCount of 1).
	/// </summary>
	public class GeoPointLayerViewModelXpf : MapLayerViewModelXpf {
		public GeoPointLayerViewModelXpf(MapItemViewModelXpf owner) : base(owner) {
			GeoPointSelection = CreateGeoPointSelection(() => GeoPoints);
		}
		public virtual IList<GeoPointDataXpf> GeoPoints { get; set; }
		public ObservableCollection<object> GeoPointSelection { get; private set; }
	}
	/// <summary>
	/// Geo points standing for a cluster of several points, sized by ClusteredCount over the
	/// range stops up to ClusteredGeoPointMaxSize.
	/// </summary>
	public class ClusteredGeoPointLayerViewModelXpf : MapLayerViewModelXpf {
		object rangeStops;
		public ClusteredGeoPointLayerViewModelXpf(MapItemViewModelXpf owner) : base(owner) {
			GeoPointClusteredSelection = CreateGeoPointSelection(() => ClusteredGeoPoints);
		}
		public virtual IList<GeoPointDataXpf> ClusteredGeoPoints { get; set; }
		public ObservableCollection<object> GeoPointClusteredSelection { get; private set; }
		public virtual double ClusteredGeoPointMaxSize { get; set; }
		public DoubleCollection ClusteredGeoPointRangeStops {
			get { return (DoubleCollection)rangeStops; }
			set { rangeStops = value; RaisePropertyChanged("ClusteredGeoPointRangeStops"); }
		}
	}
	/// <summary>
	/// Bubbles sized by weight over the range stops up to BubbleMaxSize.
	/// </summary>
	public class BubbleLayerViewModelXpf : MapLayerViewModelXpf {
		object rangeStops;
		public BubbleLayerViewModelXpf(MapItemViewModelXpf owner) : base(owner) {
			BubblesSelection = new ObservableCollection<object>();
		}
		public virtual IList<DashboardMapBubble> Bubbles { get; set; }
		public ObservableCollection<object> BubblesSelection { get; private set; }
		public virtual double BubbleMaxSize { get; set; }
		public DoubleCollection BubbleRangeStops {
			get { return (DoubleCollection)rangeStops; }
			set { rangeStops = value; RaisePropertyChanged("BubbleRangeStops"); }
		}
	}
	/// <summary>
	/// Pies: weighted pies are built by the layer from the segments and sized over the range
	/// stops; unweighted ones come ready-made in MapItemViewModelXpf.PieData. The selection holds
	/// segments (weighted) or MapPie items (unweighted). Segments are colored by argument: key i
	/// goes with color i.
	/// </summary>
	public class PieLayerViewModelXpf : MapLayerViewModelXpf {
		object rangeStops, colorizerColors, colorizerKeys;
		public PieLayerViewModelXpf(MapItemViewModelXpf owner) : base(owner) {
			PieSelection = new ObservableCollection<object>();
		}
		public virtual IList<DashboardMapPieSegment> PieSegmentData { get; set; }
		public virtual bool WeightedPies { get; set; }
		public ObservableCollection<object> PieSelection { get; private set; }
		public DoubleCollection PieRangeStops {
			get { return (DoubleCollection)rangeStops; }
			set { rangeStops = value; RaisePropertyChanged("PieRangeStops"); }
		}
		public ColorCollection PieColorizerColors {
			get { return (ColorCollection)colorizerColors; }
			set { colorizerColors = value; RaisePropertyChanged("PieColorizerColors"); }
		}
		public ColorizerKeyItemCollection PieColorizerKeys {
			get { return (ColorizerKeyItemCollection)colorizerKeys; }
			set { colorizerKeys = value; RaisePropertyChanged("PieColorizerKeys"); }
		}
	}
}
