// Stand-in for the vendor core's map and pivot request models (DashboardCommon): map
// clusterization requests and viewports, pivot expand/collapse state. Only the members src/
// calls.
using System.Drawing;
using DevExpress.PivotGrid.CollapseState;

namespace DevExpress.DashboardCommon {
	/// <summary>
	/// Sent with a geo point map's data request when clustering is on: the size of the map on
	/// screen and the area it shows.
	/// </summary>
	public class MapClusterizationRequestInfo {
		public Size ClientSize { get; set; }
		public MapViewportState Viewport { get; set; }
	}

	/// <summary>
	/// The geographic area a map shows, in degrees.
	/// </summary>
	public class MapViewportState {
		public double TopLatitude { get; set; }
		public double BottomLatitude { get; set; }
		public double LeftLongitude { get; set; }
		public double RightLongitude { get; set; }
		public double CenterPointLatitude { get; set; }
		public double CenterPointLongitude { get; set; }
		/// <summary>
		/// True when the viewer leaves a margin around the area.
		/// </summary>
		public bool CreateViewerPaddings { get; set; }
	}

	/// <summary>
	/// Which column and row values of a pivot are expanded.
	/// </summary>
	public class PivotDashboardItemExpandCollapseState {
		public PivotAreaExpandCollapseState ColumnState { get; set; }
		public PivotAreaExpandCollapseState RowState { get; set; }
	}
}
