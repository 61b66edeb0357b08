// Stand-in for the vendor WPF suite's core helpers (Xpf.Core: About licence check, DXToolboxBrowsable,
// ObservableCollectionCore<T>): only the members src/ calls.
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;

namespace DevExpress.Xpf.Core {
	/// <summary>
	/// The licence check. This stand-in has no licence to find: it reports that on the trace and
	/// lets the control run as a trial.
	/// </summary>
	public static class About {
		public static void CheckLicenseShowNagScreen(Type type) {
			if(type == null)
				throw new ArgumentNullException("type");
			Trace.WriteLine(string.Format("{0}: no licence was found; the control runs as a trial.", type.FullName));
		}
	}
	/// <summary>
	/// Marks a control as shown in the toolbox.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public sealed class DXToolboxBrowsableAttribute : Attribute {
	}
	/// <summary>
	/// An observable collection; it adds nothing to ObservableCollection&lt;T&gt;.
	/// </summary>
	public class ObservableCollectionCore<T> : ObservableCollection<T> {
	}
}
