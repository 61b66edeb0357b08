using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

namespace DevExpress.DashboardXpf {
	/// <summary>
	/// A grid item as its grid view sees it: the view asks it to size the columns after data is
	/// shown and to resolve a hyperlink cell's address when the link is followed.
	/// </summary>
	public interface IGridItemViewModel {
		void BestFit(GridControl grid);
		void OnNavigate(HyperlinkEditRequestNavigationEventArgs args, int rowIndex);
	}
}
