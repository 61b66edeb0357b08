// Stand-in for the vendor WPF suite's dashboard licence provider (Xpf.DXDashboardLicenseProvider).
// It grants no licence at all: there is no licence store, key or switch behind it.
using System;
using System.ComponentModel;

namespace DevExpress.Xpf {
	public class DXDashboardLicenseProvider : LicenseProvider {
		/// <summary>
		/// Always refuses: returns null, or throws LicenseException when exceptions are allowed.
		/// </summary>
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions) {
			if(allowExceptions)
				throw new LicenseException(type, instance, string.Format("No licence was found for {0}.", type != null ? type.FullName : "the component"));
			return null;
		}
	}
}
