/*
 * Extends the common treemap node with a parent link and adapts it to IDashboardTreemapNode for
 * the WPF treemap. The constructor that takes children sets Parent on each child of this type, so
 * children must exist before their parent is built. The leaf constructor takes a color instead of
 * children. IsRoot relies on that back-link, and IsLeaf relies on an empty Children collection.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.DashboardCommon.Viewer;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.Mvvm.Native;

namespace DevExpress.DashboardXpf {
    public class DashboardTreemapNodeXpf : DashboardTreemapNode, IDashboardTreemapNode {
        public DashboardTreemapNodeXpf(string label, object value, string toolTip, AxisPoint axisPoint, IList<DashboardTreemapNode> children, MeasureDescriptor measure) : base(label, value, toolTip, axisPoint, children, measure) {
            // Only children that are DashboardTreemapNodeXpf can receive the Parent link; other
            // node types are left as they are.
            foreach(DashboardTreemapNode node in Children) {
                (node as DashboardTreemapNodeXpf).Do(x => {
                    x.Parent = this;
                });
            }
        }

        public DashboardTreemapNodeXpf(string label, object value, string toolTip, AxisPoint axisPoint, object colorARGB, MeasureDescriptor measure) : base(label, value, toolTip, axisPoint, colorARGB, measure) {
        }

        public bool IsLeaf {
            get { return !Children.Any(); }
        }
        public bool IsRoot {
            get {
                return Parent == null;
            }
        }

        public DashboardTreemapNode Parent { get; set; }

        /// <summary>
        /// Builds a new list on each read, and Cast throws if a child does not implement the
        /// interface.
        /// </summary>
        IEnumerable<IDashboardTreemapNode> IDashboardTreemapNode.Children { get => Children.Cast<IDashboardTreemapNode>().ToList(); }
        /// <summary>
        /// Converts the stored drawing color to a WPF color each time it is read.
        /// </summary>
        System.Windows.Media.Color IDashboardTreemapNode.Color { get => ColorHelper.FromColor(Color); }
        bool IDashboardTreemapNode.IsLeaf => IsLeaf;
        bool IDashboardTreemapNode.IsRoot => IsRoot;
        string IDashboardTreemapNode.Label => Label;
        object IDashboardTreemapNode.ToolTip => ToolTip;
        object IDashboardTreemapNode.Value => Value;
    }
}
