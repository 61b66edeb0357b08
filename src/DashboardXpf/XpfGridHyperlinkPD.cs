using System;
using System.ComponentModel;
using System.Globalization;
using DevExpress.DataAccess.Native.Data;

namespace DevExpress.DashboardXpf {
	/// <summary>
	/// The address column of a hyperlink grid column, named by the column's data id plus PostFix.
	/// The address is the raw cell value as invariant text, while the link's shown text comes from
	/// the formatted display-text column.
	/// </summary>
	public class XpfGridHyperlinkPD : ReadOnlyPropertyDescriptor {
		public const string PostFix = "_XpfHyperlinkUrl";
		readonly PropertyDescriptor valueDescriptor;
		public XpfGridHyperlinkPD(PropertyDescriptor valueDescriptor) : base(valueDescriptor.Name + PostFix) {
			this.valueDescriptor = valueDescriptor;
		}
		/// <summary>
		/// A null or DBNull value has no address and gives null.
		/// </summary>
		public override object GetValue(object component) {
			object value = valueDescriptor.GetValue(component);
			if(value == null || value is DBNull)
				return null;
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}
		public override Type PropertyType {
			get { return typeof(string); }
		}
	}
}
