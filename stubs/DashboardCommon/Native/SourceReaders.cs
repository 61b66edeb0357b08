// Stand-in for the vendor core's SQL and Excel data readers (DashboardCommon.Native): the SQL
// source's queries run on SQLite through an ADO.NET provider, and the Excel source reads CSV files.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using DevExpress.DataAccess.ConnectionParameters;
using DevExpress.DataAccess.Excel;

namespace DevExpress.DashboardCommon.Native {
	/// <summary>
	/// Opens SQLite files and runs queries on them through the Microsoft.Data.Sqlite provider over
	/// SQLitePCLRaw's e_sqlite3 native library.
	/// </summary>
	static class SqlQueryRunner {
		static readonly object syncRoot = new object();
		static DbProviderFactory factory;
		static DbProviderFactory Factory {
			get {
				lock(syncRoot) {
					if(factory == null) {
						SQLitePCL.raw.SetProvider(new SQLitePCL.SQLite3Provider_e_sqlite3());
						factory = Microsoft.Data.Sqlite.SqliteFactory.Instance;
					}
					return factory;
				}
			}
		}
		public static string ParameterName(int index) {
			return "@p" + index.ToString(CultureInfo.InvariantCulture);
		}
		/// <summary>
		/// An open read-only connection to the parameters' SQLite file; other parameters throw.
		/// </summary>
		public static DbConnection Open(DataConnectionParametersBase parameters) {
			SQLiteConnectionParameters sqlite = parameters as SQLiteConnectionParameters;
			if(sqlite == null || string.IsNullOrEmpty(sqlite.FileName))
				throw new ArgumentException(parameters == null ? "There are no connection parameters." : "Only SQLite connection parameters with a file name are supported.");
			DbConnectionStringBuilder builder = Factory.CreateConnectionStringBuilder();
			builder["Data Source"] = sqlite.FileName;
			builder["Mode"] = "ReadOnly";
			DbConnection connection = Factory.CreateConnection();
			connection.ConnectionString = builder.ConnectionString;
			try {
				connection.Open();
			}
			catch {
				connection.Dispose();
				throw;
			}
			return connection;
		}
		/// <summary>
		/// Runs the query with values[i] as parameter ParameterName(i) and reads all its rows.
		/// </summary>
		public static DataRecordSet Execute(DbConnection connection, string commandText, IList<object> values) {
			using(DbCommand command = connection.CreateCommand()) {
				command.CommandText = commandText;
				for(int i = 0; i < values.Count; i++) {
					DbParameter parameter = command.CreateParameter();
					parameter.ParameterName = ParameterName(i);
					parameter.Value = ToParameterValue(values[i]);
					command.Parameters.Add(parameter);
				}
				using(DbDataReader reader = command.ExecuteReader()) {
					string[] names = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToArray();
					List<IDictionary<string, object>> rows = new List<IDictionary<string, object>>();
					while(reader.Read()) {
						Dictionary<string, object> row = new Dictionary<string, object>(StringComparer.Ordinal);
						for(int i = 0; i < names.Length; i++)
							row[names[i]] = ReadValue(reader, i);
						rows.Add(row);
					}
					return new DataRecordSet(names.Distinct().ToList(), rows);
				}
			}
		}
		/// <summary>
		/// SQLite keeps dates as text: a date parameter is written the way date columns hold it.
		/// </summary>
		static object ToParameterValue(object value) {
			if(!(value is DateTime))
				return value;
			DateTime date = (DateTime)value;
			return date.ToString(date.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}
		/// <summary>
		/// The value of a column; text in a column declared as a date or time reads as DateTime.
		/// </summary>
		static object ReadValue(DbDataReader reader, int ordinal) {
			if(reader.IsDBNull(ordinal))
				return null;
			object value = reader.GetValue(ordinal);
			string text = value as string;
			string declaredType = (reader.GetDataTypeName(ordinal) ?? string.Empty).ToUpperInvariant();
			DateTime date;
			if(text != null && (declaredType.Contains("DATE") || declaredType.Contains("TIME")) && DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
				return date;
			return value;
		}
	}

	/// <summary>
	/// Reads a CSV file (quoted values may hold separators, quotes as "" and line breaks). Each
	/// column takes the first type all its non-empty values read as: whole number (long), number
	/// (double), true/false, date, else text; an empty value is null. Empty lines are skipped.
	/// </summary>
	static class CsvFileReader {
		public static DataRecordSet Read(string fileName, CsvSourceOptions options) {
			CultureInfo culture = options.Culture ?? CultureInfo.InvariantCulture;
			List<List<string>> records = Split(File.ReadAllText(fileName), options.ValueSeparator);
			records.RemoveAll(record => record.Count == 1 && record[0].Length == 0);
			List<string> fields = new List<string>();
			if(options.UseFirstRowAsHeader && records.Count > 0) {
				fields = records[0];
				records.RemoveAt(0);
			}
			int width = records.Select(record => record.Count).DefaultIfEmpty(0).Max();
			for(int i = fields.Count; i < width; i++)
				fields.Add("Column" + (i + 1).ToString(CultureInfo.InvariantCulture));
			Func<string, object>[] converters = fields.Select((field, i) => GetConverter(records.Where(record => i < record.Count && record[i].Length > 0).Select(record => record[i]).ToList(), culture)).ToArray();
			List<IDictionary<string, object>> rows = new List<IDictionary<string, object>>();
			foreach(List<string> record in records) {
				Dictionary<string, object> row = new Dictionary<string, object>(StringComparer.Ordinal);
				for(int i = 0; i < fields.Count; i++)
					row[fields[i]] = i < record.Count && record[i].Length > 0 ? converters[i](record[i]) : null;
				rows.Add(row);
			}
			return new DataRecordSet(fields.Distinct().ToList(), rows);
		}
		static Func<string, object> GetConverter(IList<string> values, CultureInfo culture) {
			long integer;
			double number;
			bool flag;
			DateTime date;
			if(values.All(v => long.TryParse(v, NumberStyles.Integer, culture, out integer)))
				return v => long.Parse(v, NumberStyles.Integer, culture);
			if(values.All(v => double.TryParse(v, NumberStyles.Float | NumberStyles.AllowThousands, culture, out number)))
				return v => double.Parse(v, NumberStyles.Float | NumberStyles.AllowThousands, culture);
			if(values.All(v => bool.TryParse(v, out flag)))
				return v => bool.Parse(v);
			if(values.All(v => DateTime.TryParse(v, culture, DateTimeStyles.None, out date)))
				return v => DateTime.Parse(v, culture, DateTimeStyles.None);
			return v => v;
		}
		static List<List<string>> Split(string text, char separator) {
			List<List<string>> records = new List<List<string>>();
			List<string> record = new List<string>();
			StringBuilder value = new StringBuilder();
			bool quoted = false;
			for(int i = 0; i < text.Length; i++) {
				char c = text[i];
				if(quoted) {
					if(c != '"')
						value.Append(c);
					else if(i + 1 < text.Length && text[i + 1] == '"')
						value.Append(text[++i]);
					else
						quoted = false;
				}
				else if(c == '"') {
					quoted = true;
				}
				else if(c == separator) {
					record.Add(value.ToString());
					value.Clear();
				}
				else if(c == '\r' || c == '\n') {
					if(c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
						i++;
					record.Add(value.ToString());
					value.Clear();
					records.Add(record);
					record = new List<string>();
				}
				else {
					value.Append(c);
				}
			}
			if(value.Length > 0 || record.Count > 0) {
				record.Add(value.ToString());
				records.Add(record);
			}
			return records;
		}
	}
}
