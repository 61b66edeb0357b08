using DevExpress.Xpf.Charts;

namespace DevExpress.DashboardXpf.Internal {
	/// <summary>
	/// A pie slice item as the chart view sees it: the view hands it the presentation data of the
	/// slice it is drawn as, and reads back which pie it belongs to.
	/// </summary>
	public interface IPiePointItem {
		PieItem Pie { get; }
		SeriesPointPresentationData Presentation { get; set; }
	}
}
