namespace DevExpress.DashboardXpf {
	/// <summary>
	/// Gives the view node for a generated node, the same instance each time it is asked for the
	/// same node.
	/// </summary>
	public interface ITreemapNodeGenerator {
		TreemapNodeXpf Generate(IDashboardTreemapNode node);
	}
}
