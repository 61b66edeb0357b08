// Stand-in for the vendor core's localizer (DashboardCommon.Localization). Only the members
// src/ calls.
using System;

namespace DevExpress.DashboardCommon.Localization {
	public enum DashboardStringId {
		TotalCaption,
		PivotGridOthers,
		PivotGridNullValueCaption,
		PivotGridTotalTextFormat
	}

	public static class DashboardLocalizer {
		/// <summary>
		/// The text of a string id (the stand-in has the English texts only).
		/// </summary>
		public static string GetString(DashboardStringId id) {
			switch(id) {
				case DashboardStringId.TotalCaption:
					return "Total";
				case DashboardStringId.PivotGridOthers:
					return "Others";
				case DashboardStringId.PivotGridNullValueCaption:
					return "(Blank)";
				case DashboardStringId.PivotGridTotalTextFormat:
					return "{0} Total";
				default:
					throw new ArgumentOutOfRangeException("id");
			}
		}
	}
}
