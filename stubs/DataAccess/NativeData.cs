// Stand-in for the vendor data access library's typed-list helpers (DataAccess.Native.Data): a
// read-only list with typed columns and the read-only column descriptor. Only what src/ uses.
using System;
using System.Collections;
using System.ComponentModel;

namespace DevExpress.DataAccess.Native.Data {
	/// <summary>
	/// A column whose values can be read but never written.
	/// </summary>
	public abstract class ReadOnlyPropertyDescriptor : PropertyDescriptor {
		protected ReadOnlyPropertyDescriptor(string name) : base(name, null) {
		}
		public override Type ComponentType { get { return typeof(object); } }
		public override bool IsReadOnly { get { return true; } }
		public override bool CanResetValue(object component) {
			return false;
		}
		public override void ResetValue(object component) {
		}
		public override void SetValue(object component, object value) {
			throw new NotSupportedException();
		}
		public override bool ShouldSerializeValue(object component) {
			return false;
		}
	}

	/// <summary>
	/// The columns of a typed list, also found by name.
	/// </summary>
	public class TypedListProperties : PropertyDescriptorCollection {
		public TypedListProperties() : base(new PropertyDescriptor[0]) {
		}
		public bool Contains(string name) {
			return Find(name, false) != null;
		}
	}

	/// <summary>
	/// A fixed, read-only list of rows whose columns are described by Properties; a column's
	/// value for a row is Properties[column].GetValue(list[row]).
	/// </summary>
	public abstract class ReadOnlyTypedList : ITypedList, IList {
		public abstract TypedListProperties Properties { get; }
		public abstract int Count { get; }
		public abstract object this[int index] { get; }
		PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors) {
			return Properties;
		}
		string ITypedList.GetListName(PropertyDescriptor[] listAccessors) {
			return string.Empty;
		}
		object IList.this[int index] {
			get { return this[index]; }
			set { throw new NotSupportedException(); }
		}
		bool IList.IsReadOnly { get { return true; } }
		bool IList.IsFixedSize { get { return true; } }
		int IList.Add(object value) {
			throw new NotSupportedException();
		}
		void IList.Clear() {
			throw new NotSupportedException();
		}
		void IList.Insert(int index, object value) {
			throw new NotSupportedException();
		}
		void IList.Remove(object value) {
			throw new NotSupportedException();
		}
		void IList.RemoveAt(int index) {
			throw new NotSupportedException();
		}
		bool IList.Contains(object value) {
			return ((IList)this).IndexOf(value) >= 0;
		}
		int IList.IndexOf(object value) {
			for(int i = 0; i < Count; i++)
				if(Equals(this[i], value))
					return i;
			return -1;
		}
		object ICollection.SyncRoot { get { return this; } }
		bool ICollection.IsSynchronized { get { return false; } }
		void ICollection.CopyTo(Array array, int index) {
			for(int i = 0; i < Count; i++)
				array.SetValue(this[i], index + i);
		}
		IEnumerator IEnumerable.GetEnumerator() {
			for(int i = 0; i < Count; i++)
				yield return this[i];
		}
	}
}
