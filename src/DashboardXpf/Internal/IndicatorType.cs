namespace DevExpress.DashboardXpf.Internal {
	/// <summary>
	/// The WPF layer's copy of the core's delta indicator kinds. GaugeElementInfo converts the core
	/// value by member name (ToEnum), so every name here must match the core enum's.
	/// </summary>
	public enum IndicatorType {
		None,
		UpArrow,
		DownArrow,
		Warning
	}
}
