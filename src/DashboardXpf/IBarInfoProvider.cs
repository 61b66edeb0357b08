namespace DevExpress.DashboardXpf {
	/// <summary>
	/// Bar geometry of a grid column's values: where zero lies on the bar axis and where a value
	/// lies relative to it.
	/// </summary>
	public interface IBarInfoProvider {
		decimal GetZeroPosition(string columnId);
		decimal NormalizeValue(string columnId, object value);
	}
}
