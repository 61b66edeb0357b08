using System.Windows;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Map;

namespace DevExpress.DashboardXpf {
	/// <summary>
	/// Base of the map legends. MapItemViewModelXpf gives every legend the same flags (one
	/// visibility per legend kind, the color and size alignments, the size legend mode and the two
	/// formatters); each legend then shows only the flag of its own kind, with the alignment and
	/// formatter of its group (color legends or size legends).
	/// </summary>
	public abstract class MapLegendViewModelXpf {
		protected MapLegendViewModelXpf() {
			ColorLegendFormatter = new MapFormatter();
			SizeLegendFormatter = new MapFormatter();
		}
		/// <summary>
		/// The visibility flag of this legend's kind.
		/// </summary>
		public abstract Visibility Visibility { get; }
		[DependsOnProperties("ColorLegendAlignment", "SizeLegendAlignment")]
		public LegendAlignment Alignment { get { return IsSizeLegend ? SizeLegendAlignment : ColorLegendAlignment; } }
		public IMapFormatter Formatter { get { return IsSizeLegend ? SizeLegendFormatter : ColorLegendFormatter; } }
		protected virtual bool IsSizeLegend { get { return false; } }
		public virtual Visibility ColorScaleLegendVisibility { get; set; }
		public virtual Visibility ColorListLegendVisibility { get; set; }
		public virtual Visibility BubbleColorScaleLegendVisibility { get; set; }
		public virtual Visibility BubbleColorListLegendVisibility { get; set; }
		public virtual Visibility BubbleSizeVisibility { get; set; }
		public virtual Visibility PieColorScaleLegendVisibility { get; set; }
		public virtual Visibility PieColorListLegendVisibility { get; set; }
		public virtual Visibility PieSizeVisibility { get; set; }
		public virtual LegendAlignment ColorLegendAlignment { get; set; }
		public virtual LegendAlignment SizeLegendAlignment { get; set; }
		public virtual SizeLegendType SizeLegendMode { get; set; }
		/// <summary>
		/// The formatters stay the same objects; only their inner formatter is replaced on load.
		/// </summary>
		public MapFormatter ColorLegendFormatter { get; private set; }
		public MapFormatter SizeLegendFormatter { get; private set; }
	}
	/// <summary>
	/// Choropleth colors shown as a list (horizontal legend orientation).
	/// </summary>
	public class DashboardColorListLegend : MapLegendViewModelXpf {
		[DependsOnProperties("ColorListLegendVisibility")]
		public override Visibility Visibility { get { return ColorListLegendVisibility; } }
	}
	/// <summary>
	/// Choropleth colors shown as a scale (vertical legend orientation).
	/// </summary>
	public class DashboardColorScaleLegend : MapLegendViewModelXpf {
		[DependsOnProperties("ColorScaleLegendVisibility")]
		public override Visibility Visibility { get { return ColorScaleLegendVisibility; } }
	}
	public class BubbleColorListLegend : MapLegendViewModelXpf {
		[DependsOnProperties("BubbleColorListLegendVisibility")]
		public override Visibility Visibility { get { return BubbleColorListLegendVisibility; } }
	}
	public class BubbleColorScaleLegend : MapLegendViewModelXpf {
		[DependsOnProperties("BubbleColorScaleLegendVisibility")]
		public override Visibility Visibility { get { return BubbleColorScaleLegendVisibility; } }
	}
	/// <summary>
	/// Bubble weights; uses the size alignment and the size formatter.
	/// </summary>
	public class BubbleSizeLegend : MapLegendViewModelXpf {
		[DependsOnProperties("BubbleSizeVisibility")]
		public override Visibility Visibility { get { return BubbleSizeVisibility; } }
		protected override bool IsSizeLegend { get { return true; } }
	}
	public class PieColorListLegend : MapLegendViewModelXpf {
		[DependsOnProperties("PieColorListLegendVisibility")]
		public override Visibility Visibility { get { return PieColorListLegendVisibility; } }
	}
	public class PieColorScale : MapLegendViewModelXpf {
		[DependsOnProperties("PieColorScaleLegendVisibility")]
		public override Visibility Visibility { get { return PieColorScaleLegendVisibility; } }
	}
	/// <summary>
	/// Pie totals of weighted pies; uses the size alignment and the size formatter.
	/// </summary>
	public class PieSizeLegend : MapLegendViewModelXpf {
		[DependsOnProperties("PieSizeVisibility")]
		public override Visibility Visibility { get { return PieSizeVisibility; } }
		protected override bool IsSizeLegend { get { return true; } }
	}
}
