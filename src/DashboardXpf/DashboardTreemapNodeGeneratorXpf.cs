/*
 * Supplies the XPF node type to the treemap node generator. Both CreateNode overrides build
 * DashboardTreemapNodeXpf: one builds a leaf that holds a single measure value, and the other
 * builds a group node with children.
 */
using System.Collections;
using System.Collections.Generic;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Viewer;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.DashboardCommon.ViewerData;

namespace DevExpress.DashboardXpf {
    public class DashboardTreemapNodeGeneratorXpf : DashboardTreemapNodeGenerator {
        public DashboardTreemapNodeGeneratorXpf(TreemapDashboardItemViewModel viewModel, MultiDimensionalData data, IDictionary<string, IList> drillDownState)
            : base(viewModel, data, drillDownState) {
        }
        protected override DashboardTreemapNode CreateNode(MeasureDescriptor measure, string label, MeasureValue measureValue, object colorARGB, string toolTip) {
            // A leaf is tied to the root of the data's "Default" axis rather than to an axis point
            // of its own, and it takes the raw value out of the MeasureValue.
            return new DashboardTreemapNodeXpf(label, measureValue.Value, toolTip, Data.GetAxisRoot("Default"), colorARGB, measure);
        }
        protected override DashboardTreemapNode CreateNode(AxisPoint point, object value, IList<DashboardTreemapNode> children, string label, string toolTip) {
            // A group node gets the generator's ValueDescriptor as its measure, in place of a
            // per-node measure.
            return new DashboardTreemapNodeXpf(label, value, toolTip, point, children, ValueDescriptor);
        }
    }
}
