// Stand-in for the vendor core's SQL and Excel data sources and the object data source's type
// (DashboardCommon): what the stand-in's dashboard file gives them (see
// Native/DashboardXmlLoader.cs) and how each raises the viewer's data events on its way to rows.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Reflection;
using System.Text;
using DevExpress.DashboardCommon.Native;
using DevExpress.DashboardCommon.Native.DashboardRestfulService;
using DevExpress.Data.Filtering;
using DevExpress.DataAccess;
using DevExpress.DataAccess.ConnectionParameters;
using DevExpress.DataAccess.Excel;
using DevExpress.DataAccess.Sql;

namespace DevExpress.DashboardCommon {
	public partial class DashboardObjectDataSource {
		/// <summary>
		/// The type whose data the source gives when DataLoading supplies none.
		/// </summary>
		public string TypeName { get; set; }
		/// <summary>
		/// The assembly file TypeName comes from; null looks the type up by its name alone.
		/// </summary>
		public string AssemblyFile { get; set; }
		/// <summary>
		/// A public property or parameterless method of the type that gives the data; null gives
		/// a new instance of the type itself.
		/// </summary>
		public string DataMember { get; set; }
		/// <summary>
		/// The data of TypeName, or null when no type is named. An assembly file is loaded only
		/// when RaiseCustomAssemblyLoading allows it (it starts as not allowed).
		/// </summary>
		internal object CreateData(string dashboardId, IServiceDataConnectionParametersProvider provider) {
			if(string.IsNullOrEmpty(TypeName))
				return null;
			Type type;
			if(!string.IsNullOrEmpty(AssemblyFile)) {
				string path = Path.GetFullPath(AssemblyFile);
				BeforeLoadCustomAssemblyEventArgs args = new BeforeLoadCustomAssemblyEventArgs(TypeName, path, false);
				if(provider == null || !provider.RaiseCustomAssemblyLoading(dashboardId, Name, ComponentName, args))
					throw new InvalidOperationException(string.Format("Loading the assembly '{0}' is not allowed.", path));
				type = Assembly.LoadFrom(path).GetType(TypeName, true);
			}
			else {
				type = Type.GetType(TypeName, true);
			}
			if(string.IsNullOrEmpty(DataMember))
				return Activator.CreateInstance(type);
			const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
			PropertyInfo property = type.GetProperty(DataMember, flags);
			MethodInfo getter = property != null ? property.GetGetMethod() : type.GetMethod(DataMember, flags, null, Type.EmptyTypes, null);
			if(getter == null)
				throw new MissingMemberException(type.FullName, DataMember);
			return getter.Invoke(getter.IsStatic ? null : Activator.CreateInstance(type), null);
		}
	}

	/// <summary>
	/// A data source whose rows come from a query on a database: a table (with the filter a
	/// CustomFilterExpression handler gives) or custom SQL, run as written.
	/// </summary>
	public class DashboardSqlDataSource : IDashboardDataSource {
		/// <summary>
		/// How many times a connection is tried before its error stands.
		/// </summary>
		const int MaxConnectionAttempts = 3;
		public DashboardSqlDataSource(string componentName, string name) {
			ComponentName = componentName;
			Name = name;
		}
		public string ComponentName { get; set; }
		public string Name { get; set; }
		public string ConnectionName { get; set; }
		public DataConnectionParametersBase ConnectionParameters { get; set; }
		public string TableName { get; set; }
		/// <summary>
		/// The query's SQL; when set, TableName is not used.
		/// </summary>
		public string CustomSql { get; set; }
		internal DataRecordSet LoadRows(string dashboardId, IServiceDataConnectionParametersProvider provider) {
			List<object> values = new List<object>();
			string commandText = CreateCommandText(dashboardId, provider, values);
			using(DbConnection connection = Connect(dashboardId, provider))
				return SqlQueryRunner.Execute(connection, commandText, values);
		}
		/// <summary>
		/// Custom SQL after RaiseValidateCustomSql accepts it, or the table's query with the
		/// filter RaiseCustomFilterExpression gives; values receives the filter's values.
		/// </summary>
		string CreateCommandText(string dashboardId, IServiceDataConnectionParametersProvider provider, List<object> values) {
			if(CustomSql != null) {
				ValidateDashboardCustomSqlQueryEventArgs args = new ValidateDashboardCustomSqlQueryEventArgs(ComponentName, Name, CustomSql);
				if(provider != null)
					provider.RaiseValidateCustomSql(dashboardId, args);
				if(!args.Valid)
					throw new InvalidOperationException(args.ExceptionMessage ?? "The custom SQL query is not valid.");
				return CustomSql;
			}
			if(string.IsNullOrEmpty(TableName))
				throw new InvalidOperationException("The SQL data source has neither a table nor custom SQL.");
			CriteriaOperator filter = provider != null ? provider.RaiseCustomFilterExpression(dashboardId, new CustomFilterExpressionEventArgs(ComponentName, TableName)) : null;
			StringBuilder sql = new StringBuilder("SELECT * FROM ").Append(CriteriaOperator.QuoteSqlName(TableName));
			if(filter != null) {
				sql.Append(" WHERE ");
				filter.AppendSql(sql, value => {
					values.Add(value);
					return SqlQueryRunner.ParameterName(values.Count - 1);
				});
			}
			return sql.ToString();
		}
		/// <summary>
		/// Opens the connection with the parameters RaiseConfigureDataConnection gives. On a
		/// failure RaiseHandleConnectionError may give other parameters for the next try; its
		/// Cancel, or the last try, lets the error stand.
		/// </summary>
		DbConnection Connect(string dashboardId, IServiceDataConnectionParametersProvider provider) {
			DataConnectionParametersBase parameters = ConnectionParameters;
			if(provider != null)
				parameters = provider.RaiseConfigureDataConnection(dashboardId, ConnectionName, Name, parameters);
			for(int attempt = 1; ; attempt++) {
				try {
					return SqlQueryRunner.Open(parameters);
				}
				catch(Exception e) {
					if(provider == null)
						throw;
					ConnectionErrorEventArgs args = new ConnectionErrorEventArgs(ConnectionName, parameters, e);
					parameters = provider.RaiseHandleConnectionError(dashboardId, Name, args);
					if(args.Cancel || attempt == MaxConnectionAttempts)
						throw;
				}
			}
		}
	}

	/// <summary>
	/// A data source whose rows come from a CSV file (the stand-in's Excel source).
	/// </summary>
	public class DashboardExcelDataSource : IDashboardDataSource {
		readonly CsvSourceOptions sourceOptions = new CsvSourceOptions();
		public DashboardExcelDataSource(string componentName, string name) {
			ComponentName = componentName;
			Name = name;
		}
		public string ComponentName { get; set; }
		public string Name { get; set; }
		public string FileName { get; set; }
		public CsvSourceOptions SourceOptions { get { return sourceOptions; } }
		/// <summary>
		/// Reads the file after RaiseExcelDataSourceBeforeFill, with the file and options (a copy
		/// of the source's) the handler leaves.
		/// </summary>
		internal DataRecordSet LoadRows(string dashboardId, IServiceDataConnectionParametersProvider provider) {
			BeforeFillEventArgs args = new BeforeFillEventArgs(FileName, sourceOptions.Copy());
			if(provider != null)
				provider.RaiseExcelDataSourceBeforeFill(dashboardId, ComponentName, Name, args);
			if(string.IsNullOrEmpty(args.FileName))
				throw new InvalidOperationException("The Excel data source has no file.");
			return CsvFileReader.Read(args.FileName, args.SourceOptions ?? new CsvSourceOptions());
		}
	}
}
