// Stand-in for the vendor core's export options (DashboardCommon). Only the members src/ calls.
namespace DevExpress.DashboardCommon {
	/// <summary>
	/// The options of one export call; the three option objects say how each format is written.
	/// </summary>
	public interface IDashboardExportOptions {
		DashboardImageExportOptions ImageOptions { get; }
		DashboardPdfExportOptions PdfOptions { get; }
		DashboardExcelExportOptions ExcelOptions { get; }
	}

	public class DashboardPdfExportOptions : IDashboardExportOptions {
		DashboardImageExportOptions IDashboardExportOptions.ImageOptions { get { return null; } }
		DashboardPdfExportOptions IDashboardExportOptions.PdfOptions { get { return this; } }
		DashboardExcelExportOptions IDashboardExportOptions.ExcelOptions { get { return null; } }
	}

	public class DashboardImageExportOptions : IDashboardExportOptions {
		DashboardImageExportOptions IDashboardExportOptions.ImageOptions { get { return this; } }
		DashboardPdfExportOptions IDashboardExportOptions.PdfOptions { get { return null; } }
		DashboardExcelExportOptions IDashboardExportOptions.ExcelOptions { get { return null; } }
	}

	public class DashboardExcelExportOptions : IDashboardExportOptions {
		DashboardImageExportOptions IDashboardExportOptions.ImageOptions { get { return null; } }
		DashboardPdfExportOptions IDashboardExportOptions.PdfOptions { get { return null; } }
		DashboardExcelExportOptions IDashboardExportOptions.ExcelOptions { get { return this; } }
	}
}
