// Stand-in for the vendor core's export and print document (DashboardCommon). The vendor core
// renders PDF, image and Excel files; this stand-in is not a renderer: its document is plain
// text lines, written as UTF-8, the same for the three formats apart from the header line.
using System.Collections.Generic;
using System.IO;
using System.Text;
using DevExpress.XtraPrinting;

namespace DevExpress.DashboardCommon {
	/// <summary>
	/// The content of an export or print: the lines the data service made from the dashboard and
	/// its state (see XPFService.PerformExport), which export handlers may change.
	/// </summary>
	public class ExportDocument : IPrintable {
		readonly List<string> lines = new List<string>();
		public List<string> Lines { get { return lines; } }
		/// <summary>
		/// Writes the lines, each ended by "\n", and leaves the stream open.
		/// </summary>
		internal void WriteTo(Stream stream) {
			using(StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false), 4096, true)) {
				writer.NewLine = "\n";
				foreach(string line in lines)
					writer.WriteLine(line);
			}
		}
	}
}
