// Stand-in for the vendor data access library's SQL connection parameters and Excel source options
// (DataAccess.ConnectionParameters, DataAccess.Excel): the stand-in's SQL source opens SQLite files
// and its Excel source reads CSV files. Only what the stand-in's data sources use.
using System.Globalization;

namespace DevExpress.DataAccess.ConnectionParameters {
	/// <summary>
	/// Opens a SQLite database file, read-only; a missing file fails to open.
	/// </summary>
	public class SQLiteConnectionParameters : DataConnectionParametersBase {
		public SQLiteConnectionParameters(string fileName) {
			FileName = fileName;
		}
		public string FileName { get; set; }
	}
}

namespace DevExpress.DataAccess.Excel {
	/// <summary>
	/// How a CSV file is read: the value separator, whether the first row names the columns (else
	/// they are Column1, Column2, ...), and the culture numbers and dates are written in.
	/// </summary>
	public class CsvSourceOptions {
		public CsvSourceOptions() {
			ValueSeparator = ',';
			UseFirstRowAsHeader = true;
			Culture = CultureInfo.InvariantCulture;
		}
		public char ValueSeparator { get; set; }
		public bool UseFirstRowAsHeader { get; set; }
		public CultureInfo Culture { get; set; }
		internal CsvSourceOptions Copy() {
			return (CsvSourceOptions)MemberwiseClone();
		}
	}
}
