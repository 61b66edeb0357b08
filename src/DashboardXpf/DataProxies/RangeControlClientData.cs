using System.Collections.Generic;

namespace DevExpress.DashboardXpf.DataProxies {
	/// <summary>
	/// What a range filter scale is built from: the distinct argument values in scale order
	/// (ascending when all are numbers or all are dates), whether they are placed evenly as
	/// discrete steps instead of by value, and the formatter for their text.
	/// </summary>
	public class RangeControlClientData {
		public RangeControlClientData(IList<object> arguments, bool isDiscrete, IRangeFilterFormatter formatter) {
			Arguments = arguments;
			IsDiscrete = isDiscrete;
			Formatter = formatter;
		}
		public IList<object> Arguments { get; private set; }
		public bool IsDiscrete { get; private set; }
		public IRangeFilterFormatter Formatter { get; private set; }
		/// <summary>
		/// A scale needs at least one argument.
		/// </summary>
		public bool IsValid { get { return Arguments.Count > 0; } }
	}
}
