// Stand-in for the vendor core's map viewer layer (DashboardCommon.Viewer): the choropleth data
// controller that matches shape attributes with dimension values, and the geo point, bubble and pie
// data sources with their per-row items. Geo point data lies on the "Default" axis, latitude
// points over longitude points (over argument points for pies). Only the members src/ calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardCommon.ViewModel;

namespace DevExpress.DashboardCommon.Viewer {
	/// <summary>
	/// Reads the values of the attribute dimension's points for the shapes whose attribute value
	/// matches a point's value.
	/// </summary>
	public class ChoroplethMapViewerDataController {
		readonly MultiDimensionalData data;
		readonly IList<AxisPoint> attributePoints;
		Dictionary<object, AxisPoint> resolver;
		public ChoroplethMapViewerDataController(MultiDimensionalData data, string attributeDimensionId) {
			this.data = data;
			attributePoints = data == null || attributeDimensionId == null ? new List<AxisPoint>() : data.GetAxisPointsByDimensionId(attributeDimensionId);
		}
		public bool HasRecords { get { return attributePoints.Count > 0; } }
		/// <summary>
		/// Matches the points' values converted to the shapes' attribute value type from now on;
		/// a null type drops the conversion.
		/// </summary>
		public void UpdateResolver(Type attributeValueType) {
			if(attributeValueType == null) {
				resolver = null;
				return;
			}
			resolver = new Dictionary<object, AxisPoint>();
			foreach(AxisPoint point in attributePoints) {
				object key = ConvertValue(point.Value, attributeValueType);
				if(key != null && !resolver.ContainsKey(key))
					resolver.Add(key, point);
			}
		}
		static object ConvertValue(object value, Type type) {
			if(value == null || type.IsInstanceOfType(value))
				return value;
			try {
				return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			}
			catch(InvalidCastException) {
				return null;
			}
			catch(FormatException) {
				return null;
			}
			catch(OverflowException) {
				return null;
			}
		}
		AxisPoint FindPoint(object attributeValue) {
			if(attributeValue == null)
				return null;
			AxisPoint point;
			if(resolver != null)
				return resolver.TryGetValue(attributeValue, out point) ? point : null;
			string text = attributeValue.ToString();
			return attributePoints.FirstOrDefault(p => Equals(p.Value, attributeValue) || (p.Value != null && p.Value.ToString() == text));
		}
		MeasureValue GetMeasureValue(object attributeValue, string measureId) {
			AxisPoint point = FindPoint(attributeValue);
			MeasureDescriptor measure = measureId == null ? null : data.GetMeasureDescriptorByID(measureId);
			return point == null || measure == null ? null : data.GetSlice(point).GetValue(measure);
		}
		/// <summary>
		/// The unique value of the point the attribute value matches; null when none matches.
		/// </summary>
		public object GetUniqueValue(object attributeValue) {
			AxisPoint point = FindPoint(attributeValue);
			return point == null ? null : point.UniqueValue;
		}
		public object GetValue(object attributeValue, string measureId) {
			MeasureValue value = GetMeasureValue(attributeValue, measureId);
			return value == null ? null : value.Value;
		}
		/// <summary>
		/// Null when no point matches the attribute value.
		/// </summary>
		public string GetDisplayText(object attributeValue, string measureId) {
			MeasureValue value = GetMeasureValue(attributeValue, measureId);
			return value == null ? null : value.DisplayText;
		}
		public DeltaValue GetDeltaValue(object attributeValue, string deltaId) {
			AxisPoint point = FindPoint(attributeValue);
			DeltaDescriptor delta = deltaId == null ? null : data.GetDeltaDescriptorByID(deltaId);
			return point == null || delta == null ? null : data.GetSlice(point).GetDeltaValue(delta);
		}
		/// <summary>
		/// The smallest and largest numeric value of the measure over the attribute points; (0, 0)
		/// when there is none.
		/// </summary>
		public Tuple<double, double> GetMinMaxValues(string measureId) {
			MeasureDescriptor measure = data.GetMeasureDescriptorByID(measureId);
			List<double> values = new List<double>();
			if(measure != null)
				foreach(AxisPoint point in attributePoints) {
					object value = data.GetSlice(point).GetValue(measure).Value;
					if(value != null && !DashboardSpecialValues.IsNullValue(value))
						values.Add(MultiDimensionalDataSourceBase.ToDouble(value));
				}
			return values.Count == 0 ? Tuple.Create(0d, 0d) : Tuple.Create(values.Min(), values.Max());
		}
		public ValueFormatViewModel GetMeasureFormat(string measureId) {
			MeasureDescriptor measure = data.GetMeasureDescriptorByID(measureId);
			return measure == null ? null : measure.Format;
		}
	}

