namespace DevExpress.DashboardXpf {
	/// <summary>
	/// Looks a user interface string up by the name of its string id.
	/// </summary>
	public interface IDashboardLocalizer {
		string GetString(string id);
	}
}
