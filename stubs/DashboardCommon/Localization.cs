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
		/// The text of a string id in the current UI culture.
		/// </summary>
		public static string GetString(DashboardStringId id) {
			throw new NotImplementedException();
		}
	}
}
