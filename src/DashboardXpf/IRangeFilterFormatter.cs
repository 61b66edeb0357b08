namespace DevExpress.DashboardXpf {
	/// <summary>
	/// Turns a range filter argument value into the text the range control shows for it.
	/// </summary>
	public interface IRangeFilterFormatter {
		string Format(object value);
	}
}
