// Stand-in for the vendor core's multidimensional viewer data (DashboardCommon.ViewerData): axes of
// axis points, measure and delta descriptors, and the cells that hold measure values per
// combination of axis points. Only the members src/ calls, plus the public constructors and
// builder methods a data engine needs to fill it.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.DashboardCommon.ViewModel;

namespace DevExpress.DashboardCommon.ViewerData {
	/// <summary>
	/// One dimension (one level) of an axis.
	/// </summary>
	public class DimensionDescriptor {
		public DimensionDescriptor(string id, string name) {
			ID = id;
			Name = name;
		}
		public string ID { get; private set; }
		public string Name { get; private set; }
	}

	/// <summary>
	/// A measure of the data. Converter, when set, is applied to every value read for the measure.
	/// </summary>
	public class MeasureDescriptor {
		public MeasureDescriptor(string id, string name) {
			ID = id;
			Name = name;
		}
		public string ID { get; private set; }
		public string Name { get; private set; }
		public ValueFormatViewModel Format { get; set; }
		public Func<object, object> Converter { get; set; }
	}

	/// <summary>
	/// A delta (actual against target) of the data.
	/// </summary>
	public class DeltaDescriptor {
		public DeltaDescriptor(string id, string name) {
			ID = id;
			Name = name;
		}
		public string ID { get; private set; }
		public string Name { get; private set; }
	}

	public class MeasureDescriptorCollection : ReadOnlyCollection<MeasureDescriptor> {
		public MeasureDescriptorCollection(IList<MeasureDescriptor> measures) : base(measures) {
		}
	}

	public class MeasureValue {
		public MeasureValue(object value, string displayText) {
			Value = value;
			DisplayText = displayText;
		}
		public object Value { get; private set; }
		public string DisplayText { get; private set; }
	}

	public class DeltaValue {
		public MeasureValue ActualValue { get; set; }
		public MeasureValue TargetValue { get; set; }
		public MeasureValue AbsoluteVariation { get; set; }
		public MeasureValue PercentVariation { get; set; }
		public MeasureValue PercentOfTarget { get; set; }
		public IndicatorType IndicatorType { get; set; }
		public bool IsGood { get; set; }
	}

	/// <summary>
	/// A named axis: its dimensions, outermost first, and the tree of its points under a root point
	/// that stands for the total of the axis.
	/// </summary>
	public class DataAxis {
		readonly List<DimensionDescriptor> dimensions;
		int pointCount;
		public DataAxis(string name, IEnumerable<DimensionDescriptor> dimensions) {
			Name = name;
			this.dimensions = new List<DimensionDescriptor>(dimensions ?? Enumerable.Empty<DimensionDescriptor>());
			RootPoint = new AxisPoint(this, null, null, null, null, null, -1);
		}
		public string Name { get; private set; }
		public IList<DimensionDescriptor> Dimensions { get { return dimensions.AsReadOnly(); } }
		public AxisPoint RootPoint { get; private set; }
		internal int NextIndex() {
			return pointCount++;
		}
	}

