namespace DevExpress.DashboardXpf {
	/// <summary>
	/// Marks an item view model whose element keeps its natural height: in a vertical group its
	/// layout item is sized Auto, ignores its weight and cannot be resized.
	/// </summary>
	public interface IFixedElementViewModel {
	}
}
