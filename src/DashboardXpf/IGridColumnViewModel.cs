using System.Drawing;

namespace DevExpress.DashboardXpf {
	/// <summary>
	/// A grid column as its bar cells see it: the column's data id and the bar geometry of its
	/// values.
	/// </summary>
	public interface IGridColumnViewModel {
		string DataId { get; }
		decimal GetZeroPosition(string columnId);
		decimal NormalizeValue(string columnId, object value);
		Rectangle CalculateBounds(Rectangle targetBounds, decimal normalizedValue, decimal zeroValue, bool allowNegativeAxis);
	}
}