	/// <summary>
	/// Makes the data source of a geo point, bubble or pie map.
	/// </summary>
	public class GeoPointMapViewerDataController {
		readonly GeoPointMapDashboardItemViewModelBase viewModel;
		readonly MultiDimensionalData data;
		public GeoPointMapViewerDataController(GeoPointMapDashboardItemViewModelBase viewModel, MultiDimensionalData data) {
			this.viewModel = viewModel;
			this.data = data;
		}
		public GeoPointMapMultiDimensionalDataSource GetDataSource() {
			BubbleMapDashboardItemViewModel bubbleViewModel = viewModel as BubbleMapDashboardItemViewModel;
			if(bubbleViewModel != null)
				return new BubbleMapMultiDimensionalDataSource(bubbleViewModel, data);
			PieMapDashboardItemViewModel pieViewModel = viewModel as PieMapDashboardItemViewModel;
			if(pieViewModel != null)
				return new PieMapMultiDimensionalDataSource(pieViewModel, data);
			return new GeoPointMapMultiDimensionalDataSource(viewModel, data, null);
		}
	}

	/// <summary>
	/// One row per longitude point (per argument point for pies with arguments) of the "Default"
	/// axis, with the location, the selection values, tooltips and the clustered point count
	/// (the "ClusteredCount" measure, 1 without it).
	/// </summary>
	public class GeoPointMapMultiDimensionalDataSource : MultiDimensionalDataSourceBase {
		public const string AxisName = "Default";
		public const string ClusteredCountMeasureId = "ClusteredCount";
		readonly GeoPointMapDashboardItemViewModelBase viewModel;
		readonly MultiDimensionalData data;
		internal GeoPointMapMultiDimensionalDataSource(GeoPointMapDashboardItemViewModelBase viewModel, MultiDimensionalData data, string rowDimensionId)
			: base(GetRows(viewModel, data, rowDimensionId)) {
			this.viewModel = viewModel;
			this.data = data;
		}
		static IEnumerable<object> GetRows(GeoPointMapDashboardItemViewModelBase viewModel, MultiDimensionalData data, string rowDimensionId) {
			if(data == null)
				return new object[0];
			string dimensionId = rowDimensionId ?? viewModel.LongitudeDataId;
			if(dimensionId == null)
				return data.GetAxisPoints(AxisName).Cast<object>();
			return data.GetAxisPointsByDimensionId(dimensionId).Cast<object>();
		}
		protected MultiDimensionalData Data { get { return data; } }
		internal AxisPoint GetRowPoint(int index) {
			return (AxisPoint)this[index];
		}
		AxisPoint GetLongitudePoint(int index) {
			AxisPoint row = GetRowPoint(index);
			return viewModel.LongitudeDataId != null ? AxisPoint.GetParent(row, viewModel.LongitudeDataId) ?? row : row;
		}
		AxisPoint GetLatitudePoint(int index) {
			AxisPoint longitude = GetLongitudePoint(index);
			return viewModel.LatitudeDataId != null ? AxisPoint.GetParent(longitude, viewModel.LatitudeDataId) ?? longitude.Parent : longitude.Parent;
		}
		internal object GetLatitude(int index) {
			AxisPoint point = GetLatitudePoint(index);
			return point == null ? null : point.Value;
		}
		internal object GetLongitude(int index) {
			return GetLongitudePoint(index).Value;
		}
		internal object GetLatitudeSelection(int index) {
			AxisPoint point = GetLatitudePoint(index);
			return point == null ? null : point.UniqueValue;
		}
		internal object GetLongitudeSelection(int index) {
			return GetLongitudePoint(index).UniqueValue;
		}
		/// <summary>
		/// The point that identifies the row's location (its longitude point).
		/// </summary>
		internal AxisPoint GetLocationPoint(int index) {
			return GetLongitudePoint(index);
		}
		internal int GetClusteredCount(int index) {
			MeasureDescriptor measure = data.GetMeasureDescriptorByID(ClusteredCountMeasureId);
			if(measure == null)
				return 1;
			object value = data.GetSlice(GetLocationPoint(index)).GetValue(measure).Value;
			return value == null ? 1 : (int)ToDouble(value);
		}
		internal MeasureValue GetMeasureValue(int index, string measureId) {
			MeasureDescriptor measure = measureId == null ? null : data.GetMeasureDescriptorByID(measureId);
			return measure == null ? null : data.GetSlice(GetRowPoint(index)).GetValue(measure);
		}
		internal MeasureValue GetLocationMeasureValue(int index, string measureId) {
			MeasureDescriptor measure = measureId == null ? null : data.GetMeasureDescriptorByID(measureId);
			return measure == null ? null : data.GetSlice(GetLocationPoint(index)).GetValue(measure);
		}
		internal ValueFormatViewModel GetMeasureFormat(string measureId) {
			MeasureDescriptor measure = measureId == null ? null : data.GetMeasureDescriptorByID(measureId);
			return measure == null ? null : measure.Format;
		}
		/// <summary>
		/// Per tooltip dimension, the texts of that dimension's points at the location (below it,
		/// or the location's own ancestor), joined by ", ".
		/// </summary>
		internal IList<string> GetTooltipDimensions(int index) {
			AxisPoint location = GetLocationPoint(index);
			List<string> result = new List<string>();
			foreach(TooltipDataItemViewModel dimension in viewModel.TooltipDimensions) {
				AxisPoint ancestor = AxisPoint.GetParent(location, dimension.DataId);
				if(ancestor != null)
					result.Add(ancestor.DisplayText);
				else
					result.Add(string.Join(", ", location.GetAllAxisPoints(false).Where(p => p.Dimension.ID == dimension.DataId).Select(p => p.DisplayText).Distinct()));
			}
			return result;
		}
		internal IList<object> GetTooltipMeasures(int index) {
			return viewModel.TooltipMeasures.Select(m => (object)GetText(GetLocationMeasureValue(index, m.DataId))).ToList();
		}
	}

