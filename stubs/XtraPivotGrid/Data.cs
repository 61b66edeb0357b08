// Stand-in for the vendor pivot data layer (XtraPivotGrid.Data): only the members src/ calls.
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.PivotGrid.CollapseState;

namespace DevExpress.XtraPivotGrid.Data {
	public interface IPivotGridDataSource {
		IPivotGridTable Table { get; }
	}
	/// <summary>
	/// The table behind a pivot data source; it can save which of its values are collapsed.
	/// </summary>
	public interface IPivotGridTable {
		PivotGridCollapsedState SaveCollapsedState(bool saveExpanded);
	}
	/// <summary>
	/// The rows under one field value, as a list whose columns are described by its properties.
	/// </summary>
	public class PivotDrillDownDataSource : ITypedList {
		readonly List<object> rows;
		readonly PropertyDescriptorCollection properties;
		public object this[int index] { get { return rows[index]; } }
		public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors) {
			return properties;
		}
		string ITypedList.GetListName(PropertyDescriptor[] listAccessors) {
			return string.Empty;
		}
	}
}
