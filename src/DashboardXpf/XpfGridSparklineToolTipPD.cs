using System;
using System.ComponentModel;
using DevExpress.DataAccess.Native.Data;

namespace DevExpress.DashboardXpf {
	/// <summary>
	/// The tooltip column of a sparkline grid column, named by the column's data id plus PostFix.
	/// The tooltip gives the sparkline's start and end values from their display-text columns,
	/// for example "10 - 25".
	/// </summary>
	public class XpfGridSparklineToolTipPD : ReadOnlyPropertyDescriptor {
		public const string PostFix = "_XpfSparklineToolTip";
		const string Separator = " - ";
		readonly PropertyDescriptor startTextDescriptor;
		readonly PropertyDescriptor endTextDescriptor;
		public XpfGridSparklineToolTipPD(string dataId, PropertyDescriptor startTextDescriptor, PropertyDescriptor endTextDescriptor) : base(dataId + PostFix) {
			this.startTextDescriptor = startTextDescriptor;
			this.endTextDescriptor = endTextDescriptor;
		}
		/// <summary>
		/// An empty start or end text is left out, so a single known value is shown alone.
		/// </summary>
		public override object GetValue(object component) {
			string start = Convert.ToString(startTextDescriptor.GetValue(component));
			string end = Convert.ToString(endTextDescriptor.GetValue(component));
			if(string.IsNullOrEmpty(start))
				return end;
			if(string.IsNullOrEmpty(end))
				return start;
			return start + Separator + end;
		}
		public override Type PropertyType {
			get { return typeof(string); }
		}
	}
}
