using System.Drawing;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.DashboardXpf {
	/// <summary>
	/// Editor settings of a grid column shown as bars. A cell's bar is placed from the column's
	/// zero position and the cell value normalized against the column's range.
	/// </summary>
	public class BarEditSettings : BaseEditSettings {
		public BarEditSettings(IGridColumnViewModel column) {
			Column = column;
		}
		public IGridColumnViewModel Column { get; private set; }
		/// <summary>
		/// The bar's bounds inside the cell bounds for the given cell value. With allowNegativeAxis,
		/// negative values are drawn on their own side of the zero position.
		/// </summary>
		public Rectangle GetBarBounds(Rectangle cellBounds, object value, bool allowNegativeAxis) {
			decimal zeroPosition = Column.GetZeroPosition(Column.DataId);
			decimal normalizedValue = Column.NormalizeValue(Column.DataId, value);
			return Column.CalculateBounds(cellBounds, normalizedValue, zeroPosition, allowNegativeAxis);
		}
	}
}
