/*
 * Exposes a chart data source's integer "Color" property as a read-only column named XPFColor of
 * type System.Windows.Media.Color. Each ARGB integer is converted through ColorHelper.FromARGB,
 * and a missing color stays null.
 */
using System;
using DevExpress.DashboardCommon;
using DevExpress.DashboardWpf;
using DevExpress.DashboardCommon.Viewer;
using DevExpress.DataAccess.Native.Data;

namespace DevExpress.DashboardXpf {
	public class ChartColorXPFPropertyDescriptor : ReadOnlyPropertyDescriptor {
		public const string ColorMember = "XPFColor";
		readonly ChartMultiDimensionalDataSourceBase data;
		public ChartColorXPFPropertyDescriptor(ChartMultiDimensionalDataSourceBase data) : base(ColorMember) {
			this.data = data;
		}
		public override object GetValue(object component) {
			var color = data.Properties["Color"].GetValue(component);
			// A null Color yields null; any other value must be a boxed int for the cast to
			// succeed.
			return color != null ? ColorHelper.FromARGB((int) color) : null;
		}
		public override Type PropertyType {
			get { return typeof(System.Windows.Media.Color); }
		}
	}
}
