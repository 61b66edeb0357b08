using DevExpress.DashboardCommon.ViewModel;

namespace DevExpress.DashboardXpf {
	/// <summary>
	/// One series drawn behind a range filter's range: its data and the members to read from it,
	/// its kind, and the colour taken from its first argument. Tag is the series axis point.
	/// </summary>
	public interface IRangeControlSeriesPoint {
		object DataSource { get; }
		string ValueDataMember { get; }
		string ColorDataMember { get; }
		ChartSeriesType SeriesType { get; }
		System.Windows.Media.Color ArgumentColor { get; }
		object Tag { get; }
	}
}
