using System.Drawing;

namespace DevExpress.DashboardXpf.Internal {
	/// <summary>
	/// Places KPI cards in a grid of cells. The owning item view model updates it with the
	/// available size and card count; the view then reads cell bounds and hit cells from it.
	/// </summary>
	public interface ICardContentArranger {
		Rectangle CalcCardBounds(int index);
		Size GetVirtualSize(Size size);
		int GetHitCellIndex(Point point);
		/// <summary>
		/// One card's cell including its margins.
		/// </summary>
		Size ItemSize { get; }
	}
}
