using System.Collections.Generic;
using DevExpress.XtraEditors;

namespace DevExpress.DashboardXpf.DataProxies {
	/// <summary>
	/// Maps the range filter's argument values to normalized positions (0 is the first argument,
	/// 1 the last) and back, and holds the selected range. Min and Max are the selected range's
	/// bounds, Start and End the whole scale's; all four are IntervalValue objects whose Left and
	/// Right are the arguments at or around that position.
	/// </summary>
	public interface IRangeClientScale {
		object Min { get; }
		object Max { get; }
		object Start { get; }
		object End { get; }
		/// <summary>
		/// An IntervalValue gives its own normalized value; any other value gives its position on
		/// the scale, below 0 or above 1 when it lies outside, NaN when the scale cannot place it.
		/// </summary>
		double GetNormalizedValue(object value);
		/// <summary>
		/// The position of the first argument at or after the value, for a range's lower bound.
		/// </summary>
		double GetNormalizedMinValue(object value);
		/// <summary>
		/// The position of the last argument at or before the value, for a range's upper bound.
		/// </summary>
		double GetNormalizedMaxValue(object value);
		string ValueToString(double normalizedValue);
		/// <summary>
		/// The tick positions for a control of the given pixel width; Auto validation snaps to
		/// them.
		/// </summary>
		IList<double> GetRuler(double width);
		/// <summary>
		/// Makes the range the selected one (Min and Max) and returns true, or returns false and
		/// keeps the selection when the range is empty or inverted. Auto validation first clamps
		/// the range to 0..1 and snaps its bounds to the ruler; None takes it as it is.
		/// </summary>
		bool ValidateRange(NormalizedRangeInfo rangeInfo);
	}
}
