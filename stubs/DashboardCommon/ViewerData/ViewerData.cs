// Stand-in for the vendor core's viewer data helpers (DashboardCommon.ViewerData): the special
// "null" and "others" values of dimensions, and the arguments an EventToCommand passes on. Only the
// members src/ calls.
using System;

namespace DevExpress.DashboardCommon.ViewerData {
	/// <summary>
	/// Marker values a dimension holds for a missing value and for the "others" group of a top-N
	/// dimension.
	/// </summary>
	public static class DashboardSpecialValues {
		sealed class SpecialValue {
			readonly string name;
			public SpecialValue(string name) {
				this.name = name;
			}
			public override string ToString() {
				return name;
			}
		}
		public static readonly object NullValue = new SpecialValue("DashboardNullValue");
		public static readonly object OthersValue = new SpecialValue("DashboardOthersValue");
		public static bool IsNullValue(object value) {
			return value == null || value is DBNull || ReferenceEquals(value, NullValue);
		}
		public static bool IsOthersValue(object value) {
			return ReferenceEquals(value, OthersValue);
		}
	}

	/// <summary>
	/// The sender and the original event arguments of an event turned into a command call.
	/// </summary>
	public class EventToCommandEventArgs : EventArgs {
		public object Sender { get; }
		public object EventArgs { get; }
		/// <summary>
		/// The original event arguments as T; null when they are of another type.
		/// </summary>
		public T Cast<T>() where T : class {
			return EventArgs as T;
		}
	}
}
