using System.Windows.Media;
using DevExpress.Xpf.Map;

namespace DevExpress.DashboardXpf {
	/// <summary>
	/// The colorizer the map layers share: items are colored by the value of the attribute named
	/// AttributeName, the value range starting at RangeStops[i] getting Colors[i]. MapItemViewModelXpf
	/// refills all three whenever the data or the item type changes.
	/// </summary>
	public class MapColorizerViewModelXpf {
		public virtual ColorCollection Colors { get; set; }
		public virtual DoubleCollection RangeStops { get; set; }
		public virtual string AttributeName { get; set; }
	}
}
