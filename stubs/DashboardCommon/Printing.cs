// Stand-in for the vendor core's printing/title filter model (DashboardCommon.Printing): the
// master filter values of one dimension as titles and exports list them. Only the members
// src/ calls.
using System.Collections.Generic;
using DevExpress.DashboardCommon.Service;

namespace DevExpress.DashboardCommon.Printing {
	public class DimensionFilterValues {
		/// <summary>
		/// The dimension's display name.
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// True when only the first of many values are listed.
		/// </summary>
		public bool Truncated { get; set; }
		public List<FormattableValue> Values { get; set; }
	}
}
