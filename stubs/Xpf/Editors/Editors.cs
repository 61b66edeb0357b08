// Stand-in for the vendor editors (Xpf.Editors, Xpf.Editors.Settings, Xpf.Editors.Internal): only the
// members src/ calls.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors {
	/// <summary>
	/// An empty control here: it shows no link and declares no RequestNavigation event. The real
	/// editor raises that event when its link is clicked.
	/// </summary>
	public class HyperlinkEdit : Control {
	}
	public class HyperlinkEditRequestNavigationEventArgs : RoutedEventArgs {
		public string NavigationUrl { get; set; }
	}
	public abstract class SparklineStyleSettings : DependencyObject {
		public bool HighlightMinPoint { get; set; }
		public bool HighlightMaxPoint { get; set; }
		public bool HighlightStartPoint { get; set; }
		public bool HighlightEndPoint { get; set; }
	}
	public class LineSparklineStyleSettings : SparklineStyleSettings {
	}
	public class AreaSparklineStyleSettings : SparklineStyleSettings {
	}
	public class BarSparklineStyleSettings : SparklineStyleSettings {
	}
	public class WinLossSparklineStyleSettings : SparklineStyleSettings {
	}
}

namespace DevExpress.Xpf.Editors.Settings {
	public abstract class BaseEditSettings : DependencyObject {
	}
	public class TextEditSettings : BaseEditSettings {
		public TextWrapping TextWrapping { get; set; }
	}
	public class ImageEditSettings : BaseEditSettings {
	}
}

namespace DevExpress.Xpf.Editors.Internal {
	public static class WindowsFormsHelper {
		/// <summary>
		/// The same color, alpha included, as a WPF color.
		/// </summary>
		public static System.Windows.Media.Color ConvertColor(System.Drawing.Color color) {
			return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
		}
	}
}
