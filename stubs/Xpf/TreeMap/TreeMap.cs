// Stand-in for the vendor treemap control (Xpf.TreeMap): only the members src/ calls.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DevExpress.Xpf.TreeMap {
	public class TreeMapControl : Control {
		/// <summary>
		/// Hit testing needs the laid-out rectangles, which this stand-in does not compute.
		/// </summary>
		public TreeMapHitInfo CalcHitInfo(Point point) {
			throw new NotImplementedException();
		}
	}
	public class TreeMapHitInfo {
		public TreeMapItem TreeMapItem { get; set; }
	}
	public class TreeMapItem : DependencyObject {
		public object Tag { get; set; }
	}
	public class ItemMouseEventArgs : EventArgs {
		public object Sender { get; set; }
		public MouseEventArgs OriginalEvent { get; set; }
	}
	public abstract class TreeMapLayoutAlgorithmBase : DependencyObject {
		public LayoutDirection Direction { get; set; }
	}
	public class SliceAndDiceLayoutAlgorithm : TreeMapLayoutAlgorithmBase {
	}
	public class SquarifiedLayoutAlgorithm : TreeMapLayoutAlgorithmBase {
	}
	public class StripedLayoutAlgorithm : TreeMapLayoutAlgorithmBase {
	}
	/// <summary>
	/// Where the layout starts placing items. The dashboard's treemap direction is converted to it
	/// by member name, so the names match that enum's.
	/// </summary>
	public enum LayoutDirection {
		TopLeftToBottomRight
	}
}
