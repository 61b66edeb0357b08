// Stand-in for the vendor core's map view models (DashboardCommon.ViewModel): choropleth, geo point,
// bubble and pie maps, their colorizers, legends and tooltips. Plain property bags with only the
// members src/ reads.
using System.Collections.Generic;
using DevExpress.Dashboard.Model;

namespace DevExpress.DashboardCommon.ViewModel {
	public class TooltipDataItemViewModel {
		/// <summary>
		/// ID of the measure or dimension the tooltip line shows.
		/// </summary>
		public string DataId { get; set; }
		public string Caption { get; set; }
	}

	public class MapLegendViewModel {
		public bool Visible { get; set; }
		public MapLegendOrientation Orientation { get; set; }
		public MapLegendPosition Position { get; set; }
	}

	public class MapWeightedLegendViewModel {
		public bool Visible { get; set; }
		public MapLegendPosition Position { get; set; }
		public WeightedLegendType Type { get; set; }
	}

	/// <summary>
	/// Colors and range stops that color shapes or bubbles by value. Colors are System.Drawing
	/// colors.
	/// </summary>
	public class MapColorizerViewModel {
		/// <summary>
		/// Null when the default colors are to be used.
		/// </summary>
		public IList<System.Drawing.Color> Colors { get; set; }
		public List<double> RangeStops { get; set; }
		/// <summary>
		/// True when RangeStops are percents of the value range rather than values.
		/// </summary>
		public bool UsePercentRangeStops { get; set; }
	}

	public abstract class MapDashboardItemViewModel : DashboardItemViewModel {
		readonly List<TooltipDataItemViewModel> tooltipMeasures = new List<TooltipDataItemViewModel>();
		public bool LockNavigation { get; set; }
		public MapViewportState Viewport { get; set; }
		/// <summary>
		/// The map's shapes (the shape file's content).
		/// </summary>
		public MapShapeItem[] MapItems { get; set; }
		/// <summary>
		/// Name of the shape attribute shown as the shape title; null for no titles.
		/// </summary>
		public string ShapeTitleAttributeName { get; set; }
		public IList<TooltipDataItemViewModel> TooltipMeasures { get { return tooltipMeasures; } }
	}

	/// <summary>
	/// Colors the choropleth shapes whose AttributeName attribute matches a value of the attribute
	/// dimension.
	/// </summary>
	public abstract class ChoroplethColorizerViewModel {
		public string AttributeName { get; set; }
	}

	public class MapValueColorizerViewModel : ChoroplethColorizerViewModel {
		public string ValueId { get; set; }
		public string ValueName { get; set; }
		public MapColorizerViewModel Colorizer { get; set; }
	}

	public class MapDeltaColorizerViewModel : ChoroplethColorizerViewModel {
		public string DeltaValueId { get; set; }
		public DeltaValueType DeltaValueType { get; set; }
		public string ActualValueName { get; set; }
		public string DeltaValueName { get; set; }
	}

	public class ChoroplethMapDashboardItemViewModel : MapDashboardItemViewModel {
		/// <summary>
		/// ID of the dimension whose values are matched against the shapes' attribute.
		/// </summary>
		public string AttributeDimensionId { get; set; }
		public ChoroplethColorizerViewModel ChoroplethColorizer { get; set; }
		public MapLegendViewModel Legend { get; set; }
		public string ToolTipAttributeName { get; set; }
		public bool IncludeSummaryValueToShapeTitle { get; set; }
	}

	/// <summary>
	/// Maps whose items are placed by latitude and longitude dimensions.
	/// </summary>
	public abstract class GeoPointMapDashboardItemViewModelBase : MapDashboardItemViewModel {
		readonly List<TooltipDataItemViewModel> tooltipDimensions = new List<TooltipDataItemViewModel>();
		public string LatitudeDataId { get; set; }
		public string LongitudeDataId { get; set; }
		public bool EnableClustering { get; set; }
		public IList<TooltipDataItemViewModel> TooltipDimensions { get { return tooltipDimensions; } }
	}

	public class GeoPointMapDashboardItemViewModel : GeoPointMapDashboardItemViewModelBase {
		/// <summary>
		/// ID of the measure shown at each point.
		/// </summary>
		public string ValueId { get; set; }
	}

	public class BubbleMapDashboardItemViewModel : GeoPointMapDashboardItemViewModelBase {
		/// <summary>
		/// ID of the measure that sizes the bubbles; null for equal bubbles.
		/// </summary>
		public string WeightId { get; set; }
		/// <summary>
		/// ID of the measure that colors the bubbles; null for one color.
		/// </summary>
		public string ColorId { get; set; }
		public MapColorizerViewModel Colorizer { get; set; }
		public MapLegendViewModel ColorLegend { get; set; }
		public MapWeightedLegendViewModel WeightedLegend { get; set; }
	}

	public class PieMapDashboardItemViewModel : GeoPointMapDashboardItemViewModelBase {
		readonly List<TooltipDataItemViewModel> values = new List<TooltipDataItemViewModel>();
		/// <summary>
		/// ID of the dimension whose values are the segments; null when the segments are the
		/// measures.
		/// </summary>
		public string ArgumentDataId { get; set; }
		/// <summary>
		/// The measures of the pies; DataId is the measure's ID, Caption its name.
		/// </summary>
		public IList<TooltipDataItemViewModel> Values { get { return values; } }
		public bool IsWeighted { get; set; }
		public MapLegendViewModel ColorLegend { get; set; }
		public MapWeightedLegendViewModel WeightedLegend { get; set; }
	}
}
