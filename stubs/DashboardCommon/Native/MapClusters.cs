// Stand-in for the vendor core's map clusterization (DashboardCommon.Native): groups the points of
// a geo point, bubble or pie map that fall together at the zoom the viewer's request gives.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DevExpress.DashboardCommon.Viewer;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.Map.Native;
using DevExpress.Xpf.Map;
using DevExpress.Xpf.Map.Native;

namespace DevExpress.DashboardCommon.Native {
	/// <summary>
	/// The rows of a map with clustering on, their locations grouped. The zoom is the one that fits
	/// the request's viewport into its client size, in the map control's Web Mercator pixels; in
	/// row order, a location within ClusterRadius pixels of a cluster's first location joins that
	/// cluster, and its rows take that first location's latitude and longitude.
	/// </summary>
	class MapClusters {
		const double ClusterRadius = 40;
		class Cluster {
			public object Latitude, Longitude;
			public double X, Y;
			public readonly HashSet<Tuple<object, object>> Locations = new HashSet<Tuple<object, object>>();
		}
		readonly GeoPointMapDashboardItemBase item;
		readonly List<Cluster> clusters = new List<Cluster>();
		MapClusters(GeoPointMapDashboardItemBase item, MapClusterizationRequestInfo info, IList<IDictionary<string, object>> rows) {
			this.item = item;
			MapViewportState viewport = info.Viewport;
			double zoom = ZoomToRegionHelper.CalculateZoomLevel(new GeoPoint(viewport.TopLatitude, viewport.LeftLongitude), new GeoPoint(viewport.BottomLatitude, viewport.RightLongitude), 0,
				new GeoPoint(viewport.CenterPointLatitude, viewport.CenterPointLongitude), new MapSizeCore(info.ClientSize.Width, info.ClientSize.Height), 0);
			double worldSize = ZoomToRegionHelper.WorldSizeAtZoomZero * Math.Pow(2, zoom);
			string latitudeMember = item.Latitude.DataMember, longitudeMember = item.Longitude.DataMember;
			Rows = new List<IDictionary<string, object>>();
			foreach(IDictionary<string, object> row in rows) {
				object latitude = DataRecordSet.GetField(row, latitudeMember), longitude = DataRecordSet.GetField(row, longitudeMember);
				double? latitudeNumber = ValueComparer.ToNumber(latitude), longitudeNumber = ValueComparer.ToNumber(longitude);
				if(latitudeNumber == null || longitudeNumber == null) {
					Rows.Add(row);
					continue;
				}
				double x = ZoomToRegionHelper.ProjectX(longitudeNumber.Value) * worldSize, y = ZoomToRegionHelper.ProjectY(latitudeNumber.Value) * worldSize;
				Cluster cluster = clusters.FirstOrDefault(c => Math.Sqrt((c.X - x) * (c.X - x) + (c.Y - y) * (c.Y - y)) <= ClusterRadius);
				if(cluster == null)
					clusters.Add(cluster = new Cluster { Latitude = latitude, Longitude = longitude, X = x, Y = y });
				cluster.Locations.Add(Tuple.Create(latitude, longitude));
				Dictionary<string, object> clustered = new Dictionary<string, object>(row, StringComparer.Ordinal);
				clustered[latitudeMember] = cluster.Latitude;
				clustered[longitudeMember] = cluster.Longitude;
				Rows.Add(clustered);
			}
		}
		public List<IDictionary<string, object>> Rows { get; private set; }
		/// <summary>
		/// Null unless the item is a geo point, bubble or pie map with clustering on and both
		/// location dimensions, and the request gives the map's client size.
		/// </summary>
		public static MapClusters Create(DataDashboardItem item, MapClusterizationRequestInfo info, IList<IDictionary<string, object>> rows) {
			GeoPointMapDashboardItemBase map = item as GeoPointMapDashboardItemBase;
			if(map == null || !map.EnableClustering || map.Latitude == null || map.Longitude == null || info == null || info.ClientSize.IsEmpty)
				return null;
			return new MapClusters(map, info, rows);
		}
		/// <summary>
		/// Stores each cluster's number of locations as the "ClusteredCount" measure at its
		/// longitude point.
		/// </summary>
		public void AddCounts(MultiDimensionalData data) {
			MeasureDescriptor measure = new MeasureDescriptor(GeoPointMapMultiDimensionalDataSource.ClusteredCountMeasureId, GeoPointMapMultiDimensionalDataSource.ClusteredCountMeasureId);
			data.AddMeasure(measure);
			foreach(AxisPoint longitude in data.GetAxisPointsByDimensionId(item.Longitude.UniqueId)) {
				AxisPoint latitude = AxisPoint.GetParent(longitude, item.Latitude.UniqueId);
				Cluster cluster = latitude == null ? null : clusters.FirstOrDefault(c => Equals(c.Latitude, latitude.Value) && Equals(c.Longitude, longitude.Value));
				if(cluster != null)
					data.SetValue(measure, new MeasureValue(cluster.Locations.Count, cluster.Locations.Count.ToString(CultureInfo.InvariantCulture)), longitude);
			}
		}
	}
}
