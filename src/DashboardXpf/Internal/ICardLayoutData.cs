namespace DevExpress.DashboardXpf.Internal {
	/// <summary>
	/// Data context of a card's grid. When a CardLayoutBehavior is attached to that grid, or the
	/// grid gets a new data context, the behavior hands itself over so the card can be built.
	/// </summary>
	public interface ICardLayoutData {
		void OnAttached(CardLayoutBehavior behavior);
	}
}
