// Stand-in for the vendor map control (Xpf.Map, Xpf.Map.Native): only the members src/ calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Map;
using DevExpress.Map.Native;

namespace DevExpress.Xpf.Map {
	public class MapControl : Control {
		public CoordPoint CenterPoint { get; set; }
		public double ZoomLevel { get; set; }
		public ElementSelectionMode SelectionMode { get; set; }
		/// <summary>
		/// Needs the map's projection and layout, which this stand-in does not compute.
		/// </summary>
		public Point CoordPointToScreenPoint(CoordPoint point) {
			throw new NotImplementedException();
		}
		/// <summary>
		/// Hit testing needs the drawn items, which this stand-in does not have.
		/// </summary>
		public MapHitInfo CalcHitInfo(Point point) {
			throw new NotImplementedException();
		}
	}
	/// <summary>
	/// Base of the map's layers; items know the layer that shows them.
	/// </summary>
	public abstract class MapLayerBase : Control {
	}
	public class GeoPoint : CoordPoint {
		public GeoPoint(double latitude, double longitude) {
			Latitude = latitude;
			Longitude = longitude;
		}
		public double Latitude { get; set; }
		public double Longitude { get; set; }
	}
	public class MapHitInfo {
		public bool InMapPath { get; set; }
		public MapPath MapPath { get; set; }
		public bool InMapBubble { get; set; }
		public MapBubble MapBubble { get; set; }
		public bool InMapPie { get; set; }
		public MapPie MapPie { get; set; }
		public bool InCustomElement { get; set; }
		public object[] HitObjects { get; set; }
	}
	public abstract class MapItem : DependencyObject {
		readonly MapItemAttributeCollection attributes = new MapItemAttributeCollection();
		public MapItemAttributeCollection Attributes { get { return attributes; } }
		public bool EnableHighlighting { get; set; }
		public MapLayerBase Layer { get; set; }
		public event MouseEventHandler MouseEnter;
		public event MouseEventHandler MouseLeave;
	}
	public class MapDot : MapItem {
		public CoordPoint Location { get; set; }
	}
	public class MapBubble : MapItem {
	}
	public class MapCustomElement : MapItem {
		public object Content { get; set; }
	}
	public class MapPie : MapItem {
		readonly ObservableCollection<PieSegment> segments = new ObservableCollection<PieSegment>();
		public CoordPoint Location { get; set; }
		public double Size { get; set; }
		public ObservableCollection<PieSegment> Segments { get { return segments; } }
	}
	public class PieSegment : DependencyObject {
		public object SegmentId { get; set; }
		public double Value { get; set; }
	}
	public class MapPath : MapItem {
		public MapPathGeometry Data { get; set; }
	}
	public class MapPathGeometry : DependencyObject {
		readonly ObservableCollection<MapPathFigure> figures = new ObservableCollection<MapPathFigure>();
		public ObservableCollection<MapPathFigure> Figures { get { return figures; } }
	}
	public class MapPathFigure : DependencyObject {
		readonly ObservableCollection<MapPathSegment> segments = new ObservableCollection<MapPathSegment>();
		public bool IsClosed { get; set; }
		public bool IsFilled { get; set; }
		public CoordPoint StartPoint { get; set; }
		public ObservableCollection<MapPathSegment> Segments { get { return segments; } }
	}
	public abstract class MapPathSegment : DependencyObject {
	}
	public class MapPolyLineSegment : MapPathSegment {
		readonly ObservableCollection<CoordPoint> points = new ObservableCollection<CoordPoint>();
		public ObservableCollection<CoordPoint> Points { get { return points; } }
	}
	public class MapItemAttribute : DependencyObject {
		public string Name { get; set; }
		public object Value { get; set; }
	}
	/// <summary>
	/// The string indexer gives the first attribute with that name, or null when there is none.
	/// </summary>
	public class MapItemAttributeCollection : ObservableCollection<MapItemAttribute> {
		public MapItemAttribute this[string name] {
			get { return this.FirstOrDefault(attribute => attribute.Name == name); }
		}
	}
	public class ColorCollection : ObservableCollection<Color> {
	}
	public class ColorizerKeyItem : DependencyObject {
		public object Key { get; set; }
		public string Name { get; set; }
	}
	public class ColorizerKeyItemCollection : ObservableCollection<ColorizerKeyItem> {
	}
	public interface IMapControlToolTipService {
		object ToolTip { get; }
	}
	public class CustomizeMapItemEventArgs : EventArgs {
		public MapItem MapItem { get; set; }
	}
	public class MapItemSelectionChangedEventArgs : EventArgs {
		public IList<object> Selection { get; set; }
	}
	public class ViewportChangedEventArgs : EventArgs {
		public GeoPoint TopLeft { get; set; }
		public GeoPoint BottomRight { get; set; }
	}
	public enum ElementSelectionMode {
		None,
		Multiple
	}
	public enum LegendAlignment {
		TopLeft,
		TopCenter,
		TopRight,
		BottomLeft,
		BottomCenter,
		BottomRight
	}
	public enum VisibilityMode {
		Visible,
		Hidden
	}
	public enum SizeLegendType {
		Inline,
		Nested
	}
}

namespace DevExpress.Xpf.Map.Native {
	public static class ZoomToRegionHelper {
		/// <summary>
		/// Fitting a region into the viewport needs the map's projection, which this stand-in does
		/// not have.
		/// </summary>
		public static double CalculateZoomLevel(GeoPoint topLeft, GeoPoint bottomRight, double zoomLevel, GeoPoint center, MapSizeCore viewportSize, int padding) {
			throw new NotImplementedException();
		}
	}
}
