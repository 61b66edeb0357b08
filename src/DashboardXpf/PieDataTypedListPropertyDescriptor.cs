/*
 * Describes one pie column for data binding over PieDataTypedList, copying name, type and
 * read-only flag from the source descriptor. Unlike the grid descriptor, GetValue passes the row
 * object through untouched. Both a PiePointItem and a raw tuple then resolve through
 * PieDataTypedList.GetPropertyValue at the stored column position.
 */
using System;
using System.ComponentModel;

namespace DevExpress.DashboardXpf {
	public class PieDataTypedListPropertyDescriptor : PropertyDescriptor {
		int _index;
		bool _isReadOnly;
		PieDataTypedList _list;
		string _propertyName;
		Type _propertyType;
		public PieDataTypedListPropertyDescriptor(PieDataTypedList list, PropertyDescriptor dp, int index)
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
			return _list.GetPropertyValue(component, _index);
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
