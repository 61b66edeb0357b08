// Stand-in for the vendor's general utilities (Utils): only the members src/ calls.
using System;
using System.Reflection;

namespace DevExpress.Utils {
	public static class TypeExtensions {
		/// <summary>
		/// The assembly that declares the type.
		/// </summary>
		public static Assembly GetAssembly(this Type type) {
			if(type == null)
				throw new ArgumentNullException("type");
			return type.Assembly;
		}
	}
}