	/// <summary>
	/// A point of an axis: one value of one dimension under its parent point. Two axis points are
	/// equal when they lie on the same axis and dimension and have the same unique values along
	/// their root paths, so points of two loads of the same data compare equal.
	/// </summary>
	public class AxisPoint {
		readonly DataAxis axis;
		readonly List<AxisPoint> childItems = new List<AxisPoint>();
		internal AxisPoint(DataAxis axis, AxisPoint parent, DimensionDescriptor dimension, object value, object uniqueValue, string displayText, int index) {
			this.axis = axis;
			Parent = parent;
			Dimension = dimension;
			Value = value;
			UniqueValue = uniqueValue;
			DisplayText = displayText;
			Index = index;
		}
		/// <summary>
		/// Name of the axis the point belongs to.
		/// </summary>
		public string AxisName { get { return axis.Name; } }
		/// <summary>
		/// The dimension of the point; null for the root point.
		/// </summary>
		public DimensionDescriptor Dimension { get; private set; }
		public object Value { get; private set; }
		public object UniqueValue { get; private set; }
		public string DisplayText { get; private set; }
		public AxisPoint Parent { get; private set; }
		/// <summary>
		/// Position of the point in the order the axis' points were added; -1 for the root point.
		/// Unique within the axis.
		/// </summary>
		public int Index { get; private set; }
		public IList<AxisPoint> ChildItems { get { return childItems.AsReadOnly(); } }
		/// <summary>
		/// Depth below the root point: 0 for the root, 1 for the outermost dimension and so on.
		/// </summary>
		internal int Level { get { return Parent == null ? 0 : Parent.Level + 1; } }
		/// <summary>
		/// The points from the outermost dimension down to this point; the root point is not
		/// included, so the root's path is empty.
		/// </summary>
		public IList<AxisPoint> RootPath {
			get {
				List<AxisPoint> path = new List<AxisPoint>();
				for(AxisPoint point = this; point.Parent != null; point = point.Parent)
					path.Insert(0, point);
				return path;
			}
		}
		/// <summary>
		/// Adds a point of the next dimension under this point.
		/// </summary>
		public AxisPoint AddChild(object value, object uniqueValue, string displayText) {
			int level = Level;
			if(level >= axis.Dimensions.Count)
				throw new InvalidOperationException(string.Format("Axis '{0}' has no dimension below level {1}.", axis.Name, level));
			AxisPoint child = new AxisPoint(axis, this, axis.Dimensions[level], value, uniqueValue, displayText, axis.NextIndex());
			childItems.Add(child);
			return child;
		}
		/// <summary>
		/// The deepest points under this point, in axis order; a point without children gives
		/// itself, except the root point of an empty axis, which gives nothing.
		/// </summary>
		public IList<AxisPoint> GetAxisPoints() {
			List<AxisPoint> result = new List<AxisPoint>();
			CollectLeaves(this, result);
			return result;
		}
		/// <summary>
		/// Every point under this point in depth-first order, each parent before its children;
		/// includeSelf puts this point first.
		/// </summary>
		public IList<AxisPoint> GetAllAxisPoints(bool includeSelf) {
			List<AxisPoint> result = new List<AxisPoint>();
			if(includeSelf)
				result.Add(this);
			CollectAll(this, result);
			return result;
		}
		/// <summary>
		/// The point itself or its nearest ancestor whose dimension has the given ID; null if none.
		/// </summary>
		public static AxisPoint GetParent(AxisPoint point, string dimensionId) {
			for(AxisPoint current = point; current != null; current = current.Parent) {
				if(current.Dimension != null && current.Dimension.ID == dimensionId)
					return current;
			}
			return null;
		}
		static void CollectLeaves(AxisPoint point, List<AxisPoint> result) {
			if(point.childItems.Count == 0) {
				if(point.Parent != null)
					result.Add(point);
				return;
			}
			foreach(AxisPoint child in point.childItems)
				CollectLeaves(child, result);
		}
		static void CollectAll(AxisPoint point, List<AxisPoint> result) {
			foreach(AxisPoint child in point.childItems) {
				result.Add(child);
				CollectAll(child, result);
			}
		}
		public override bool Equals(object obj) {
			if(ReferenceEquals(this, obj))
				return true;
			AxisPoint other = obj as AxisPoint;
			if(other == null || other.AxisName != AxisName || !Equals(other.UniqueValue, UniqueValue))
				return false;
			if((Dimension == null) != (other.Dimension == null) || (Dimension != null && Dimension.ID != other.Dimension.ID))
				return false;
			return Equals(Parent, other.Parent);
		}
		public override int GetHashCode() {
			int hash = AxisName == null ? 0 : AxisName.GetHashCode();
			for(AxisPoint point = this; point != null; point = point.Parent)
				hash = hash * 31 + (point.UniqueValue == null ? 0 : point.UniqueValue.GetHashCode());
			return hash;
		}
		public override string ToString() {
			return string.Join(" - ", RootPath.Select(p => p.DisplayText));
		}
	}

