/*
 * Converts dashboard conditional-formatting style settings into WPF conditional-format objects: a
 * Format that styles text and background, and a DataBarFormat. Both methods first swap in the
 * resolved style for a range when the style carries a range index and a condition model is given.
 * They then translate colors, fonts and icons. The skin flag chooses both the color scheme used to
 * resolve predefined appearances and the folder of the embedded icon images.
 */
using System;
using System.Drawing;
using System.Windows.Media;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.Utils;
using DevExpress.Xpf.Core.ConditionalFormatting;
using DevExpress.Xpf.Core.Native;

namespace DevExpress.DashboardXpf {
	public class FormatConditionHelper {
		/// <summary>
		/// Filled with the skin folder name and the icon type name to address an embedded resource
		/// in the assembly that holds FormatConditionIconType.
		/// </summary>
		static string iconPathTemplate = "DevExpress.DashboardCommon.ConditionalFormatting.Images.{0}.{1}.png";

		public static Format GetConditionFormat(ConditionModel conditionModel, StyleSettingsModel style, bool isDarkSkin, System.Drawing.Color defaultBackColor) {
			var format = new Format();
			// The range index points into the condition's ranges, so the range's resolved style
			// replaces the given one; without a condition model the style is used unchanged.
			if(style.RangeIndex.HasValue && conditionModel != null)
				style = FormatConditionalStyleSettingsProvider.GetStyleSettingsModel(style.RangeIndex.Value, conditionModel, isDarkSkin, defaultBackColor, (type, scheme) => type.ToAppearanceSettingsModel(scheme));
			// None skips all appearance handling, but the icon step further down still runs.
			if(style.AppearanceType != FormatConditionAppearanceType.None) {
				// Resolves a predefined appearance type into concrete colors for the current skin
				// before they are read below.
				style = FormatConditionalStyleSettingsProvider.PrepareStyle(style, isDarkSkin, defaultBackColor, (type, scheme) => type.ToAppearanceSettingsModel(scheme));
				if(style.ForeColor != null)
					format.Foreground = new SolidColorBrush(ColorHelper.FromARGB(style.ForeColor.Value));
				if(style.Color != null)
					format.Background = new SolidColorBrush(ColorHelper.FromARGB(style.Color.Value));
				// A size of zero or less leaves the default font size in place.
				if(style.FontSize > 0)
					format.FontSize = style.FontSize;
				// Each flag is mapped on its own, so Bold and Italic together give bold italic text.
				if(style.FontStyle != null) {
					// The stored value is read as System.Drawing font style flags and mapped one
					// by one to WPF style, weight and decorations.
					var fontStyle = (System.Drawing.FontStyle)style.FontStyle.Value;
					format.FontStyle = fontStyle.HasFlag(System.Drawing.FontStyle.Italic) ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal;
					format.FontWeight = fontStyle.HasFlag(System.Drawing.FontStyle.Bold) ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal;
					if(fontStyle.HasFlag(System.Drawing.FontStyle.Underline))
						format.TextDecorations = System.Windows.TextDecorations.Underline;
					// Strikeout is checked after Underline and overwrites it, so when both flags
					// are set only the strikethrough is applied.
					if(fontStyle.HasFlag(System.Drawing.FontStyle.Strikeout))
						format.TextDecorations = System.Windows.TextDecorations.Strikethrough;
				}
				if(!String.IsNullOrEmpty(style.FontFamily))
					format.FontFamily = new System.Windows.Media.FontFamily(style.FontFamily);
			}
			if(style.IconType != FormatConditionIconType.None) {
				// Example: on a dark skin this resolves to the Images.Dark.<icon type>.png
				// resource; on a light skin it resolves to the Light folder.
				string iconResourceName = String.Format(iconPathTemplate, isDarkSkin ? "Dark" : "Light", style.IconType);
				format.Icon = ImageHelper.CreateImageFromEmbeddedResource(typeof(FormatConditionIconType).GetAssembly(), iconResourceName);
			}
			return format;
		}
		public static DataBarFormat GetBarConditionFormat(ConditionModel conditionModel, StyleSettingsModel style, bool isDarkSkin, System.Drawing.Color defaultBackColor) {
			DataBarFormat format = new DataBarFormat();
			if(style.RangeIndex.HasValue && conditionModel != null)
				style = FormatConditionalStyleSettingsProvider.GetStyleSettingsModel(style.RangeIndex.Value, conditionModel, isDarkSkin, defaultBackColor, (type, scheme) => type.ToBarStyleSettingsModel(scheme));
			SolidColorBrush brush = null;
			// Custom uses the style's own color and gives no fill when that color is absent; any
			// other type except None takes the back color of the skin's scheme.
			if(style.AppearanceType == FormatConditionAppearanceType.Custom) {
				if(style.Color != null)
					brush = new SolidColorBrush(ColorHelper.FromARGB(style.Color.Value));
			} else if(style.AppearanceType != FormatConditionAppearanceType.None)
				brush = new SolidColorBrush(ColorHelper.FromColor(style.AppearanceType.ToBackColor(isDarkSkin ? FormatConditionColorScheme.Dark : FormatConditionColorScheme.Light)));
			// The border is removed only when a fill was set; otherwise the default fill and
			// border of the format stay.
			if(brush != null) {
				format.Fill = brush;
				format.BorderThickness = new System.Windows.Thickness(0);
			}
			// The zero line is always black, and it is hidden by setting its thickness to zero
			// when the bar options turn off axis drawing.
			format.ZeroLineBrush = new SolidColorBrush(System.Windows.Media.Colors.Black);
			// Precondition: conditionModel must be a BarConditionModel, because for any other type
			// the as cast gives null and the member access throws.
			if(!(conditionModel as BarConditionModel).BarOptions.DrawAxis)
				format.ZeroLineThickness = 0;
			return format;
		}
	}
}
