/*
 * Presents a grid's multidimensional data source to a data-bound grid as a list of row indexes
 * with typed columns. It also answers bar, delta and sparkline queries for its cells. The indexer
 * returns the row index itself, so each row object a grid holds is just an int. The column
 * descriptors from CreateColumnsCollection turn that int and their column position into a cell
 * value through GetPropertyValue. Column order is fixed once in the constructor from the data
 * source's property order.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Native.DashboardRestfulService;
using DevExpress.DashboardCommon.Viewer;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DataAccess.Native.Data;

namespace DevExpress.DashboardXpf {
	public class GridDataTypedList : ITypedList, IList, IBarInfoProvider {
		ReadOnlyTypedList _dataSource;
		IList<string> _columns = new List<string>();
		GridMultiDimensionalDataSource mdDataSource;
		
		public MultiDimensionalData MdData {
			get;
			private set;
		}
		PropertyDescriptorCollection ColumnCollection {
			get;
			set;
		}
		public GridDataTypedList(DashboardItemDataInfo info) {
			MdData = info.MDData;
			// info.Data must be a GridMultiDimensionalDataSource. The same object serves as the
			// row source and as the provider of bar calculators and of delta and sparkline
			// properties.
			_dataSource = mdDataSource = (GridMultiDimensionalDataSource)info.Data;
			for(var i = 0; i < _dataSource.Properties.Count; i++) {
				_columns.Add(_dataSource.Properties[i].Name);
			}
			CreateColumnsCollection();
		}
		void CreateColumnsCollection() {
			// Names are mapped back to descriptors by name, so position i in the collection
			// matches _columns[i], the lookup GetPropertyValue uses.
			var orderedColumns = _columns.Select(x => _dataSource.Properties[x]).ToArray();
			var columns = new PropertyDescriptor[orderedColumns.Length];
			for(int i = 0; i < orderedColumns.Length; i++) { 
				columns[i] = new GridDataTypedListPropertyDescriptor(this, orderedColumns[i], i);
			}
			ColumnCollection = new PropertyDescriptorCollection(columns.ToArray());
		}
		#region ITypedList implementation
		public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors) {
			return ColumnCollection;
		}
		public string GetListName(PropertyDescriptor[] listAccessors) {
			return String.Empty;
		}
		#endregion
		#region IList implementation
		public int Count {
			get { return _dataSource.Count; }
		}
		public bool IsFixedSize {
			get { return true; }
		}
		public bool IsReadOnly {
			get { return false; }
		}
		public bool IsSynchronized {
			get { return true; }
		}
		public object SyncRoot {
			get { return true; }
		}
		public object this[int index] {
			// Returning the index instead of a row object lets GridDataTypedListPropertyDescriptor
			// cast the item back to int and read cells lazily.
			get { return index; }
			set { throw new NotImplementedException(); }
		}
		public int Add(object value) {
			throw new NotImplementedException();
		}
		public void Clear() {
			throw new NotImplementedException();
		}
		public bool Contains(object value) {
			throw new NotImplementedException();
		}
		public void CopyTo(Array array, int index) {
			throw new NotImplementedException();
		}
		public IEnumerator GetEnumerator() {
			return null;
		}
		/// <summary>
		/// Reads one cell by row index and column position, e.g. (3, 0) reads the first column of
		/// row 4.
		/// </summary>
		public object GetPropertyValue(int rowIndex, int columnIndex) {
			var column = _columns[columnIndex];
			return _dataSource.Properties[column].GetValue(_dataSource[rowIndex]);
		}
		public int IndexOf(object value) {
			throw new NotImplementedException();
		}
		public void Insert(int index, object value) {
			throw new NotImplementedException();
		}
		public void Remove(object value) {
			throw new NotImplementedException();
		}
		public void RemoveAt(int index) {
			throw new NotImplementedException();
		}
		public void SetPropertyValue(int rowIndex, int columnIndex, object val) {
			throw new NotImplementedException();
		}
		#endregion
		public decimal GetZeroPosition(string columnId) {
			var calculator = mdDataSource.GetBarCalculator(columnId);
			return calculator.AbsoluteZeroPosition;
		}
		/// <summary>
		/// Anything Convert.ToDecimal rejects, such as the text "abc", becomes 0, as does null. The
		/// column's bar calculator then normalizes that value.
		/// </summary>
		public decimal NormalizeValue(string columnId, object value) {
			var calculator = mdDataSource.GetBarCalculator(columnId);
			decimal decimalValue;
			try {
				decimalValue = Convert.ToDecimal(value);
			}
			catch {  
				decimalValue = 0;
			}
			return calculator.NormalizeValue(decimalValue);
		}

		/// <summary>
		/// A null value stays null, but a stored value that is not a T makes the cast throw.
		/// </summary>
		T GetValueBase<T>(string columnId, int rowIndex) where T : class {
			var property = mdDataSource.Properties[columnId];
			return (T)property.GetValue(mdDataSource[rowIndex]);
		}
		public DeltaValue GetDeltaValue(string columnId, int rowIndex) {
			// Deltas sit in a separate property named by the column id plus
			// DeltaDescriptorPostFix, read for the given row.
			return GetValueBase<DeltaValue>(columnId + GridMultiDimensionalDataSource.DeltaDescriptorPostFix, rowIndex);
		}
		public string GetSparklineTextValue(string columnId, int rowIndex, bool isStartValue) {
			var postfix = isStartValue 
				? GridMultiDimensionalDataSource.SparklineStartDisplayText
				: GridMultiDimensionalDataSource.SparklineEndDisplayText;
			return GetValueBase<string>(columnId + postfix, rowIndex);
		}
	}
}
