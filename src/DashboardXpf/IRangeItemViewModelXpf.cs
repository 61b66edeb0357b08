using System.Collections.Generic;
using DevExpress.Xpf.Charts;
using DevExpress.XtraEditors;

namespace DevExpress.DashboardXpf {
	/// <summary>
	/// What the range control's client reads from a range filter item: the scale (the selected
	/// Min/Max and the whole Start/End), conversions between values and normalized positions,
	/// selection validation and the series drawn behind the range.
	/// </summary>
	public interface IRangeItemViewModelXpf {
		bool IsReady { get; }
		bool IsValid { get; }
		bool IsQualitativeScale { get; }
		bool IsContinuousDateTimeScale { get; }
		DateTimeMeasureUnit MeasureUnit { get; }
		string ArgumentDataMember { get; }
		bool IgnoreEmptyArgument { get; }
		object Min { get; }
		object Max { get; }
		object Start { get; }
		object End { get; }
		string FormatText(object value);
		double GetComparableValue(object realValue);
		object GetRealValue(double comparable);
		NormalizedRangeInfo GetNormalizedInfo(object selectionStart, object selectionEnd);
		bool ValidateSelectionRange(object selectionStart, object selectionEnd);
		void SetSelectionRange(object selectionStart, object selectionEnd);
		void UpdateScale(double width);
		IEnumerable<IRangeControlSeriesPoint> GetSeriesPoints(object axisY);
	}
}
