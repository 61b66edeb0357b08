// Stand-in for the vendor core's event args and handlers that DashboardControl raises or passes
// on (DashboardCommon). Only the members src/ reads or writes.
using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Data.Filtering;

namespace DevExpress.DashboardCommon {
	public delegate void BeforeExportDocumentEventHandler(object sender, BeforeExportDocumentEventArgs e);
	/// <summary>
	/// Raised first on each export, before the document is made: the file name and title a
	/// handler leaves here are the ones the document is made with.
	/// </summary>
	public class BeforeExportDocumentEventArgs : EventArgs {
		public BeforeExportDocumentEventArgs(string fileName, string title) {
			FileName = fileName;
			Title = title;
		}
		public string FileName { get; set; }
		public string Title { get; set; }
	}

	public delegate void CustomExportEventHandler(object sender, CustomExportEventArgs e);
	/// <summary>
	/// Raised last, before the document is written: a handler may put another document in its
	/// place, or null when it has written the export itself.
	/// </summary>
	public class CustomExportEventArgs : EventArgs {
		public CustomExportEventArgs(ExportDocument document) {
			Document = document;
		}
		public ExportDocument Document { get; set; }
	}

	public delegate void CustomizeExportDocumentEventHandler(object sender, CustomizeExportDocumentEventArgs e);
	/// <summary>
	/// Raised once the document is made; a handler may change its lines.
	/// </summary>
	public class CustomizeExportDocumentEventArgs : EventArgs {
		public CustomizeExportDocumentEventArgs(ExportDocument document) {
			Document = document;
		}
		public ExportDocument Document { get; private set; }
	}

	public delegate void CustomPaletteEventHandler(object sender, CustomPaletteEventArgs e);
	/// <summary>
	/// Asks for the colors of a chart, pie, map or treemap item: Palette, when a handler sets it to a
	/// non-empty list, replaces the default colors of the item (by position).
	/// </summary>
	public class CustomPaletteEventArgs : EventArgs {
		public CustomPaletteEventArgs(string dashboardItemName) {
			DashboardItemName = dashboardItemName;
		}
		public string DashboardItemName { get; private set; }
		public IList<Color> Palette { get; set; }
	}

	/// <summary>
	/// Raised on each data request for the data source of the requested item; a handler may put
	/// another data source in its place.
	/// </summary>
	public class CustomizeDataSourceEventArgs : EventArgs {
		public CustomizeDataSourceEventArgs(string dashboardId, IDashboardDataSource dataSource) {
			DashboardId = dashboardId;
			DataSource = dataSource;
		}
		public string DashboardId { get; private set; }
		public IDashboardDataSource DataSource { get; set; }
	}

	/// <summary>
	/// Raised on each data request with the fields the data source's rows have; a field a
	/// handler removes reads as empty for the request.
	/// </summary>
	public class CustomizeFieldListEventArgs : EventArgs {
		public CustomizeFieldListEventArgs(IDashboardDataSource dataSource, IList<string> fields) {
			DataSource = dataSource;
			Fields = fields;
		}
		public IDashboardDataSource DataSource { get; private set; }
		public IList<string> Fields { get; private set; }
	}

	/// <summary>
	/// Raised on each data request for the requested item; a handler may put another item (of
	/// the same kind) in its place for the request.
	/// </summary>
	public class CustomizeDashboardItemEventArgs : EventArgs {
		public CustomizeDashboardItemEventArgs(string dashboardId, DashboardItem dashboardItem) {
			DashboardId = dashboardId;
			DashboardItem = dashboardItem;
		}
		public string DashboardId { get; private set; }
		public DashboardItem DashboardItem { get; set; }
	}

	public delegate void DashboardCustomAssemblyLoadingEventHandler(object sender, DashboardCustomAssemblyLoadingEventArgs e);
	public class DashboardCustomAssemblyLoadingEventArgs : EventArgs {
		public DashboardCustomAssemblyLoadingEventArgs(string dataSourceName, string dataSourceComponentName, string contextName, string assemblyPath, bool allowLoading) {
			DataSourceName = dataSourceName;
			DataSourceComponentName = dataSourceComponentName;
			ContextName = contextName;
			AssemblyPath = assemblyPath;
			AllowLoading = allowLoading;
		}
		public string DataSourceName { get; private set; }
		public string DataSourceComponentName { get; private set; }
		public string ContextName { get; private set; }
		public string AssemblyPath { get; private set; }
		public bool AllowLoading { get; set; }
	}

	public delegate void DashboardCustomFilterExpressionEventHandler(object sender, DashboardCustomFilterExpressionEventArgs e);
	public class DashboardCustomFilterExpressionEventArgs : EventArgs {
		public DashboardCustomFilterExpressionEventArgs(IDashboardDataSource dataSource, string tableName) {
			DataSource = dataSource;
			TableName = tableName;
		}
		public IDashboardDataSource DataSource { get; private set; }
		public string TableName { get; private set; }
		public CriteriaOperator FilterExpression { get; set; }
	}

	public delegate void DataLoadingEventHandler(object sender, DataLoadingEventArgs e);
	public class DataLoadingEventArgs : EventArgs {
		public DataLoadingEventArgs(string dataSourceComponentName, string dataSourceName) {
			DataSourceComponentName = dataSourceComponentName;
			DataSourceName = dataSourceName;
		}
		public string DataSourceComponentName { get; private set; }
		public string DataSourceName { get; private set; }
		/// <summary>
		/// The data a handler supplies for the data source; null when it supplies none.
		/// </summary>
		public object Data { get; set; }
	}

	public delegate void DataLoadingErrorEventHandler(object sender, DataLoadingErrorEventArgs e);
	/// <summary>
	/// A data source's data could not be loaded: the DataLoading handler threw or gave data
	/// that is not a list of rows. The items on the data source get no rows.
	/// </summary>
	public class DataLoadingErrorEventArgs : EventArgs {
		public DataLoadingErrorEventArgs(string dataSourceComponentName, string dataSourceName, Exception error) {
			DataSourceComponentName = dataSourceComponentName;
			DataSourceName = dataSourceName;
			Error = error;
		}
		public string DataSourceComponentName { get; private set; }
		public string DataSourceName { get; private set; }
		public Exception Error { get; private set; }
	}

	public delegate void ValidateDashboardCustomSqlQueryEventHandler(object sender, ValidateDashboardCustomSqlQueryEventArgs e);
	/// <summary>
	/// Raised before an SQL data source runs its custom SQL; a handler that sets Valid to false
	/// refuses the query, with ExceptionMessage as the reason.
	/// </summary>
	public class ValidateDashboardCustomSqlQueryEventArgs : EventArgs {
		public ValidateDashboardCustomSqlQueryEventArgs(string dataSourceComponentName, string dataSourceName, string sql) {
			DataSourceComponentName = dataSourceComponentName;
			DataSourceName = dataSourceName;
			Sql = sql;
			Valid = true;
		}
		public string DataSourceComponentName { get; private set; }
		public string DataSourceName { get; private set; }
		public string Sql { get; private set; }
		public bool Valid { get; set; }
		public string ExceptionMessage { get; set; }
	}
}
