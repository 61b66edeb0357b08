using System;
using System.Windows.Markup;

namespace DevExpress.DashboardXpf {
	/// <summary>
	/// XAML markup extension that returns the localized string for a string id, e.g.
	/// <c>Text="{dx:DashboardLocalizationString Id=SomeStringId}"</c>. The localizer is the static
	/// Instance, which the dashboard control sets before any of its XAML loads.
	/// </summary>
	[MarkupExtensionReturnType(typeof(string))]
	public class DashboardLocalizationStringExtension : MarkupExtension {
		public static IDashboardLocalizer Instance { get; set; }
		public string Id { get; set; }

		/// <summary>
		/// Without a localizer (e.g. XAML loaded before the control type is used) the id itself
		/// is shown, so the text is still recognizable.
		/// </summary>
		public override object ProvideValue(IServiceProvider serviceProvider) {
			if(string.IsNullOrEmpty(Id))
				throw new InvalidOperationException("DashboardLocalizationStringExtension needs an Id.");
			IDashboardLocalizer localizer = Instance;
			return localizer != null ? localizer.GetString(Id) : Id;
		}
	}
}