	public class BubbleMapMultiDimensionalDataSource : GeoPointMapMultiDimensionalDataSource {
		readonly BubbleMapDashboardItemViewModel viewModel;
		internal BubbleMapMultiDimensionalDataSource(BubbleMapDashboardItemViewModel viewModel, MultiDimensionalData data)
			: base(viewModel, data, null) {
			this.viewModel = viewModel;
		}
		/// <summary>
		/// Null without a color measure.
		/// </summary>
		public ValueFormatViewModel GetColorFormat() {
			return GetMeasureFormat(viewModel.ColorId);
		}
		/// <summary>
		/// Null without a weight measure.
		/// </summary>
		public ValueFormatViewModel GetWeightFormat() {
			return GetMeasureFormat(viewModel.WeightId);
		}
	}

	/// <summary>
	/// With an argument dimension, one row per argument point under a location; without, one row
	/// per location.
	/// </summary>
	public class PieMapMultiDimensionalDataSource : GeoPointMapMultiDimensionalDataSource {
		readonly PieMapDashboardItemViewModel viewModel;
		internal PieMapMultiDimensionalDataSource(PieMapDashboardItemViewModel viewModel, MultiDimensionalData data)
			: base(viewModel, data, viewModel.ArgumentDataId) {
			this.viewModel = viewModel;
		}
		/// <summary>
		/// The format of the first value measure; null without values.
		/// </summary>
		public ValueFormatViewModel GetValueFormat() {
			return viewModel.Values.Count == 0 ? null : GetMeasureFormat(viewModel.Values[0].DataId);
		}
		internal IList<Color> Palette { get { return DevExpress.DashboardCommon.Native.ItemPalettes.Get(Data); } }
	}

	/// <summary>
	/// What every point, bubble and pie segment of a map has: its location (values and unique
	/// values), the number of locations it stands for when clustered, and its tooltip's
	/// dimension texts and measures.
	/// </summary>
	public abstract class MapLocationData {
		protected MapLocationData(GeoPointMapMultiDimensionalDataSource data, int index) {
			Latitude = data.GetLatitude(index);
			Longitude = data.GetLongitude(index);
			LatitudeSelection = data.GetLatitudeSelection(index);
			LongitudeSelection = data.GetLongitudeSelection(index);
			ClusteredCount = data.GetClusteredCount(index);
			TooltipDimensions = data.GetTooltipDimensions(index);
			TooltipMeasures = data.GetTooltipMeasures(index);
		}
		public object Latitude { get; private set; }
		public object Longitude { get; private set; }
		public object LatitudeSelection { get; private set; }
		public object LongitudeSelection { get; private set; }
		public int ClusteredCount { get; private set; }
		public IList<string> TooltipDimensions { get; private set; }
		public IList<object> TooltipMeasures { get; private set; }
	}

