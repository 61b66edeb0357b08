// Stand-in for the vendor core's map shape model (Dashboard.Model): the dots and paths of a
// map's shape file with their attributes. Only the members src/ calls, and the constructors the
// dashboard file's reader fills them with.
using System.Collections.Generic;
using DevExpress.Map;

namespace DevExpress.Dashboard.Model {
	public abstract class MapShapeItem {
		readonly List<MapShapeItemAttribute> attributes = new List<MapShapeItemAttribute>();
		public List<MapShapeItemAttribute> Attributes { get { return attributes; } }
	}

	public class MapShapeItemAttribute : IMapItemAttribute {
		public MapShapeItemAttribute(string name, object value) {
			Name = name;
			Value = value;
		}
		public string Name { get; }
		public object Value { get; }
	}

	public class MapShapeDot : MapShapeItem {
		public double Latitude { get; set; }
		public double Longitude { get; set; }
	}

	/// <summary>
	/// A shape made of segments; each segment may have inner boundaries (holes).
	/// </summary>
	public class MapShapePath : MapShapeItem {
		readonly List<MapShapeSegment> segments = new List<MapShapeSegment>();
		public List<MapShapeSegment> Segments { get { return segments; } }
	}

	public class MapShapeSegment {
		readonly List<MapShapePoint> points = new List<MapShapePoint>();
		readonly List<MapShapeBoundary> boundaries = new List<MapShapeBoundary>();
		public bool IsClosed { get; set; }
		public bool IsFilled { get; set; }
		public List<MapShapePoint> Points { get { return points; } }
		public List<MapShapeBoundary> Boundaries { get { return boundaries; } }
	}

	public class MapShapeBoundary {
		readonly List<MapShapePoint> points = new List<MapShapePoint>();
		public List<MapShapePoint> Points { get { return points; } }
	}

	public class MapShapePoint {
		public MapShapePoint(double latitude, double longitude) {
			Latitude = latitude;
			Longitude = longitude;
		}
		public double Latitude { get; }
		public double Longitude { get; }
	}
}