	/// <summary>
	/// A combination of axis points, at most one per axis. Tuples with equal points in the same
	/// order are equal.
	/// </summary>
	public class AxisPointTuple {
		readonly ReadOnlyCollection<AxisPoint> axisPoints;
		public AxisPointTuple(AxisPoint axisPoint) : this(new AxisPoint[] { axisPoint }) {
		}
		public AxisPointTuple(IEnumerable<AxisPoint> axisPoints) {
			this.axisPoints = new List<AxisPoint>(axisPoints).AsReadOnly();
		}
		public IList<AxisPoint> AxisPoints { get { return axisPoints; } }
		public override bool Equals(object obj) {
			AxisPointTuple other = obj as AxisPointTuple;
			return other != null && other.axisPoints.SequenceEqual(axisPoints);
		}
		public override int GetHashCode() {
			int hash = 17;
			foreach(AxisPoint point in axisPoints)
				hash = hash * 31 + (point == null ? 0 : point.GetHashCode());
			return hash;
		}
	}

	/// <summary>
	/// Axes, measures and cells of one dashboard item's data. A slice (GetSlice) shares the data
	/// and fixes one point per sliced axis; values are read at the slice's points, and at the root
	/// (total) point of every axis the slice does not fix.
	/// </summary>
	public class MultiDimensionalData {
		/// <summary>
		/// The data shared by a data object and all of its slices.
		/// </summary>
		class Storage {
			public readonly List<DataAxis> Axes = new List<DataAxis>();
			public readonly List<MeasureDescriptor> Measures = new List<MeasureDescriptor>();
			public readonly List<MeasureDescriptor> FormatConditionMeasures = new List<MeasureDescriptor>();
			public readonly List<MeasureDescriptor> ZeroPositionMeasures = new List<MeasureDescriptor>();
			public readonly List<DeltaDescriptor> Deltas = new List<DeltaDescriptor>();
			public readonly Dictionary<CellKey, Dictionary<string, MeasureValue>> Values = new Dictionary<CellKey, Dictionary<string, MeasureValue>>();
			public readonly Dictionary<CellKey, Dictionary<string, DeltaValue>> DeltaValues = new Dictionary<CellKey, Dictionary<string, DeltaValue>>();
		}

		/// <summary>
		/// Identifies a cell by its non-root axis points, ordered by axis name.
		/// </summary>
		class CellKey {
			readonly AxisPoint[] points;
			readonly int hash;
			public CellKey(IEnumerable<AxisPoint> points) {
				this.points = points.Where(p => p != null && p.Parent != null).OrderBy(p => p.AxisName, StringComparer.Ordinal).ToArray();
				hash = 17;
				foreach(AxisPoint point in this.points)
					hash = hash * 31 + point.GetHashCode();
			}
			public override bool Equals(object obj) {
				CellKey other = obj as CellKey;
				return other != null && other.points.SequenceEqual(points);
			}
			public override int GetHashCode() {
				return hash;
			}
		}

		readonly Storage storage;
		readonly Dictionary<string, AxisPoint> slicePoints;

		public MultiDimensionalData() {
			storage = new Storage();
			slicePoints = new Dictionary<string, AxisPoint>();
		}
		MultiDimensionalData(Storage storage, Dictionary<string, AxisPoint> slicePoints) {
			this.storage = storage;
			this.slicePoints = slicePoints;
		}

