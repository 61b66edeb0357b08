// Stand-in for the vendor data access library (DataAccess and its Sql, Excel,
// ConnectionParameters and EntityFramework namespaces): the connection parameters and the
// event args of data source loading that DashboardControl raises or passes on. Only the
// members src/ reads or writes.
using System;
using DevExpress.Data.Filtering;
using DevExpress.DataAccess.ConnectionParameters;

namespace DevExpress.DataAccess {
	/// <summary>
	/// Raised before a data source loads a custom assembly; AllowLoading says whether it may.
	/// </summary>
	public class BeforeLoadCustomAssemblyEventArgs : EventArgs {
		public BeforeLoadCustomAssemblyEventArgs(string contextName, string assemblyPath, bool allowLoading) {
			ContextName = contextName;
			AssemblyPath = assemblyPath;
			AllowLoading = allowLoading;
		}
		public string ContextName { get; private set; }
		public string AssemblyPath { get; private set; }
		public bool AllowLoading { get; set; }
	}

	/// <summary>
	/// Asks for a filter expression to apply to a table of a data source.
	/// </summary>
	public class CustomFilterExpressionEventArgs : EventArgs {
		public CustomFilterExpressionEventArgs(string dataSourceComponentName, string tableName) {
			DataSourceComponentName = dataSourceComponentName;
			TableName = tableName;
		}
		public string DataSourceComponentName { get; private set; }
		public string TableName { get; private set; }
		public CriteriaOperator FilterExpression { get; set; }
	}
}

namespace DevExpress.DataAccess.ConnectionParameters {
	/// <summary>
	/// Base of the parameters that open a data connection.
	/// </summary>
	public abstract class DataConnectionParametersBase {
	}
}

namespace DevExpress.DataAccess.Sql {
	public delegate void ConfigureDataConnectionEventHandler(object sender, ConfigureDataConnectionEventArgs e);
	public class ConfigureDataConnectionEventArgs : EventArgs {
		public ConfigureDataConnectionEventArgs(string connectionName, DataConnectionParametersBase connectionParameters) {
			ConnectionName = connectionName;
			ConnectionParameters = connectionParameters;
		}
		public string ConnectionName { get; private set; }
		/// <summary>
		/// A handler may replace the parameters; the connection opens with what is left here.
		/// </summary>
		public DataConnectionParametersBase ConnectionParameters { get; set; }
	}

	public delegate void ConnectionErrorEventHandler(object sender, ConnectionErrorEventArgs e);
	public class ConnectionErrorEventArgs : EventArgs {
		public ConnectionErrorEventArgs(string connectionName, DataConnectionParametersBase connectionParameters, Exception exception) {
			ConnectionName = connectionName;
			ConnectionParameters = connectionParameters;
			Exception = exception;
		}
		public string ConnectionName { get; private set; }
		public DataConnectionParametersBase ConnectionParameters { get; set; }
		public Exception Exception { get; private set; }
		public bool Handled { get; set; }
		/// <summary>
		/// True stops the connection attempts.
		/// </summary>
		public bool Cancel { get; set; }
	}

	/// <summary>
	/// Reads the schema (tables, views, columns) of a database.
	/// </summary>
	public interface IDBSchemaProviderEx {
	}
}

namespace DevExpress.DataAccess.Excel {
	/// <summary>
	/// Raised before an Excel data source reads its file: a handler may change the file and the
	/// options it is read with, for this load.
	/// </summary>
	public class BeforeFillEventArgs : EventArgs {
		public BeforeFillEventArgs(string fileName, CsvSourceOptions sourceOptions) {
			FileName = fileName;
			SourceOptions = sourceOptions;
		}
		public string FileName { get; set; }
		public CsvSourceOptions SourceOptions { get; set; }
	}
}

namespace DevExpress.DataAccess.EntityFramework {
	using DevExpress.DataAccess.Sql;

	/// <summary>
	/// The schema provider DashboardControl hands to its data sources. src/ names no type of
	/// this namespace; the provider is placed here so the namespace DashboardControl imports
	/// exists.
	/// </summary>
	public class DBSchemaProviderEx : IDBSchemaProviderEx {
	}
}
