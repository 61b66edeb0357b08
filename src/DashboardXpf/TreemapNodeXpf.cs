using System.Collections.Generic;
using System.Linq;

namespace DevExpress.DashboardXpf {
	/// <summary>
	/// View node of the treemap; the treemap control binds to it and gets it back as its items'
	/// tag. Child view nodes come from the generator, so a data node always maps to one view node
	/// and selection can find the instances the control shows.
	/// </summary>
	public class TreemapNodeXpf {
		readonly ITreemapNodeGenerator generator;
		List<TreemapNodeXpf> children;
		public TreemapNodeXpf(ITreemapNodeGenerator generator, IDashboardTreemapNode node) {
			this.generator = generator;
			Node = node;
		}
		public IDashboardTreemapNode Node { get; private set; }
		/// <summary>
		/// Generated on first read and kept, since the data node's children do not change.
		/// </summary>
		public IEnumerable<TreemapNodeXpf> Children {
			get {
				if(children == null)
					children = Node.Children.Select(x => generator.Generate(x)).ToList();
				return children;
			}
		}
		public string Label { get { return Node.Label; } }
		public object Value { get { return Node.Value; } }
		public object ToolTip { get { return Node.ToolTip; } }
		public System.Windows.Media.Color Color { get { return Node.Color; } }
	}
}
