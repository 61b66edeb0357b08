namespace DevExpress.DashboardXpf.Internal {
	/// <summary>
	/// The WPF layer's copy of the core's gauge shapes. GaugeElementInfo converts the core value by
	/// member name (ToEnum), so every name here must match the core enum's.
	/// </summary>
	public enum GaugeViewType {
		CircularFull,
		CircularHalf,
		CircularQuarterLeft,
		CircularQuarterRight,
		CircularThreeFourth,
		LinearHorizontal,
		LinearVertical
	}
}
