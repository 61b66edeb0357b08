// Stand-in for the vendor printing library (XtraPrinting). Only the members src/ calls.
namespace DevExpress.XtraPrinting {
	/// <summary>
	/// A component that can be printed or exported as a document.
	/// </summary>
	public interface IPrintable {
	}
}
