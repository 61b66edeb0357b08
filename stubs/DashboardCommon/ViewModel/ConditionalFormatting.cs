// Stand-in for the vendor core's conditional formatting view models (DashboardCommon.ViewModel):
// format rules, their conditions and style settings, and the helpers that resolve predefined
// appearances into concrete styles. Only the members src/ calls. Colors are System.Drawing colors
// or ARGB ints.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.DashboardCommon.ViewModel {
	/// <summary>
	/// The appearance of one format rule (or of one range of a range rule) as the viewer applies
	/// it. Colors are ARGB values; null leaves the cell's own.
	/// </summary>
	public class StyleSettingsModel {
		/// <summary>
		/// Index of the rule in ConditionalFormattingModel.RuleModels.
		/// </summary>
		public int RuleIndex { get; set; }
		/// <summary>
		/// Index of the range in the rule's condition when the style belongs to a range; null
		/// otherwise.
		/// </summary>
		public int? RangeIndex { get; set; }
		public bool IsBarStyle { get; set; }
		public FormatConditionAppearanceType AppearanceType { get; set; }
		public FormatConditionIconType IconType { get; set; }
		public int? Color { get; set; }
		public int? ForeColor { get; set; }
		public string FontFamily { get; set; }
		public float FontSize { get; set; }
		/// <summary>
		/// A System.Drawing.FontStyle value; null leaves the font style as it is.
		/// </summary>
		public int? FontStyle { get; set; }
		internal StyleSettingsModel Clone() {
			return (StyleSettingsModel)MemberwiseClone();
		}
	}

	/// <summary>
	/// The condition of a format rule. For a range condition, RangeStyles holds the style of each
	/// range.
	/// </summary>
	public class ConditionModel {
		readonly List<StyleSettingsModel> rangeStyles = new List<StyleSettingsModel>();
		public IList<StyleSettingsModel> RangeStyles { get { return rangeStyles; } }
	}

	public class BarOptionsModel {
		public bool ShowBarOnly { get; set; }
		public bool DrawAxis { get; set; }
	}

	public class BarConditionModel : ConditionModel {
		public BarOptionsModel BarOptions { get; } = new BarOptionsModel();
	}

	/// <summary>
	/// One format rule. The measure IDs name the measures the data carries for the rule: the
	/// style indexes that apply per cell, the bar's normalized value and zero position.
	/// </summary>
	public abstract class FormatRuleModelBase {
		public ConditionModel ConditionModel { get; set; }
		/// <summary>
		/// ID of the column or field the rule formats.
		/// </summary>
		public string ApplyToDataId { get; set; }
		public string FormatConditionMeasureId { get; set; }
		public string NormalizedValueMeasureId { get; set; }
		public string ZeroPositionMeasureId { get; set; }
	}

	public class GridFormatRuleModel : FormatRuleModelBase {
	}

	public class PivotFormatRuleModel : FormatRuleModelBase {
	}

	public class ConditionalFormattingModel {
		readonly List<FormatRuleModelBase> ruleModels = new List<FormatRuleModelBase>();
		readonly List<StyleSettingsModel> formatConditionStyleSettings = new List<StyleSettingsModel>();
		public IList<FormatRuleModelBase> RuleModels { get { return ruleModels; } }
		/// <summary>
		/// Every style the rules use; a cell's format condition measure holds indexes into this
		/// list.
		/// </summary>
		public IList<StyleSettingsModel> FormatConditionStyleSettings { get { return formatConditionStyleSettings; } }
	}

	/// <summary>
	/// Resolves the styles of ranges and predefined appearances.
	/// </summary>
	public static class FormatConditionalStyleSettingsProvider {
		/// <summary>
		/// The style of the condition's range at rangeIndex, with a predefined appearance resolved
		/// by PrepareStyle.
		/// </summary>
		public static StyleSettingsModel GetStyleSettingsModel(int rangeIndex, ConditionModel conditionModel, bool isDarkSkin, Color defaultBackColor, Func<FormatConditionAppearanceType, FormatConditionColorScheme, StyleSettingsModel> getPredefinedStyle) {
			StyleSettingsModel style = conditionModel.RangeStyles[rangeIndex];
			return PrepareStyle(style, isDarkSkin, defaultBackColor, getPredefinedStyle);
		}
		/// <summary>
		/// A style with a predefined appearance (neither None nor Custom) is replaced by the style
		/// getPredefinedStyle gives for that appearance in the skin's color scheme; it keeps its own
		/// rule, range, bar flag and icon. Other styles are returned as they are. defaultBackColor
		/// is the cell color the styles are drawn over; predefined styles bring their own colors.
		/// </summary>
		public static StyleSettingsModel PrepareStyle(StyleSettingsModel style, bool isDarkSkin, Color defaultBackColor, Func<FormatConditionAppearanceType, FormatConditionColorScheme, StyleSettingsModel> getPredefinedStyle) {
			if(style == null || style.AppearanceType == FormatConditionAppearanceType.None || style.AppearanceType == FormatConditionAppearanceType.Custom)
				return style;
			StyleSettingsModel predefined = getPredefinedStyle(style.AppearanceType, isDarkSkin ? FormatConditionColorScheme.Dark : FormatConditionColorScheme.Light);
			StyleSettingsModel result = predefined != null ? predefined.Clone() : new StyleSettingsModel();
			result.RuleIndex = style.RuleIndex;
			result.RangeIndex = style.RangeIndex;
			result.IsBarStyle = style.IsBarStyle;
			result.IconType = style.IconType;
			result.AppearanceType = style.AppearanceType;
			return result;
		}
	}

	/// <summary>
	/// The styles of the predefined appearances. An appearance's name tells its kind and hue: a
	/// "Pale" name gives a light back color, a "Font" name a colored (or bold/italic) font, a
	/// "Gradient" name or any other name a full-tone back color with a contrasting font.
	/// </summary>
	public static class FormatConditionStyleSettingsExtensions {
		static readonly string[] HueNames = { "Red", "Yellow", "Green", "Blue", "Purple", "Orange", "Gray" };
		static readonly Color[] LightColors = {
			Color.FromArgb(255, 199, 206), Color.FromArgb(255, 235, 156), Color.FromArgb(198, 239, 206),
			Color.FromArgb(189, 215, 238), Color.FromArgb(228, 212, 238), Color.FromArgb(252, 213, 180), Color.FromArgb(217, 217, 217)
		};
		static readonly Color[] FullColors = {
			Color.FromArgb(229, 82, 83), Color.FromArgb(224, 194, 58), Color.FromArgb(154, 181, 126),
			Color.FromArgb(95, 139, 149), Color.FromArgb(149, 101, 169), Color.FromArgb(238, 138, 71), Color.FromArgb(128, 128, 128)
		};
		static readonly Color[] DarkColors = {
			Color.FromArgb(134, 41, 43), Color.FromArgb(130, 110, 20), Color.FromArgb(64, 100, 52),
			Color.FromArgb(40, 75, 110), Color.FromArgb(84, 50, 105), Color.FromArgb(140, 70, 25), Color.FromArgb(80, 80, 80)
		};
		static int GetHueIndex(string name) {
			for(int i = 0; i < HueNames.Length; i++)
				if(name.IndexOf(HueNames[i], StringComparison.Ordinal) >= 0)
					return i;
			return -1;
		}
		/// <summary>
		/// The back color of the appearance; Color.Empty for None, Custom and font-only
		/// appearances.
		/// </summary>
		static Color GetBackColor(FormatConditionAppearanceType appearanceType, FormatConditionColorScheme scheme) {
			string name = appearanceType.ToString();
			int hue = GetHueIndex(name);
			if(hue < 0 || appearanceType == FormatConditionAppearanceType.None || appearanceType == FormatConditionAppearanceType.Custom || name.StartsWith("Font", StringComparison.Ordinal))
				return Color.Empty;
			if(name.StartsWith("Pale", StringComparison.Ordinal))
				return scheme == FormatConditionColorScheme.Dark ? DarkColors[hue] : LightColors[hue];
			return FullColors[hue];
		}
		static Color GetForeColor(FormatConditionAppearanceType appearanceType, FormatConditionColorScheme scheme) {
			string name = appearanceType.ToString();
			int hue = GetHueIndex(name);
			if(name.StartsWith("Font", StringComparison.Ordinal))
				return hue >= 0 ? FullColors[hue] : Color.Empty;
			if(hue < 0 || name.StartsWith("Pale", StringComparison.Ordinal))
				return Color.Empty;
			return scheme == FormatConditionColorScheme.Dark ? Color.Black : Color.White;
		}
		/// <summary>
		/// The cell style of a predefined appearance.
		/// </summary>
		public static StyleSettingsModel ToAppearanceSettingsModel(this FormatConditionAppearanceType appearanceType, FormatConditionColorScheme scheme) {
			string name = appearanceType.ToString();
			Color back = GetBackColor(appearanceType, scheme);
			Color fore = GetForeColor(appearanceType, scheme);
			StyleSettingsModel style = new StyleSettingsModel { AppearanceType = appearanceType };
			if(!back.IsEmpty)
				style.Color = back.ToArgb();
			if(!fore.IsEmpty)
				style.ForeColor = fore.ToArgb();
			if(name.IndexOf("Bold", StringComparison.Ordinal) >= 0)
				style.FontStyle = (int)FontStyle.Bold;
			else if(name.IndexOf("Italic", StringComparison.Ordinal) >= 0)
				style.FontStyle = (int)FontStyle.Italic;
			else if(name.IndexOf("Underline", StringComparison.Ordinal) >= 0)
				style.FontStyle = (int)FontStyle.Underline;
			else if(name.IndexOf("Strikeout", StringComparison.Ordinal) >= 0)
				style.FontStyle = (int)FontStyle.Strikeout;
			return style;
		}
		/// <summary>
		/// The bar style of a predefined appearance: its back color as the bar's color.
		/// </summary>
		public static StyleSettingsModel ToBarStyleSettingsModel(this FormatConditionAppearanceType appearanceType, FormatConditionColorScheme scheme) {
			Color back = GetBackColor(appearanceType, scheme);
			StyleSettingsModel style = new StyleSettingsModel { AppearanceType = appearanceType, IsBarStyle = true };
			if(!back.IsEmpty)
				style.Color = back.ToArgb();
			return style;
		}
	}
}
