/*
 * Adapts the shared card content arranger to ICardContentArranger, forwarding bounds, virtual
 * size, update and hit-test calls unchanged.
 */
using System.Drawing;
using DevExpress.DashboardCommon;
namespace DevExpress.DashboardXpf.Internal {
	public class CardContentArrangerXpf : ICardContentArranger {
		readonly DashboardCommon.Viewer.CardContentArranger arranger = new DashboardCommon.Viewer.CardContentArranger();
        public Rectangle CalcCardBounds(int index) { return arranger.CalcCardBounds(index); }
		public Size GetVirtualSize(Size size) { return arranger.GetVirtualSize(size); }
		public void Update(Size size, int itemsCount, ContentArrangementMode arrangementMode, int lineCount, bool showCaption) {
			arranger.Update(size, itemsCount, arrangementMode, lineCount, showCaption);
		}
		public int GetHitCellIndex(Point point) { return arranger.GetHitCellIndex(point); }
		public Size ItemSize
		{
			get
			{
				Size cellSize = arranger.CellSize;
				// Adds the margin on both sides of the cell. A 100x50 cell with a 4x3 margin gives
				// 108x56.
				return new Size(cellSize.Width + 2 * arranger.ItemMargin.Width, arranger.CellSize.Height + 2 * arranger.ItemMargin.Height); 
			}
		}
	}
}
