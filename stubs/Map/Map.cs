// Stand-in for the vendor map core (Map, Map.Native): only the members src/ calls.
namespace DevExpress.Map {
	/// <summary>
	/// Base of the map's coordinate points.
	/// </summary>
	public abstract class CoordPoint {
	}
	public interface IMapItemAttribute {
		string Name { get; }
		object Value { get; }
	}
}

namespace DevExpress.Map.Native {
	public class MapSizeCore {
		public MapSizeCore(double width, double height) {
			Width = width;
			Height = height;
		}
		public double Width { get; private set; }
		public double Height { get; private set; }
	}
}
