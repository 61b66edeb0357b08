/*
 * Presents a pie chart's multidimensional data source as a bindable list. Its rows are point items
 * built by the owning PieItemViewModelXpf, and its columns mirror the data source's properties.
 * Each row is built on demand and cached per data-source tuple, so indexing the same row twice
 * yields the same object. Column descriptors created in the constructor read values back through
 * GetPropertyValue, which unwraps a PiePointItem to its underlying tuple.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Viewer;
using DevExpress.DataAccess.Native.Data;

namespace DevExpress.DashboardXpf {
	public class PieDataTypedList : ITypedList, IList {
		readonly PieItem _pie;
		readonly ChartMultiDimensionalDataSourceBase _dataSource;
		/// <summary>
		/// Keyed by the data source's row object and holding the point item Owner built for it;
		/// nothing in this class removes entries.
		/// </summary>
		readonly Dictionary<object, object> itemCache = new Dictionary<object, object>();
		public PieDataTypedList(PieItem pie, ChartMultiDimensionalDataSourceBase dataSource) {
			_dataSource = dataSource;
			_pie = pie;
			CreateColumnsCollection();
		}

		#region IList members
		public int Count {
			get { return _dataSource.Count; }
		}
		public bool IsFixedSize {
			get { throw new System.NotImplementedException(); }
		}
		public bool IsReadOnly {
			get { throw new System.NotImplementedException(); }
		}
		public bool IsSynchronized {
			get { throw new System.NotImplementedException(); }
		}
		/// <summary>
		/// Must be set before the indexer reads any uncached row, since a cache miss calls
		/// Owner.GetPiePointItem.
		/// </summary>
		public PieItemViewModelXpf Owner { get; set; }
		public object SyncRoot {
			get { throw new System.NotImplementedException(); }
		}
		public object this[int index] {
			get {
				object result = null;
				var dataSourceTuple = _dataSource[index];
				// A miss builds the point item once and stores it, so later reads of the same
				// tuple reuse that instance.
				if(!itemCache.TryGetValue(dataSourceTuple, out result))
					itemCache[dataSourceTuple] = result = Owner.GetPiePointItem(dataSourceTuple);
				return result;
			}
			set { throw new System.NotImplementedException(); }
		}
		public int Add(object value) {
			throw new System.NotImplementedException();
		}
		public void Clear() {
			throw new System.NotImplementedException();
		}
		public bool Contains(object value) {
			throw new System.NotImplementedException();
		}
		public void CopyTo(Array array, int index) {
			throw new System.NotImplementedException();
		}
		public IEnumerator GetEnumerator() {
			return null;
		}
		public int IndexOf(object value) {
			throw new System.NotImplementedException();
		}
		public void Insert(int index, object value) {
			throw new System.NotImplementedException();
		}
		public void Remove(object value) {
			throw new System.NotImplementedException();
		}
		public void RemoveAt(int index) {
			throw new System.NotImplementedException();
		}
		public void SetPropertyValue(int rowIndex, int columnIndex, object val) {
			throw new System.NotImplementedException();
		}
		#endregion
		#region ITypedList members
		PropertyDescriptorCollection ColumnCollection { get; set; }
		public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors) {
			return ColumnCollection;
		}
		public string GetListName(PropertyDescriptor[] listAccessors) {
			throw new System.NotImplementedException();
		}
		#endregion
		void CreateColumnsCollection() {
			var propertyRepository = _dataSource.Properties;
			var columns = new PropertyDescriptor[propertyRepository.Count];
			// Position i is the property's index in the data source, matching the columnIndex
			// later passed to GetPropertyValue.
			for(int i = 0; i < propertyRepository.Count; i++) {
				columns[i] = new PieDataTypedListPropertyDescriptor(this, propertyRepository[i], i);
			}
			ColumnCollection = new PropertyDescriptorCollection(columns.ToArray());
		}
		/// <summary>
		/// A PiePointItem carries its source tuple in Argument, which the data source properties
		/// can read. Any other component is passed to them unchanged.
		/// </summary>
		public object GetPropertyValue(object component, int columnIndex) {
			var propertyRepository = _dataSource.Properties;
			var pointItem = component as PiePointItem;
			if (pointItem != null) {
				return propertyRepository[columnIndex].GetValue(pointItem.Argument);
			}
			else {
				return propertyRepository[columnIndex].GetValue(component);
			}
		}
	}
}
