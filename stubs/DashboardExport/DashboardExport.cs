// Stand-in for the vendor core's export layer (DashboardExport). Only the members src/ calls.
using System;
using DevExpress.DashboardCommon;

namespace DevExpress.DashboardExport {
	/// <summary>
	/// The file format an export writes.
	/// </summary>
	public enum ExportFormat {
		Pdf,
		Image,
		Excel
	}

	public static class ExportHelper {
		public static ExportFormat ConvertToExportFormat(DashboardExportFormat format) {
			switch(format) {
				case DashboardExportFormat.PDF:
					return ExportFormat.Pdf;
				case DashboardExportFormat.Image:
					return ExportFormat.Image;
				case DashboardExportFormat.Excel:
					return ExportFormat.Excel;
				default:
					throw new ArgumentOutOfRangeException("format");
			}
		}
	}
}
