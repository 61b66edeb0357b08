using System.Windows;

namespace DevExpress.DashboardXpf {
	/// <summary>
	/// One line of a map item's tooltip: its text and the weight it is drawn with. Lines are
	/// normal weight unless a weight is given (captions and headers are bold).
	/// </summary>
	public class TooltipItem {
		public TooltipItem(string text) : this(text, FontWeights.Normal) {
		}
		public TooltipItem(string text, FontWeight fontWeight) {
			Text = text;
			FontWeight = fontWeight;
		}
		public string Text { get; private set; }
		public FontWeight FontWeight { get; private set; }
	}
}
