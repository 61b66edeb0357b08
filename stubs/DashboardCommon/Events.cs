// Stand-in for the vendor core's event args and handlers that DashboardControl raises or passes
// on (DashboardCommon). Only the members src/ reads or writes.
using System;
using DevExpress.Data.Filtering;

namespace DevExpress.DashboardCommon {
	public delegate void BeforeExportDocumentEventHandler(object sender, BeforeExportDocumentEventArgs e);
	public class BeforeExportDocumentEventArgs : EventArgs {
	}

	public delegate void CustomExportEventHandler(object sender, CustomExportEventArgs e);
	public class CustomExportEventArgs : EventArgs {
	}

	public delegate void CustomizeExportDocumentEventHandler(object sender, CustomizeExportDocumentEventArgs e);
	public class CustomizeExportDocumentEventArgs : EventArgs {
	}

	public delegate void CustomPaletteEventHandler(object sender, CustomPaletteEventArgs e);
	public class CustomPaletteEventArgs : EventArgs {
	}

	public class CustomizeDataSourceEventArgs : EventArgs {
	}

	public class CustomizeFieldListEventArgs : EventArgs {
	}

	public class CustomizeDashboardItemEventArgs : EventArgs {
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
	public class DataLoadingErrorEventArgs : EventArgs {
	}

	public delegate void ValidateDashboardCustomSqlQueryEventHandler(object sender, ValidateDashboardCustomSqlQueryEventArgs e);
	public class ValidateDashboardCustomSqlQueryEventArgs : EventArgs {
	}
}
