using DevExpress.DashboardCommon.ViewModel;

namespace DevExpress.DashboardXpf {
	/// <summary>
	/// A chart series as the chart view sees it: the view picks the series kind to draw from
	/// SeriesType.
	/// </summary>
	public interface IChartSeriesItem {
		ChartSeriesType SeriesType { get; }
	}
}
