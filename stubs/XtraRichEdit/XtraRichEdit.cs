// Stand-in for the vendor rich edit event arguments (XtraRichEdit): only the members src/ calls.
using System;

namespace DevExpress.XtraRichEdit {
	/// <summary>
	/// Asks for the value of a document variable field; a handler sets Value and Handled.
	/// </summary>
	public class CalculateDocumentVariableEventArgs : EventArgs {
		public string VariableName { get; }
		public object Value { get; set; }
		public bool Handled { get; set; }
	}
}
