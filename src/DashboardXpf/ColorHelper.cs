using System.Windows.Media;
using DevExpress.Xpf.Editors.Internal;

namespace DevExpress.DashboardXpf {
	/// <summary>
	/// Converts the core's System.Drawing colours and packed ARGB values to WPF colours. A lightened
	/// colour (area-like series) keeps its hue and is drawn at a fixed partial opacity.
	/// </summary>
	public static class ColorHelper {
		const byte LightenedAlpha = 0x87;
		public static Color FromARGB(int argb) {
			return FromColor(System.Drawing.Color.FromArgb(argb));
		}
		public static Color FromColor(System.Drawing.Color color) {
			return WindowsFormsHelper.ConvertColor(color);
		}
		public static Color FromColor(System.Drawing.Color color, bool lighten) {
			Color result = FromColor(color);
			if(lighten && result.A > LightenedAlpha)
				result.A = LightenedAlpha;
			return result;
		}
	}
}
