// Stand-in for the vendor core's date-time period model (DashboardCommon): the named presets a
// range filter offers. Only the members src/ calls.
using System;

namespace DevExpress.DashboardCommon {
	/// <summary>
	/// A named range between two limits; a null limit leaves that side open.
	/// </summary>
	public class DashboardDateTimePeriod {
		public string Name { get; set; }
		public DashboardDateTimePeriodLimit LeftLimit { get; set; }
		public DashboardDateTimePeriodLimit RightLimit { get; set; }
	}

	/// <summary>
	/// One end of a period: a fixed Date, or (when Relative) Offset intervals away from today.
	/// </summary>
	public class DashboardDateTimePeriodLimit {
		public DateTime? Date { get; set; }
		public DateTimeInterval Interval { get; set; }
		public int Offset { get; set; }
		public bool Relative { get; set; }
	}

	public enum DateTimeInterval {
		Year,
		Quarter,
		Month,
		Week,
		Day,
		Hour,
		Minute
	}
}
