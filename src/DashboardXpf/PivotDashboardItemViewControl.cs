using System;
using DevExpress.DashboardCommon;
using DevExpress.Xpf.PivotGrid;

namespace DevExpress.DashboardXpf {
	/// <summary>
	/// Area mapping of the pivot view: a dashboard pivot section (columns, rows, values) goes to a
	/// pivot area, which ToFieldArea turns into the WPF pivot grid's field area.
	/// </summary>
	public static class PivotDashboardItemViewControl {
		public enum PivotArea {
			ColumnArea,
			RowArea,
			DataArea
		}
		/// <summary>
		/// Columns and rows keep their orientation and values become data; any other section throws.
		/// </summary>
		public static PivotArea GetPivotArea(PivotDashboardItemArea area) {
			switch(area) {
				case PivotDashboardItemArea.Columns:
					return PivotArea.ColumnArea;
				case PivotDashboardItemArea.Rows:
					return PivotArea.RowArea;
				case PivotDashboardItemArea.Values:
					return PivotArea.DataArea;
				default:
					throw new ArgumentOutOfRangeException("area");
			}
		}
		public static FieldArea ToFieldArea(this PivotArea area) {
			switch(area) {
				case PivotArea.ColumnArea:
					return FieldArea.ColumnArea;
				case PivotArea.RowArea:
					return FieldArea.RowArea;
				default:
					return FieldArea.DataArea;
			}
		}
	}
}
