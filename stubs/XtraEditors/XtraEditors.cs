// Stand-in for the vendor range control types (XtraEditors): only the members src/ calls.
namespace DevExpress.XtraEditors {
	/// <summary>
	/// A selected range in normalized units (0 is the scale's start, 1 its end), with how it is to
	/// be validated.
	/// </summary>
	public class NormalizedRangeInfo {
		public NormalizedRangeInfo(double start, double end, RangeControlValidationType type, ChangedBoundType changedBound) {
			Start = start;
			End = end;
			Type = type;
		}
		public double Start { get; set; }
		public double End { get; set; }
		public RangeControlValidationType Type { get; private set; }
	}
	public enum RangeControlValidationType {
		None,
		Auto
	}
	public enum ChangedBoundType {
		Both
	}
}
