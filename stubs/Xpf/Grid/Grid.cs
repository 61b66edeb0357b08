// Stand-in for the vendor data grid (Xpf.Grid): only the members src/ calls.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace DevExpress.Xpf.Grid {
	public class GridControl : Control {
		public const int InvalidRowHandle = int.MinValue;
		readonly GridColumnCollection columns = new GridColumnCollection();
		public DataViewBase View { get; set; }
		public GridColumnCollection Columns { get { return columns; } }
	}
	public abstract class DataViewBase : Control {
		/// <summary>
		/// Finding the row under the mouse needs the grid's layout, which this stand-in does not
		/// compute.
		/// </summary>
		public int GetRowHandleByMouseEventArgs(MouseEventArgs e) {
			throw new NotImplementedException();
		}
	}
	public class TableView : DataViewBase {
		/// <summary>
		/// Best fit measures the drawn cells, which this stand-in does not have.
		/// </summary>
		public void BestFitColumns() {
			throw new NotImplementedException();
		}
	}
	public class GridColumn : FrameworkContentElement {
		public string FieldName { get; set; }
		public BindingBase CellToolTipBinding { get; set; }
		public double MinWidth { get; set; }
		public GridColumnWidth Width { get; set; }
	}
	/// <summary>
	/// Between BeginUpdate and EndUpdate no change notifications are raised; the last EndUpdate
	/// raises one reset.
	/// </summary>
	public class GridColumnCollection : ObservableCollection<GridColumn> {
		int lockCount;
		public void BeginUpdate() {
			lockCount++;
		}
		public void EndUpdate() {
			if(lockCount == 0)
				return;
			lockCount--;
			if(lockCount == 0)
				OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}
		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e) {
			if(lockCount == 0)
				base.OnCollectionChanged(e);
		}
	}
	public struct GridColumnWidth {
		public GridColumnWidth(double value, GridColumnUnitType unitType) {
			Value = value;
		}
		public double Value { get; }
	}
	public enum GridColumnUnitType {
		Star
	}
	public enum MultiSelectMode {
		None,
		Row,
		Cell
	}
	public enum GridViewNavigationStyle {
		None,
		Row
	}
	public class GridSummaryItem : DependencyObject {
		public object Tag { get; set; }
	}
	public class EditGridCellData : DependencyObject {
		public GridColumn Column { get; set; }
	}
	public class CustomColumnDisplayTextEventArgs : EventArgs {
		public GridColumn Column { get; set; }
		public int ListSourceIndex { get; set; }
		public string DisplayText { get; set; }
	}
	public class CustomSummaryEventArgs : EventArgs {
		public object Item { get; set; }
		public object TotalValue { get; set; }
		public bool TotalValueReady { get; set; }
	}
}
