using System.Collections.Generic;

namespace DevExpress.DashboardXpf {
	/// <summary>
	/// A generated treemap node as the WPF treemap shows it, with its colour already converted to
	/// a WPF colour.
	/// </summary>
	public interface IDashboardTreemapNode {
		IEnumerable<IDashboardTreemapNode> Children { get; }
		System.Windows.Media.Color Color { get; }
		bool IsLeaf { get; }
		bool IsRoot { get; }
		string Label { get; }
		object ToolTip { get; }
		object Value { get; }
	}
}
