// Stand-in for the vendor core's card, gauge and treemap view models (DashboardCommon.ViewModel):
// cards and their layout rows and elements, gauges, treemap settings and the enums of the card
// layout. Plain property bags with only the members src/ reads.
using System.Collections.Generic;

namespace DevExpress.DashboardCommon.ViewModel {
	public enum CardRowElementType {
		Title,
		Subtitle,
		Value,
		Target,
		AbsoluteVariation,
		PercentVariation,
		PercentOfTarget,
		Indicator,
		Sparkline,
		Text
	}

	public enum CardVerticalAlignment {
		Top,
		Center,
		Bottom
	}

	public enum CardHorizontalAlignment {
		Left,
		Center,
		Right
	}

	/// <summary>
	/// A color of the viewer's theme; None means the element's own Color is used.
	/// </summary>
	public enum CardPredefinedColor {
		None,
		Primary,
		Good,
		Bad,
		Warning,
		Neutral,
		Variation
	}

	/// <summary>
	/// One element of a card row. Id names the element in the card's layout data.
	/// </summary>
	public class RowElementViewModel {
		public string Id { get; set; }
		public CardRowElementType Type { get; set; }
		/// <summary>
		/// Text of a Text element.
		/// </summary>
		public string Text { get; set; }
		public CardHorizontalAlignment HAlignment { get; set; }
		/// <summary>
		/// Height in pixels; 0 sizes the element to its content.
		/// </summary>
		public int Size { get; set; }
		public double IndicatorWidthRatio { get; set; }
		/// <summary>
		/// Font size in points; null keeps the default.
		/// </summary>
		public float? FontSize { get; set; }
		public string FontFamily { get; set; }
		/// <summary>
		/// A System.Drawing.FontStyle value.
		/// </summary>
		public byte FontStyle { get; set; }
		/// <summary>
		/// ARGB color; null for the theme's color.
		/// </summary>
		public int? Color { get; set; }
		public CardPredefinedColor PredefinedColor { get; set; }
	}

	public class CardRowViewModel {
		readonly List<RowElementViewModel> elements = new List<RowElementViewModel>();
		public CardVerticalAlignment VAlignment { get; set; }
		public int Indent { get; set; }
		public List<RowElementViewModel> Elements { get { return elements; } }
	}

	public class CardLayoutViewModel {
		readonly List<CardRowViewModel> rows = new List<CardRowViewModel>();
		public int MinWidth { get; set; }
		/// <summary>
		/// Null for no maximum.
		/// </summary>
		public int? MaxWidth { get; set; }
		public IList<CardRowViewModel> Rows { get { return rows; } }
	}

	/// <summary>
	/// One card of a card item: its title, the delta it shows and its layout.
	/// </summary>
	public class CardViewModel {
		public string ID { get; set; }
		public string Title { get; set; }
		/// <summary>
		/// ID of the card's delta in the multidimensional data.
		/// </summary>
		public string DeltaId { get; set; }
		/// <summary>
		/// Name of the axis that holds the sparkline's points; null for no sparkline.
		/// </summary>
		public string SparklineAxisName { get; set; }
		public CardLayoutViewModel Layout { get; set; }
	}

	public class CardDashboardItemViewModel : DashboardItemViewModel {
		readonly List<CardViewModel> cards = new List<CardViewModel>();
		public IList<CardViewModel> Cards { get { return cards; } }
	}

	/// <summary>
	/// One gauge of a gauge item. A gauge without explicit bounds is scaled to its values.
	/// </summary>
	public class GaugeViewModel {
		public string ID { get; set; }
		public string Title { get; set; }
		/// <summary>
		/// ID of the gauge's delta in the multidimensional data.
		/// </summary>
		public string DeltaId { get; set; }
		public double? Minimum { get; set; }
		public double? Maximum { get; set; }
	}

	public class GaugeDashboardItemViewModel : DashboardItemViewModel {
		readonly List<GaugeViewModel> gauges = new List<GaugeViewModel>();
		public bool ShowGaugeCaptions { get; set; }
		public GaugeViewType ViewType { get; set; }
		public IList<GaugeViewModel> Gauges { get { return gauges; } }
	}

	/// <summary>
	/// The corner a treemap starts placing tiles from and where it ends.
	/// </summary>
	public enum DashboardTreemapLayoutDirection {
		TopLeftToBottomRight
	}

	public class TreemapDashboardItemViewModel : DashboardItemViewModel {
		readonly List<string> values = new List<string>();
		/// <summary>
		/// IDs of the measures the tiles are sized by.
		/// </summary>
		public IList<string> Values { get { return values; } }
		public DashboardTreemapLayoutAlgorithm LayoutAlgorithm { get; set; }
		public DashboardTreemapLayoutDirection LayoutDirection { get; set; }
	}
}
