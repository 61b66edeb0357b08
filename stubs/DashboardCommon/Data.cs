// Stand-in for the vendor core's gauge data model (DashboardCommon.Data). Only the members src/
// calls.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DevExpress.DashboardCommon.ViewerData;

namespace DevExpress.DashboardCommon.Data {
	/// <summary>
	/// The scale of one gauge, shared by all of its elements.
	/// </summary>
	public class GaugeRangeModel {
		public GaugeRangeModel(double minRangeValue, double maxRangeValue) {
			MinRangeValue = minRangeValue;
			MaxRangeValue = maxRangeValue;
		}
		public double MinRangeValue { get; private set; }
		public double MaxRangeValue { get; private set; }
	}

	/// <summary>
	/// Everything one gauge element shows: value and target on a range, label lines, the delta
	/// indicator and the values it selects.
	/// </summary>
	public class GaugeModel {
		public GaugeModel(string[] valueLabel, string[] seriesLabel, float value, float? target, GaugeRangeModel range, IList selectionValues, IndicatorType deltaIndicatorType, bool isGood, Color color, string id) {
			ValueLabel = valueLabel;
			SeriesLabel = seriesLabel;
			Value = value;
			Target = target;
			Range = range;
			SelectionValues = selectionValues;
			DeltaIndicatorType = deltaIndicatorType;
			IsGood = isGood;
			Color = color;
			Id = id;
		}
		public string[] ValueLabel { get; private set; }
		public string[] SeriesLabel { get; private set; }
		public float Value { get; private set; }
		public float? Target { get; private set; }
		public GaugeRangeModel Range { get; private set; }
		public IList SelectionValues { get; private set; }
		public IndicatorType DeltaIndicatorType { get; private set; }
		public bool IsGood { get; private set; }
		public Color Color { get; private set; }
		public string Id { get; private set; }
	}

	/// <summary>
	/// The values of one gauge element, read from its element data: the selected axis point
	/// (null when the gauge has no dimensions) and its delta. Without a target the gauge shows
	/// a single value.
	/// </summary>
	public class GaugeData {
		readonly AxisPoint selectionData;
		readonly DeltaValue deltaValues;
		public GaugeData(string title, AxisPoint selectionData, DeltaValue deltaValues) {
			Title = title;
			this.selectionData = selectionData;
			this.deltaValues = deltaValues;
		}
		public string Title { get; private set; }
		public bool SingleValue { get { return deltaValues == null || deltaValues.TargetValue == null; } }
		public object Value { get { return ActualValue; } }
		public object ActualValue { get { return GetValue(deltaValues != null ? deltaValues.ActualValue : null); } }
		public object TargetValue { get { return GetValue(deltaValues != null ? deltaValues.TargetValue : null); } }
		public string ValueText {
			get { return deltaValues != null && deltaValues.ActualValue != null ? deltaValues.ActualValue.DisplayText : null; }
		}
		public IndicatorType IndicatorType { get { return deltaValues != null ? deltaValues.IndicatorType : IndicatorType.None; } }
		public bool IsGood { get { return deltaValues != null && deltaValues.IsGood; } }
		/// <summary>
		/// The unique values of the selected point's path, outermost first; null without a point.
		/// </summary>
		public IList SelectionValues {
			get { return selectionData != null ? selectionData.RootPath.Select(p => p.UniqueValue).ToList() : null; }
		}
		/// <summary>
		/// The display texts of the selected point's path, outermost first; null without a point.
		/// </summary>
		public IList<string> SelectionCaptions {
			get { return selectionData != null ? selectionData.RootPath.Select(p => p.DisplayText).ToList() : null; }
		}
		static object GetValue(MeasureValue value) {
			return value != null ? value.Value : null;
		}
	}
}
