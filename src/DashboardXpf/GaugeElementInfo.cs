/*
 * Wraps one gauge's data model as a bindable element and derives what a gauge view needs from it:
 * start and end angles, linear and horizontal layout flags, two-line captions, a value format, and
 * pointer values kept near the range. The view type is fixed once in the constructor, and every
 * angle and coercion method switches on it. Value and Target pass through CoerceValue, which uses
 * GetValueLimit so that an out-of-range value lands just past the nearer bound rather than on it.
 */
using System.Linq;
using System.Text;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Data;
using DevExpress.DashboardCommon.Native;
using DevExpress.DashboardCommon.Viewer;
using DevExpress.DashboardXpf.Internal;
using DevExpress.Mvvm.POCO;

namespace DevExpress.DashboardXpf {
	public class GaugeElementInfo : KpiInteractivityElementBase {
		public GaugeElementInfo(GaugeItemViewModelXpf viewModel, GaugeModel gaugeModel, DashboardCommon.ViewerData.AxisPoint axisPoint)
			: base(viewModel, axisPoint) {
			GaugeModel = gaugeModel;
			ViewType = viewModel.ViewType.ToEnum<DashboardCommon.GaugeViewType, Internal.GaugeViewType>();
		}
		public string ValueLabelFormat {
			get { return GetValueLabelFormat(); }
		}
		/// <summary>
		/// Min and Max order the bounds first, so a range given high-to-low still works. Example:
		/// in CircularHalf view with a range of 0 to 100, a value of 150 becomes 100 + 100/30,
		/// about 103.33, and -20 becomes about -3.33. Values inside the range come back unchanged.
		/// </summary>
		protected float CoerceValue(GaugeRangeModel range, float value) {
			float min = System.Convert.ToSingle(System.Math.Min(range.MinRangeValue, range.MaxRangeValue));
			float max = System.Convert.ToSingle(System.Math.Max(range.MinRangeValue, range.MaxRangeValue));
			if(value < min)
				value = min - GetValueLimit(System.Math.Abs(max - min));
			if(value > max)
				value = max + GetValueLimit(System.Math.Abs(max - min));
			return value;
		}
		/// <summary>
		/// Only the first two entries are used, joined by a newline. An empty array yields an empty
		/// string.
		/// </summary>
		protected string GetLabelCaption(string[] caption) {
			StringBuilder labelCaption = new StringBuilder();
			if(caption.Length > 0) {
				labelCaption.Append(caption[0]);
				if(caption.Length > 1)
					labelCaption.Append("\n").Append(caption[1]);
			}
			return labelCaption.ToString();
		}
		/// <summary>
		/// Sets how far a value may sit past a range bound, as a fraction of the range width that
		/// depends on the view type. Linear and full circular views both fall to the default of one
		/// sixtieth.
		/// </summary>
		protected float GetValueLimit(float range) {
			switch(ViewType) {
				case Internal.GaugeViewType.CircularHalf:
					return range / 30;
				case Internal.GaugeViewType.CircularQuarterRight:
				case Internal.GaugeViewType.CircularQuarterLeft:
					return range / 15;
				case Internal.GaugeViewType.CircularThreeFourth:
					return range / 45;
				default:
					return range / 60;
			}
		}
		/// <summary>
		/// Together with GetStartAngle, this sets the arc each circular view sweeps. For example,
		/// CircularThreeFourth spans 135 to 405, which is 270 degrees, and CircularFull spans -240
		/// to 60, which is 300 degrees. Linear views get 0 for both.
		/// </summary>
		double GetEndAngle() {
			switch(ViewType) {
				case Internal.GaugeViewType.CircularFull:
					return 60;
				case Internal.GaugeViewType.CircularHalf:
					return 360;
				case Internal.GaugeViewType.CircularQuarterRight:
					return 360;
				case Internal.GaugeViewType.CircularQuarterLeft:
					return 270;
				case Internal.GaugeViewType.CircularThreeFourth:
					return 405;
				default:
					return 0;
			}
		}
		double GetStartAngle() {
			switch(ViewType) {
				case Internal.GaugeViewType.CircularFull:
					return -240;
				case Internal.GaugeViewType.CircularHalf:
					return 180;
				case Internal.GaugeViewType.CircularQuarterRight:
					return 270;
				case Internal.GaugeViewType.CircularQuarterLeft:
					return 180;
				case Internal.GaugeViewType.CircularThreeFourth:
					return 135;
				default:
					return 0;
			}
		}
		string GetValueLabelFormat() {
			// Chooses the pattern for the current thread culture from the magnitude of the range
			// bounds and the width of the range.
			var numericFormatter = NumericFormatter.CreateInstance(System.Threading.Thread.CurrentThread.CurrentCulture, GaugeRangeModel.MinRangeValue, GaugeRangeModel.MaxRangeValue);
			// Doubled braces are escapes in string.Format, so a pattern P becomes the composite
			// format string {0:P}.
			return string.Format("{{0:{0}}}", numericFormatter.GetFormatPattern(GaugeRangeModel.MaxRangeValue - GaugeRangeModel.MinRangeValue));
		}
		public double EndAngle { get { return GetEndAngle(); } }
		public GaugeModel GaugeModel { get; set; }
		public Internal.IndicatorType IndicatorType { get { return GaugeModel.DeltaIndicatorType.ToEnum<DashboardCommon.IndicatorType, Internal.IndicatorType>(); } }
		public GaugeRangeModel GaugeRangeModel { get { return GaugeModel.Range; } }
		public bool IsHorizontal { get { return ViewType == Internal.GaugeViewType.LinearHorizontal; } }
		public bool IsLinear { get { return ViewType == Internal.GaugeViewType.LinearHorizontal || ViewType == Internal.GaugeViewType.LinearVertical; } }
		public new GaugeItemViewModelXpf Owner { get { return (GaugeItemViewModelXpf)base.Owner; } }
		public virtual bool Selected { get; set; }
		public string SeriesLabel { get { return GetLabelCaption(GaugeModel.SeriesLabel); } }
		public bool ShowGaugeCaptions { get { return Owner.ShowGaugeCaptions; } }
		public double StartAngle { get { return GetStartAngle(); } }
		/// <summary>
		/// A missing target is treated as 0 and then coerced like the value. With a range of 10 to
		/// 50 in the default view, it lands at 10 - 40/60, about 9.33.
		/// </summary>
		public float Target { get { return CoerceValue(GaugeModel.Range, GaugeModel.Target.HasValue ? GaugeModel.Target.Value : 0); } }
		public float Value { get { return CoerceValue(GaugeModel.Range, GaugeModel.Value); } }
		public string ValueLabel { get { return GetLabelCaption(GaugeModel.ValueLabel); } }
		public Internal.GaugeViewType ViewType { get; private set; }
	}
}
