using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DevExpress.DashboardXpf {
	/// <summary>
	/// Tells whether an element is shown on a dark background, so conditional formatting can pick
	/// colors that stay readable.
	/// </summary>
	public static class ThemeHelper {
		/// <summary>
		/// The first opaque solid background found on the element or its ancestors decides: dark
		/// when its luminance is below one half. Without one, the system window color decides.
		/// A null element is not dark.
		/// </summary>
		public static bool IsBlackTheme(DependencyObject element) {
			if(element == null)
				return false;
			for(DependencyObject current = element; current != null; current = GetParent(current)) {
				SolidColorBrush brush = GetBackground(current) as SolidColorBrush;
				if(brush != null && brush.Color.A == byte.MaxValue && brush.Opacity >= 1)
					return IsDark(brush.Color);
			}
			return IsDark(SystemColors.WindowColor);
		}
		static Brush GetBackground(DependencyObject element) {
			Control control = element as Control;
			if(control != null)
				return control.Background;
			Panel panel = element as Panel;
			if(panel != null)
				return panel.Background;
			Border border = element as Border;
			if(border != null)
				return border.Background;
			return null;
		}
		static DependencyObject GetParent(DependencyObject element) {
			DependencyObject parent = null;
			if(element is Visual || element is System.Windows.Media.Media3D.Visual3D)
				parent = VisualTreeHelper.GetParent(element);
			if(parent == null)
				parent = LogicalTreeHelper.GetParent(element);
			return parent;
		}
		/// <summary>
		/// Relative luminance with the sRGB weights, e.g. white 1, black 0, pure blue about 0.07.
		/// </summary>
		static bool IsDark(Color color) {
			double luminance = (0.2126 * color.R + 0.7152 * color.G + 0.0722 * color.B) / byte.MaxValue;
			return luminance < 0.5;
		}
	}
}
