namespace DevExpress.DashboardXpf {
	/// <summary>
	/// Turns a legend value (a range stop or a size) into the text the map legend shows.
	/// </summary>
	public interface IMapFormatter {
		string Format(object value);
	}
}
