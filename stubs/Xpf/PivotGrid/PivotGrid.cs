// Stand-in for the vendor pivot grid control (Xpf.PivotGrid): only the members src/ calls.
using System;
using System.Windows;
using DevExpress.XtraPivotGrid.Data;

namespace DevExpress.Xpf.PivotGrid {
	public class PivotGridField : FrameworkContentElement {
		public string FieldName { get; set; }
		public FieldArea Area { get; set; }
		public int AreaIndex { get; set; }
		public bool Visible { get; set; }
	}
	public class PivotFieldDisplayTextEventArgs : EventArgs {
		public PivotGridField Field { get; set; }
		public FieldValueType ValueType { get; set; }
		public bool IsColumn { get; set; }
		public object Value { get; set; }
		public string DisplayText { get; set; }
		/// <summary>
		/// The underlying rows of a field value come from the pivot engine, which this stand-in
		/// does not have.
		/// </summary>
		public PivotDrillDownDataSource CreateDrillDownDataSource() {
			throw new NotImplementedException();
		}
	}
	public class PivotCellDisplayTextEventArgs : EventArgs {
		public PivotGridField DataField { get; set; }
		public object Value { get; set; }
		public string DisplayText { get; set; }
	}
	public enum FieldArea {
		ColumnArea,
		RowArea,
		DataArea
	}
	public enum DataFieldArea {
		ColumnArea,
		RowArea
	}
	public enum FieldValueType {
		Total,
		GrandTotal
	}
	public enum FieldRowTotalsLocation {
		Near,
		Far,
		Tree
	}
	public enum FieldColumnTotalsLocation {
		Near,
		Far
	}
}
