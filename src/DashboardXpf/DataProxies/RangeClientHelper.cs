using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.DashboardCommon.Viewer;
using DevExpress.XtraEditors;

namespace DevExpress.DashboardXpf.DataProxies {
	public static class RangeClientHelper {
		/// <summary>
		/// Discrete data gets a discrete scale, date arguments a date scale and the rest a numeric
		/// one. With snapToRuler, Auto validation snaps the selected bounds to the ruler ticks.
		/// </summary>
		public static IRangeClientScale CreateScale(RangeControlClientData data, bool snapToRuler) {
			if(data.IsDiscrete)
				return new DiscreteRangeClientScale(data, snapToRuler);
			if(data.IsValid && data.Arguments[0] is DateTime)
				return new DateTimeRangeClientScale(data, snapToRuler);
			return new NumericRangeClientScale(data, snapToRuler);
		}
	}
	/// <summary>
	/// Places each argument by a number (ToNumber) scaled so that the first argument is at 0 and
	/// the last at 1. A single argument, or equal first and last numbers, puts everything at 0.
	/// The selection starts as the whole scale.
	/// </summary>
	public abstract class RangeClientScaleBase : IRangeClientScale {
		/// <summary>
		/// Ruler ticks closer than this many pixels to the previous tick are dropped.
		/// </summary>
		const double MinRulerTickSpacing = 10;
		readonly RangeControlClientData data;
		readonly bool snapToRuler;
		readonly double first, last;
		readonly double[] positions;
		IList<double> ruler;
		IntervalValue min, max;
		protected RangeClientScaleBase(RangeControlClientData data, bool snapToRuler) {
			this.data = data;
			this.snapToRuler = snapToRuler;
			if(data.IsValid) {
				first = ToNumber(data.Arguments[0]);
				last = ToNumber(data.Arguments[data.Arguments.Count - 1]);
			}
			positions = data.Arguments.Select(GetPosition).ToArray();
			ruler = positions;
			min = CreateInterval(0);
			max = CreateInterval(1);
		}
		protected RangeControlClientData Data { get { return data; } }
		public object Min { get { return min; } }
		public object Max { get { return max; } }
		public object Start { get { return CreateInterval(0); } }
		public object End { get { return CreateInterval(1); } }
		/// <summary>
		/// The number that places a value; NaN when the scale cannot place it.
		/// </summary>
		protected abstract double ToNumber(object value);
		/// <summary>
		/// The value at a number of the scale, the inverse of ToNumber.
		/// </summary>
		protected abstract object FromNumber(double number);
		public double GetNormalizedValue(object value) {
			IntervalValue interval = value as IntervalValue;
			return interval != null ? interval.NormalizedValue : GetPosition(value);
		}
		/// <summary>
		/// A value that cannot be placed counts as an open bound (negative infinity). Example: on
		/// arguments at 0, 0.5 and 1, a value at 0.2 gives 0.5; one at -0.3 stays -0.3.
		/// </summary>
		public double GetNormalizedMinValue(object value) {
			double position = GetPosition(value);
			if(double.IsNaN(position))
				return double.NegativeInfinity;
			return position < 0 || position > 1 ? position : positions.First(p => p >= position);
		}
		/// <summary>
		/// A value that cannot be placed counts as an open bound (positive infinity). Example: on
		/// arguments at 0, 0.5 and 1, a value at 0.7 gives 0.5.
		/// </summary>
		public double GetNormalizedMaxValue(object value) {
			double position = GetPosition(value);
			if(double.IsNaN(position))
				return double.PositiveInfinity;
			return position < 0 || position > 1 ? position : positions.Last(p => p <= position);
		}
		/// <summary>
		/// Formats the value at the position, a position past an end counting as that end; NaN or
		/// an empty scale gives an empty string. Example: numbers 10 to 20 at 0.5 format 15.
		/// </summary>
		public string ValueToString(double normalizedValue) {
			if(double.IsNaN(normalizedValue) || !data.IsValid)
				return string.Empty;
			double position = Math.Max(0, Math.Min(1, normalizedValue));
			return data.Formatter.Format(FromNumber(first + position * (last - first)));
		}
		/// <summary>
		/// Keeps an argument's position as a tick when it lies at least MinRulerTickSpacing pixels
		/// after the previous tick; the last argument always replaces the tick before it when the
		/// two are too close. A width that is not positive keeps every argument. Example: width
		/// 100 and arguments at 0, 0.05, 0.1, 0.5, 1 give ticks 0, 0.1, 0.5, 1.
		/// </summary>
		public IList<double> GetRuler(double width) {
			var ticks = new List<double>();
			foreach(double position in positions) {
				if(ticks.Count == 0 || !(width > 0) || (position - ticks[ticks.Count - 1]) * width >= MinRulerTickSpacing)
					ticks.Add(position);
			}
			if(ticks.Count > 0 && ticks[ticks.Count - 1] != positions[positions.Length - 1]) {
				if(ticks.Count > 1)
					ticks.RemoveAt(ticks.Count - 1);
				ticks.Add(positions[positions.Length - 1]);
			}
			ruler = ticks;
			return ticks;
		}
		/// <summary>
		/// The validated bounds are also written back into rangeInfo. Example: Auto on ticks 0,
		/// 0.5, 1 turns -0.2..0.6 into 0..0.5.
		/// </summary>
		public bool ValidateRange(NormalizedRangeInfo rangeInfo) {
			double start = rangeInfo.Start;
			double end = rangeInfo.End;
			if(rangeInfo.Type != RangeControlValidationType.None) {
				start = Math.Max(0, Math.Min(1, start));
				end = Math.Max(0, Math.Min(1, end));
				if(snapToRuler && ruler.Count > 0) {
					start = ruler.OrderBy(tick => Math.Abs(tick - start)).First();
					end = ruler.OrderBy(tick => Math.Abs(tick - end)).First();
				}
			}
			if(!data.IsValid || !(start <= end))
				return false;
			rangeInfo.Start = start;
			rangeInfo.End = end;
			min = CreateInterval(start);
			max = CreateInterval(end);
			return true;
		}
		double GetPosition(object value) {
			double number = ToNumber(value);
			if(double.IsNaN(number))
				return double.NaN;
			if(last == first)
				return number < first ? double.NegativeInfinity : number > first ? double.PositiveInfinity : 0;
			return (number - first) / (last - first);
		}
		/// <summary>
		/// Left is the last argument at or before the position and Right the first at or after it
		/// (the first or last argument past the ends); the text is the formatted value there.
		/// Example: on arguments A at 0 and B at 1, 0.4 gives Left A and Right B, and 1 gives B
		/// for both.
		/// </summary>
		IntervalValue CreateInterval(double normalizedValue) {
			if(!data.IsValid)
				return new IntervalValue(null, null, normalizedValue, null);
			int leftIndex = Array.FindLastIndex(positions, p => p <= normalizedValue);
			int rightIndex = Array.FindIndex(positions, p => p >= normalizedValue);
			object left = data.Arguments[leftIndex < 0 ? 0 : leftIndex];
			object right = data.Arguments[rightIndex < 0 ? positions.Length - 1 : rightIndex];
			return new IntervalValue(left, right, normalizedValue, ValueToString(normalizedValue));
		}
	}
	/// <summary>
	/// Arguments placed by their numeric value.
	/// </summary>
	public class NumericRangeClientScale : RangeClientScaleBase {
		public NumericRangeClientScale(RangeControlClientData data, bool snapToRuler) : base(data, snapToRuler) {
		}
		protected override double ToNumber(object value) {
			return RangeFilterDataHelper.IsNumeric(value) ? Convert.ToDouble(value) : double.NaN;
		}
		protected override object FromNumber(double number) {
			return number;
		}
	}
	/// <summary>
	/// Date arguments placed by time (ticks). Year-grouped dates have year numbers as values and
	/// so get a numeric scale instead.
	/// </summary>
	public class DateTimeRangeClientScale : RangeClientScaleBase {
		public DateTimeRangeClientScale(RangeControlClientData data, bool snapToRuler) : base(data, snapToRuler) {
		}
		protected override double ToNumber(object value) {
			return value is DateTime ? ((DateTime)value).Ticks : double.NaN;
		}
		protected override object FromNumber(double number) {
			return new DateTime((long)number);
		}
	}
	/// <summary>
	/// Arguments placed evenly by their index, in scale order; a value that is not an argument
	/// cannot be placed.
	/// </summary>
	public class DiscreteRangeClientScale : RangeClientScaleBase {
		public DiscreteRangeClientScale(RangeControlClientData data, bool snapToRuler) : base(data, snapToRuler) {
		}
		protected override double ToNumber(object value) {
			int index = Data.Arguments.IndexOf(value);
			return index < 0 ? double.NaN : index;
		}
		protected override object FromNumber(double number) {
			return Data.Arguments[(int)Math.Max(0, Math.Min(Data.Arguments.Count - 1, Math.Round(number)))];
		}
	}
}
