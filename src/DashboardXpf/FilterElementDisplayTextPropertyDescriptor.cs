using System;
using System.Linq;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DataAccess.Native.Data;

namespace DevExpress.DashboardXpf {
	/// <summary>
	/// Text column of a filter element's values: a value is shown with the values it is nested in,
	/// so with Country and City dimensions a city reads "USA, Seattle".
	/// </summary>
	public class FilterElementDisplayTextPropertyDescriptor : ReadOnlyPropertyDescriptor {
		const string Separator = ", ";
		public FilterElementDisplayTextPropertyDescriptor(string name) : base(name) {
		}
		/// <summary>
		/// Joins the display texts along the point's path from the top dimension down to the point;
		/// the axis root, which stands for all values, has no text of its own and is skipped.
		/// </summary>
		public static string GetDisplayText(AxisPoint axisPoint) {
			return string.Join(Separator, axisPoint.RootPath.Where(x => x.Parent != null).Select(x => x.DisplayText));
		}
		/// <summary>
		/// A component that is not an axis point has no text and gives null.
		/// </summary>
		public override object GetValue(object component) {
			AxisPoint axisPoint = component as AxisPoint;
			return axisPoint != null ? GetDisplayText(axisPoint) : null;
		}
		public override Type PropertyType {
			get { return typeof(string); }
		}
	}
}
