// Stand-in for the vendor MVVM library's view-model annotations (Mvvm.DataAnnotations: DependsOnProperties,
// POCOViewModel): plain attribute classes, only the forms src/ applies.
using System;

namespace DevExpress.Mvvm.DataAnnotations {
	/// <summary>
	/// Marks a property whose value follows the named properties.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public sealed class DependsOnPropertiesAttribute : Attribute {
		public DependsOnPropertiesAttribute(params string[] properties) {
			Properties = properties ?? new string[0];
		}
		public string[] Properties { get; private set; }
	}
	/// <summary>
	/// Marks a class as a POCO view model.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public sealed class POCOViewModelAttribute : Attribute {
	}
}