		#region building
		/// <summary>
		/// Adds an axis with the given dimensions, outermost first; its points are added through
		/// RootPoint.AddChild.
		/// </summary>
		public DataAxis AddAxis(string name, params DimensionDescriptor[] dimensions) {
			if(storage.Axes.Any(a => a.Name == name))
				throw new ArgumentException(string.Format("Axis '{0}' already exists.", name));
			DataAxis axis = new DataAxis(name, dimensions);
			storage.Axes.Add(axis);
			return axis;
		}
		public void AddMeasure(MeasureDescriptor measure) {
			storage.Measures.Add(measure);
		}
		/// <summary>
		/// Adds a measure of a format rule: per cell, the indexes of the rule's styles that apply,
		/// or a bar's normalized value.
		/// </summary>
		public void AddFormatConditionMeasure(MeasureDescriptor measure) {
			storage.FormatConditionMeasures.Add(measure);
		}
		/// <summary>
		/// Adds a measure that holds, at the root, where zero lies on a bar rule's range.
		/// </summary>
		public void AddZeroPositionMeasure(MeasureDescriptor measure) {
			storage.ZeroPositionMeasures.Add(measure);
		}
		public void AddDelta(DeltaDescriptor delta) {
			storage.Deltas.Add(delta);
		}
		/// <summary>
		/// Stores the value of a measure at the cell of the given points (at most one per axis;
		/// axes without a point, and root points, stand for the axis total).
		/// </summary>
		public void SetValue(MeasureDescriptor measure, MeasureValue value, params AxisPoint[] axisPoints) {
			CellKey key = new CellKey(axisPoints);
			Dictionary<string, MeasureValue> cell;
			if(!storage.Values.TryGetValue(key, out cell))
				storage.Values[key] = cell = new Dictionary<string, MeasureValue>();
			cell[measure.ID] = value;
		}
		public void SetDeltaValue(DeltaDescriptor delta, DeltaValue value, params AxisPoint[] axisPoints) {
			CellKey key = new CellKey(axisPoints);
			Dictionary<string, DeltaValue> cell;
			if(!storage.DeltaValues.TryGetValue(key, out cell))
				storage.DeltaValues[key] = cell = new Dictionary<string, DeltaValue>();
			cell[delta.ID] = value;
		}
		#endregion

