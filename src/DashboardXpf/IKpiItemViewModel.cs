using DevExpress.DashboardXpf.Internal;

namespace DevExpress.DashboardXpf {
	/// <summary>
	/// A KPI item (cards, gauges, pies) as its card panel sees it: the panel reports its size and
	/// item count, then arranges the items with the item's arranger.
	/// </summary>
	public interface IKpiItemViewModel {
		void Update(System.Drawing.Size size, int itemsCount);
		ICardContentArranger Arranger { get; }
	}
}
