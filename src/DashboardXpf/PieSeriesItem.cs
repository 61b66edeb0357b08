/*
 * Defines two plain data holders: a pie series description that the chart layer reads through
 * ISeries, and a pivot field description pairing a column view model with its name, grid area and
 * visibility.
 */
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Viewer;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.Xpf.Charts;
using System.Collections;
namespace DevExpress.DashboardXpf {
	class PieSeriesItem : ISeries {
		IList selectionValues;
		string valueDataMember;
		public PieSeriesItem(IList selectionValues, string valueDataMember) {
			this.selectionValues = selectionValues;
			this.valueDataMember = valueDataMember;
		}
		public string ArgumentDataMember { get; set; }
		public string ColorDataMember { get; set; }
		public object DataSource { get; set; }
		public PieLabelPosition LabelPosition { get; set; }
		/// <summary>
		/// Derived from PieType, so only PieType needs to be set.
		/// </summary>
		public bool IsDonut { get { return PieType == PieType.Donut; } }
		public string Name { get; set; }
		public PieType PieType { get; set; }
		public AxisPoint Tag { get; set; }
		/// <summary>
		/// Fixed by the constructor; there is no setter.
		/// </summary>
		public string ValueDataMember { get { return valueDataMember; } }
		/// <summary>
		/// Through the interface the series reports no Y axis and takes its point from Tag.
		/// </summary>
		object ISeries.AxisY { get { return null; } }
		AxisPoint ISeries.Point { get { return Tag; } }
		string ISeries.ValueDataMember { get { return ValueDataMember; } }
	}
	public class PivotFieldViewModelXpf {
		public string Name { get; set; }
		public string ComponentName { get; set; }
		public PivotColumnViewModel Model { get; set; }
		public DevExpress.Xpf.PivotGrid.FieldArea Area { get; set; }
		public bool IsVisible { get; set; }
	}
}
