/*
 * Pairs one card's layout data with its axis point and owning card view model. Attaching it to a
 * behavior builds the card's visual tree; all the work happens in the builder's constructor, so
 * the builder instance is not kept.
 */
using System.Windows;
using System.Windows.Controls;

using DevExpress.DashboardCommon.Viewer;
using DevExpress.DashboardXpf;
using DevExpress.DashboardXpf.Internal;

namespace DevExpress.DashboardWpf.Internal {
	public class CardLayoutDataXpf : KpiInteractivityElementBase, ICardLayoutData {
		readonly CardLayoutData data;
		public CardLayoutDataXpf(CardItemViewModelXpf viewModel, CardLayoutData data,
			DevExpress.DashboardCommon.ViewerData.AxisPoint axisPoint) : base(viewModel, axisPoint) {
			this.data = data;
		}
		public CardLayoutData Data { get { return data; } }
		void ICardLayoutData.OnAttached(CardLayoutBehavior behavior) {
			new CardLayoutBuilder(behavior);
		}
	}
}
