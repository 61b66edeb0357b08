/*
 * Describes one grid column for data binding over GridDataTypedList, where each row item is an int
 * row index. The name, type and read-only flag are copied from the source descriptor at
 * construction. Reading a value casts the row item to int and asks the list for the cell at that
 * row and the stored column position.
 */
using System;
using System.ComponentModel;

namespace DevExpress.DashboardXpf {
	public class GridDataTypedListPropertyDescriptor : PropertyDescriptor {
		int _index;
		bool _isReadOnly;
		GridDataTypedList _list;
		string _propertyName;
		Type _propertyType;
		public GridDataTypedListPropertyDescriptor(GridDataTypedList list, PropertyDescriptor dp, int index)
			: base(dp.Name, null) {
			this._list = list;
			this._propertyName = dp.Name;
			this._isReadOnly = dp.IsReadOnly;
			this._index = index;
			this._propertyType = dp.PropertyType;
		}
		public override Type ComponentType {
			get { return _list.GetType(); }
		}
		public override bool IsReadOnly {
			get { return _isReadOnly; }
		}
		public override string Name {
			get { return _propertyName; }
		}
		public override Type PropertyType {
			get { return _propertyType; }
		}
		public override bool CanResetValue(object component) {
			return false;
		}
		public override object GetValue(object component) {
			return _list.GetPropertyValue((int)component, _index);
		}
		public override void ResetValue(object component) {
		}
		public override void SetValue(object component, object val) {
			_list.SetPropertyValue((int)component, _index, val);
		}
		public override bool ShouldSerializeValue(object component) {
			return true;
		}
	}
}