		/// <summary>
		/// True when no axis has a point and no cell has a value.
		/// </summary>
		public bool IsEmpty {
			get { return storage.Axes.All(a => a.RootPoint.ChildItems.Count == 0) && storage.Values.Count == 0 && storage.DeltaValues.Count == 0; }
		}
		/// <summary>
		/// The axes in the order they were added.
		/// </summary>
		internal IList<DataAxis> Axes { get { return storage.Axes.AsReadOnly(); } }
		/// <summary>
		/// Every combination of one deepest point of each given axis (its root point when it has
		/// no dimensions), in axis order.
		/// </summary>
		internal static IList<AxisPoint[]> GetDeepestCells(IEnumerable<DataAxis> axes) {
			IEnumerable<AxisPoint[]> cells = new[] { new AxisPoint[0] };
			foreach(DataAxis axis in axes) {
				IList<AxisPoint> points = axis.Dimensions.Count == 0 ? new[] { axis.RootPoint } : axis.RootPoint.GetAxisPoints();
				cells = cells.SelectMany(prefix => points.Select(p => prefix.Concat(new[] { p }).ToArray())).ToList();
			}
			return cells.ToList();
		}
		/// <summary>
		/// The axis with the given name; null if the data has no such axis.
		/// </summary>
		public DataAxis GetAxis(string axisName) {
			return storage.Axes.FirstOrDefault(a => a.Name == axisName);
		}
		/// <summary>
		/// The root point of the axis; null if the data has no such axis.
		/// </summary>
		public AxisPoint GetAxisRoot(string axisName) {
			DataAxis axis = GetAxis(axisName);
			return axis == null ? null : axis.RootPoint;
		}
		/// <summary>
		/// The deepest points of the axis in axis order; empty for an unknown axis.
		/// </summary>
		public IList<AxisPoint> GetAxisPoints(string axisName) {
			AxisPoint root = GetAxisRoot(axisName);
			return root == null ? new List<AxisPoint>() : root.GetAxisPoints();
		}
		/// <summary>
		/// All points of the dimension with the given ID, whichever axis holds it, in axis order.
		/// </summary>
		public IList<AxisPoint> GetAxisPointsByDimensionId(string dimensionId) {
			List<AxisPoint> result = new List<AxisPoint>();
			foreach(DataAxis axis in storage.Axes)
				result.AddRange(axis.RootPoint.GetAllAxisPoints(false).Where(p => p.Dimension.ID == dimensionId));
			return result;
		}
		/// <summary>
		/// Follows the unique values from the outermost dimension down; null when a value is not
		/// found. No values give the root point.
		/// </summary>
		public AxisPoint GetAxisPointByUniqueValues(string axisName, object[] uniqueValues) {
			AxisPoint point = GetAxisRoot(axisName);
			if(point == null || uniqueValues == null)
				return point;
			foreach(object value in uniqueValues) {
				point = point.ChildItems.FirstOrDefault(p => Equals(p.UniqueValue, value));
				if(point == null)
					return null;
			}
			return point;
		}
		public AxisPointTuple CreateTuple(params AxisPoint[] axisPoints) {
			return new AxisPointTuple(axisPoints);
		}
		public MeasureDescriptorCollection GetMeasures() {
			return new MeasureDescriptorCollection(storage.Measures.ToList());
		}
		/// <summary>
		/// The measure with the given ID; null if there is none.
		/// </summary>
		public MeasureDescriptor GetMeasureDescriptorByID(string id) {
			return storage.Measures.FirstOrDefault(m => m.ID == id);
		}
		public MeasureDescriptor GetFormatConditionMeasureDescriptorByID(string id) {
			return storage.FormatConditionMeasures.FirstOrDefault(m => m.ID == id);
		}
		public MeasureDescriptor GetZeroPositionMeasureDescriptorByID(string id) {
			return storage.ZeroPositionMeasures.FirstOrDefault(m => m.ID == id);
		}
		public DeltaDescriptor GetDeltaDescriptorByID(string id) {
			return storage.Deltas.FirstOrDefault(d => d.ID == id);
		}
		/// <summary>
		/// A slice that also fixes the given point on its axis (replacing a point fixed there
		/// before). A null or root point fixes the axis total.
		/// </summary>
		public MultiDimensionalData GetSlice(AxisPoint axisPoint) {
			if(axisPoint == null)
				return this;
			Dictionary<string, AxisPoint> points = new Dictionary<string, AxisPoint>(slicePoints);
			points[axisPoint.AxisName] = axisPoint;
			return new MultiDimensionalData(storage, points);
		}
		/// <summary>
		/// The measure's value at this slice. A cell without a value gives a value of null with a
		/// null display text, never null itself.
		/// </summary>
		public MeasureValue GetValue(MeasureDescriptor measure) {
			return GetValueAt(slicePoints.Values, measure);
		}
		/// <summary>
		/// The value at this slice of the measure (of any kind) with the given ID.
		/// </summary>
		public MeasureValue GetValue(string measureId) {
			MeasureDescriptor measure = GetMeasureDescriptorByID(measureId) ?? GetFormatConditionMeasureDescriptorByID(measureId) ?? GetZeroPositionMeasureDescriptorByID(measureId);
			if(measure == null)
				throw new ArgumentException(string.Format("The data has no measure '{0}'.", measureId));
			return GetValue(measure);
		}
		/// <summary>
		/// The measure's value at this slice with the two points fixed as well; null points leave
		/// their axes as they are.
		/// </summary>
		public MeasureValue GetValue(AxisPoint firstPoint, AxisPoint secondPoint, MeasureDescriptor measure) {
			return GetSlice(firstPoint).GetSlice(secondPoint).GetValue(measure);
		}
		/// <summary>
		/// The delta's value at this slice; null if the cell has none.
		/// </summary>
		public DeltaValue GetDeltaValue(DeltaDescriptor delta) {
			Dictionary<string, DeltaValue> cell;
			DeltaValue value;
			if(delta != null && storage.DeltaValues.TryGetValue(new CellKey(slicePoints.Values), out cell) && cell.TryGetValue(delta.ID, out value))
				return value;
			return null;
		}
		MeasureValue GetValueAt(IEnumerable<AxisPoint> points, MeasureDescriptor measure) {
			if(measure == null)
				throw new ArgumentNullException("measure");
			Dictionary<string, MeasureValue> cell;
			MeasureValue value;
			if(!storage.Values.TryGetValue(new CellKey(points), out cell) || !cell.TryGetValue(measure.ID, out value))
				value = new MeasureValue(null, null);
			if(measure.Converter != null)
				return new MeasureValue(measure.Converter(value.Value), value.DisplayText);
			return value;
		}
	}
}
