// Stand-in for the vendor core's treemap viewer layer (DashboardCommon.Viewer): treemap nodes and
// the generator that builds them from the "Default" axis and the item's measures. Only the members
// src/ calls or overrides.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardCommon.ViewModel;

namespace DevExpress.DashboardCommon.Viewer {
	/// <summary>
	/// A tile (no children) or a group of tiles.
	/// </summary>
	public class DashboardTreemapNode {
		readonly List<DashboardTreemapNode> children;
		public DashboardTreemapNode(string label, object value, string toolTip, AxisPoint axisPoint, IList<DashboardTreemapNode> children, MeasureDescriptor measure) {
			Label = label;
			Value = value;
			ToolTip = toolTip;
			AxisPoint = axisPoint;
			Measure = measure;
			this.children = children == null ? new List<DashboardTreemapNode>() : children.ToList();
			Color = Color.Empty;
		}
		/// <summary>
		/// A tile with its own color (an ARGB int; null or another type gives no color).
		/// </summary>
		public DashboardTreemapNode(string label, object value, string toolTip, AxisPoint axisPoint, object colorARGB, MeasureDescriptor measure)
			: this(label, value, toolTip, axisPoint, (IList<DashboardTreemapNode>)null, measure) {
			if(colorARGB is int)
				Color = Color.FromArgb((int)colorARGB);
		}
		public string Label { get; private set; }
		public object Value { get; private set; }
		public string ToolTip { get; private set; }
		public AxisPoint AxisPoint { get; private set; }
		public MeasureDescriptor Measure { get; private set; }
		public IList<DashboardTreemapNode> Children { get { return children.AsReadOnly(); } }
		public Color Color { get; internal set; }
	}

	/// <summary>
	/// Builds the nodes for each of the item's measures: without dimensions one colored tile per
	/// measure; with dimensions, per measure, the tree of the "Default" axis' points, each node
	/// valued by the measure at its point and colored by the point's position among the points
	/// of its dimension, from the custom palette the service kept or the default colors.
	/// </summary>
	public class DashboardTreemapNodeGenerator {
		public const string AxisName = "Default";
		readonly TreemapDashboardItemViewModel viewModel;
		readonly MultiDimensionalData data;
		public DashboardTreemapNodeGenerator(TreemapDashboardItemViewModel viewModel, MultiDimensionalData data, IDictionary<string, IList> drillDownState) {
			this.viewModel = viewModel;
			this.data = data;
		}
		protected MultiDimensionalData Data { get { return data; } }
		/// <summary>
		/// The measure whose nodes are being built.
		/// </summary>
		protected MeasureDescriptor ValueDescriptor { get; private set; }
		public IList<DashboardTreemapNode> Generate() {
			List<DashboardTreemapNode> result = new List<DashboardTreemapNode>();
			if(data == null)
				return result;
			AxisPoint root = data.GetAxisRoot(AxisName);
			int colorIndex = 0;
			foreach(string measureId in viewModel.Values) {
				ValueDescriptor = data.GetMeasureDescriptorByID(measureId);
				if(ValueDescriptor == null)
					continue;
				if(root == null || root.ChildItems.Count == 0) {
					MeasureValue value = data.GetValue(ValueDescriptor);
					result.Add(CreateNode(ValueDescriptor, ValueDescriptor.Name, value, ViewerPalette.GetColor(data, colorIndex++).ToArgb(), GetToolTip(ValueDescriptor.Name, value)));
				}
				else
					foreach(AxisPoint point in root.ChildItems)
						result.Add(CreatePointNode(point));
			}
			return result;
		}
		DashboardTreemapNode CreatePointNode(AxisPoint point) {
			List<DashboardTreemapNode> children = point.ChildItems.Select(CreatePointNode).ToList();
			MeasureValue value = data.GetSlice(point).GetValue(ValueDescriptor);
			DashboardTreemapNode node = CreateNode(point, value.Value, children, point.DisplayText, GetToolTip(point.DisplayText, value));
			node.Color = ViewerPalette.GetColor(data, data.GetAxisPointsByDimensionId(point.Dimension.ID).IndexOf(point));
			return node;
		}
		static string GetToolTip(string label, MeasureValue value) {
			return string.IsNullOrEmpty(value.DisplayText) ? label : string.Format("{0}: {1}", label, value.DisplayText);
		}
		protected virtual DashboardTreemapNode CreateNode(MeasureDescriptor measure, string label, MeasureValue measureValue, object colorARGB, string toolTip) {
			return new DashboardTreemapNode(label, measureValue.Value, toolTip, null, colorARGB, measure);
		}
		protected virtual DashboardTreemapNode CreateNode(AxisPoint point, object value, IList<DashboardTreemapNode> children, string label, string toolTip) {
			return new DashboardTreemapNode(label, value, toolTip, point, children, ValueDescriptor);
		}
		/// <summary>
		/// The nodes, at any depth, that stand for the axis point.
		/// </summary>
		public static IEnumerable<DashboardTreemapNode> GetDashboardTreemapNode(IList<DashboardTreemapNode> nodes, AxisPoint axisPoint) {
			if(nodes == null)
				yield break;
			foreach(DashboardTreemapNode node in nodes) {
				if(node.AxisPoint != null && node.AxisPoint.Equals(axisPoint))
					yield return node;
				foreach(DashboardTreemapNode child in GetDashboardTreemapNode(node.Children, axisPoint))
					yield return child;
			}
		}
	}
}
