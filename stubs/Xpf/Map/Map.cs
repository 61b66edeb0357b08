// Stand-in for the vendor map control (Xpf.Map, Xpf.Map.Native): only the members src/ calls, plus
// the Web Mercator projection that the core stand-in's map clustering shares with the zoom maths.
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
		/// The width of the whole world in pixels at zoom level 0; each level doubles it.
		/// </summary>
		public const double WorldSizeAtZoomZero = 256;
		const double MaxLatitude = 85.05112878;
		/// <summary>
		/// The zoom level at which the latitude/longitude box, seen around the center, fits into
		/// the viewport less the padding on each side, in the Web Mercator projection. A box of no
		/// extent or a viewport of no size keeps zoomLevel.
		/// </summary>
		public static double CalculateZoomLevel(GeoPoint topLeft, GeoPoint bottomRight, double zoomLevel, GeoPoint center, MapSizeCore viewportSize, int padding) {
			double width = viewportSize.Width - 2 * padding, height = viewportSize.Height - 2 * padding;
			double centerX = ProjectX(center.Longitude), centerY = ProjectY(center.Latitude);
			double left = ProjectX(topLeft.Longitude), right = ProjectX(bottomRight.Longitude);
			if(right < left)
				right += 1;
			double spanX = 2 * Math.Max(Math.Abs(centerX - left), Math.Abs(right - centerX));
			double spanY = 2 * Math.Max(Math.Abs(centerY - ProjectY(topLeft.Latitude)), Math.Abs(ProjectY(bottomRight.Latitude) - centerY));
			if(width <= 0 || height <= 0 || spanX <= 0 && spanY <= 0)
				return zoomLevel;
			double scale = Math.Min(spanX > 0 ? width / spanX : double.MaxValue, spanY > 0 ? height / spanY : double.MaxValue);
			return Math.Log(scale / WorldSizeAtZoomZero, 2);
		}
		/// <summary>
		/// The longitude as a share of the world's width, 0 at -180 and 1 at 180.
		/// </summary>
		public static double ProjectX(double longitude) {
			return (longitude + 180) / 360;
		}
		/// <summary>
		/// The latitude as a share of the world's height in Web Mercator, 0 at the top.
		/// </summary>
		public static double ProjectY(double latitude) {
			double radians = Math.Max(-MaxLatitude, Math.Min(MaxLatitude, latitude)) * Math.PI / 180;
			return (1 - Math.Log(Math.Tan(radians) + 1 / Math.Cos(radians)) / Math.PI) / 2;
		}
	}
}