	/// <summary>
	/// One point of a geo point map.
	/// </summary>
	public class GeoPointData : MapLocationData {
		public GeoPointData(GeoPointMapDashboardItemViewModel viewModel, GeoPointMapMultiDimensionalDataSource data, int index) : base(data, index) {
			MeasureValue value = data.GetLocationMeasureValue(index, viewModel.ValueId);
			Value = value == null ? null : value.Value;
			DisplayText = value == null ? null : value.DisplayText;
			MainTooltip = DisplayText == null ? new List<string>() : new List<string> { DisplayText };
		}
		public object Value { get; private set; }
		public string DisplayText { get; private set; }
		public IList<string> MainTooltip { get; private set; }
	}

	/// <summary>
	/// One bubble of a bubble map; Weight and Color are the numeric values of the weight and color
	/// measures (0 without them).
	/// </summary>
	public class DashboardMapBubble : MapLocationData {
		public DashboardMapBubble(BubbleMapDashboardItemViewModel viewModel, BubbleMapMultiDimensionalDataSource data, int index) : base(data, index) {
			MeasureValue weight = data.GetLocationMeasureValue(index, viewModel.WeightId);
			MeasureValue color = data.GetLocationMeasureValue(index, viewModel.ColorId);
			Weight = weight == null ? 0 : MultiDimensionalDataSourceBase.ToDouble(weight.Value);
			Color = color == null ? 0 : MultiDimensionalDataSourceBase.ToDouble(color.Value);
			MainTooltip = new[] { weight, color }.Where(v => v != null && v.DisplayText != null).Select(v => v.DisplayText).ToList();
		}
		public double Weight { get; private set; }
		public double Color { get; private set; }
		public IList<string> MainTooltip { get; private set; }
	}

	/// <summary>
	/// What a pie segment stands for: an argument value or a measure, its index among the pie's
	/// arguments and the color that index gives.
	/// </summary>
	public class DashboardMapPieArgument {
		public DashboardMapPieArgument(object value, string displayText, int index) {
			Value = value;
			DisplayText = displayText;
			Index = index;
		}
		public object Value { get; private set; }
		public string DisplayText { get; private set; }
		public int Index { get; internal set; }
		/// <summary>
		/// The custom palette of the map's data; null for the default colors.
		/// </summary>
		internal IList<Color> Palette { get; set; }
		public Color Color { get { return ViewerPalette.GetColor(Palette, Index); } }
		public override string ToString() {
			return DisplayText;
		}
	}

	/// <summary>
	/// One segment of a map pie; segments with equal PieItemDataMember (the location) form one pie.
	/// </summary>
	public class DashboardMapPieSegment : MapLocationData {
		public DashboardMapPieSegment(PieMapDashboardItemViewModel viewModel, PieMapMultiDimensionalDataSource data, int index) : base(data, index) {
			PieItemDataMember = data.GetLocationPoint(index);
			MainTooltip = new List<string>();
		}
		/// <summary>
		/// Identifies the pie the segment belongs to.
		/// </summary>
		public object PieItemDataMember { get; private set; }
		public DashboardMapPieArgument Argument { get; private set; }
		public double Value { get; private set; }
		public IList<string> MainTooltip { get; private set; }
		/// <summary>
		/// Fills a segment of a pie with arguments: the row's argument point, valued by the first
		/// measure.
		/// </summary>
		public void Fill(PieMapDashboardItemViewModel viewModel, PieMapMultiDimensionalDataSource data, int index) {
			AxisPoint argumentPoint = data.GetRowPoint(index);
			Argument = new DashboardMapPieArgument(argumentPoint.UniqueValue, argumentPoint.DisplayText, 0) { Palette = data.Palette };
			MeasureValue value = viewModel.Values.Count == 0 ? null : data.GetMeasureValue(index, viewModel.Values[0].DataId);
			SetValue(value);
		}
		/// <summary>
		/// Fills a segment of a pie without arguments: the measure at valueIndex, valued at the
		/// row's location.
		/// </summary>
		public void Fill(TooltipDataItemViewModel valueViewModel, PieMapMultiDimensionalDataSource data, int index, int valueIndex) {
			Argument = new DashboardMapPieArgument(valueViewModel.DataId, valueViewModel.Caption, valueIndex) { Palette = data.Palette };
			SetValue(data.GetLocationMeasureValue(index, valueViewModel.DataId));
		}
		void SetValue(MeasureValue value) {
			Value = value == null ? 0 : MultiDimensionalDataSourceBase.ToDouble(value.Value);
			MainTooltip = value == null || value.DisplayText == null ? new List<string>() : new List<string> { string.Format("{0}: {1}", Argument.DisplayText, value.DisplayText) };
		}
		public void SetPieArgumentIndex(int index) {
			Argument.Index = index;
		}
	}
}
