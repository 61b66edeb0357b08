// Stand-in for the vendor core's card and gauge viewer layer (DashboardCommon.Viewer): the data
// controllers that read one element per point of the "Default" axis and the item's deltas, the
// card layout data, the card arranger, element titles and the System.Drawing delta indicator
// renderer. Only the members src/ calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using DevExpress.DashboardCommon.Data;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardCommon.ViewModel;

namespace DevExpress.DashboardCommon.Viewer {
	/// <summary>
	/// The default colors of delta values and indicators.
	/// </summary>
	public static class DefaultDeltaColors {
		public static Color DefaultActualValueColor { get { return Color.FromArgb(64, 64, 64); } }
		public static Color DefaultDeltaGoodResultColor { get { return Color.FromArgb(154, 181, 126); } }
		public static Color DefaultDeltaBadResultColor { get { return Color.FromArgb(229, 82, 83); } }
		public static Color DefaultDeltaWarningResultColor { get { return Color.FromArgb(224, 194, 58); } }
		public static Color DefaultDeltaNeutralResultColor { get { return Color.FromArgb(128, 128, 128); } }
	}

	/// <summary>
	/// Draws delta indicators: an up or down arrow colored by whether the delta is good, or a
	/// warning mark.
	/// </summary>
	public class IndicatorPresenter : IDisposable {
		readonly Brush goodBrush;
		readonly Brush badBrush;
		readonly Brush warningBrush;
		public IndicatorPresenter(Color goodColor, Color badColor, Color warningColor) {
			goodBrush = new SolidBrush(goodColor);
			badBrush = new SolidBrush(badColor);
			warningBrush = new SolidBrush(warningColor);
		}
		/// <summary>
		/// An image of the given size with the indicator centered in it; null for None.
		/// </summary>
		public Image GetImage(Size size, IndicatorType indicatorType, bool isGood) {
			if(indicatorType == IndicatorType.None || size.Width <= 0 || size.Height <= 0)
				return null;
			Bitmap bitmap = new Bitmap(size.Width, size.Height);
			using(Graphics graphics = Graphics.FromImage(bitmap)) {
				graphics.SmoothingMode = SmoothingMode.AntiAlias;
				int side = Math.Min(size.Width, size.Height);
				float left = (size.Width - side) / 2f;
				float top = (size.Height - side) / 2f;
				switch(indicatorType) {
					case IndicatorType.UpArrow:
						graphics.FillPolygon(isGood ? goodBrush : badBrush, new[] { new PointF(left + side / 2f, top), new PointF(left + side, top + side), new PointF(left, top + side) });
						break;
					case IndicatorType.DownArrow:
						graphics.FillPolygon(isGood ? goodBrush : badBrush, new[] { new PointF(left, top), new PointF(left + side, top), new PointF(left + side / 2f, top + side) });
						break;
					default:
						graphics.FillPolygon(warningBrush, new[] { new PointF(left + side / 2f, top), new PointF(left + side, top + side / 2f), new PointF(left + side / 2f, top + side), new PointF(left, top + side / 2f) });
						break;
				}
			}
			return bitmap;
		}
		public void Dispose() {
			goodBrush.Dispose();
			badBrush.Dispose();
			warningBrush.Dispose();
		}
	}

	/// <summary>
	/// Splits an element's selection captions (outermost dimension first) into the main title,
	/// the innermost caption, and the subtitle, the outer captions joined by " - ".
	/// </summary>
	public class ElementTitleFormatter {
		public ElementTitleFormatter(IEnumerable<string> captions) {
			List<string> list = captions == null ? new List<string>() : captions.ToList();
			MainTitle = list.Count > 0 ? list[list.Count - 1] : string.Empty;
			SubTitle = string.Join(" - ", list.Take(Math.Max(0, list.Count - 1)));
		}
		public string MainTitle { get; private set; }
		public string SubTitle { get; private set; }
	}

	/// <summary>
	/// What one KPI element (a gauge at an axis point) shows. SelectionData is the element's axis
	/// point (null when the item has no dimensions); DeltaValues is the element's delta (null when
	/// the data has none).
	/// </summary>
	public class KpiViewerElementData {
		public KpiViewerElementData(string title, AxisPoint selectionData, DeltaValue deltaValues) {
			Title = title;
			SelectionData = selectionData;
			DeltaValues = deltaValues;
		}
		public string Title { get; private set; }
		public AxisPoint SelectionData { get; private set; }
		public DeltaValue DeltaValues { get; private set; }
	}

	/// <summary>
	/// What KPI data controllers share: the elements are the deepest points of the "Default" axis,
	/// or its root when the item has no dimensions.
	/// </summary>
	public abstract class KpiViewerDataControllerBase {
		public const string AxisName = "Default";
		readonly MultiDimensionalData data;
		protected KpiViewerDataControllerBase(MultiDimensionalData data, bool isDrillUpButtonVisible, bool isDesignMode) {
			this.data = data;
		}
		protected MultiDimensionalData Data { get { return data; } }
		protected IList<AxisPoint> GetElementPoints() {
			AxisPoint root = data == null ? null : data.GetAxisRoot(AxisName);
			if(root == null)
				return new List<AxisPoint>();
			IList<AxisPoint> points = root.GetAxisPoints();
			return points.Count > 0 ? points : new List<AxisPoint> { root };
		}
		protected DeltaValue GetDeltaValue(AxisPoint point, string deltaId) {
			DeltaDescriptor delta = deltaId == null ? null : data.GetDeltaDescriptorByID(deltaId);
			return delta == null ? null : data.GetSlice(point).GetDeltaValue(delta);
		}
	}

	public class GaugeViewerDataController : KpiViewerDataControllerBase {
		public GaugeViewerDataController(MultiDimensionalData data, GaugeDashboardItemViewModel viewModel, bool isDrillUpButtonVisible, bool isDesignMode)
			: base(data, isDrillUpButtonVisible, isDesignMode) {
		}
		/// <summary>
		/// One entry per element point, in axis order.
		/// </summary>
		public IList<KeyValuePair<AxisPoint, KpiViewerElementData>> GetAxisElementData(GaugeViewModel gauge) {
			return GetElementPoints().Select(point => new KeyValuePair<AxisPoint, KpiViewerElementData>(point,
				new KpiViewerElementData(gauge.Title, point.Parent == null ? null : point, GetDeltaValue(point, gauge.DeltaId)))).ToList();
		}
		/// <summary>
		/// The gauge's explicit bounds, or bounds that take in 0 and every actual and target value
		/// of its elements; a range without width is widened to one unit.
		/// </summary>
		public GaugeRangeModel CalculateGaugeRange(GaugeViewModel gauge) {
			List<double> values = new List<double>();
			foreach(AxisPoint point in GetElementPoints()) {
				DeltaValue delta = GetDeltaValue(point, gauge.DeltaId);
				if(delta == null)
					continue;
				foreach(MeasureValue value in new[] { delta.ActualValue, delta.TargetValue })
					if(value != null && value.Value != null && !DashboardSpecialValues.IsNullValue(value.Value))
						values.Add(MultiDimensionalDataSourceBase.ToDouble(value.Value));
			}
			double min = gauge.Minimum ?? Math.Min(0, values.Count > 0 ? values.Min() : 0);
			double max = gauge.Maximum ?? Math.Max(0, values.Count > 0 ? values.Max() : 0);
			if(max <= min)
				max = min + 1;
			return new GaugeRangeModel(min, max);
		}
	}

	/// <summary>
	/// One element of a card: the text (or value) its layout element shows, and the delta's
	/// indicator, which colors it.
	/// </summary>
	public class CardElementTuple {
		public CardElementTuple(string id, CardRowElementType type, string text, object value, IndicatorType indicatorType, bool isGood) {
			Id = id;
			Type = type;
			Text = text;
			Value = value;
			IndicatorType = indicatorType;
			IsGood = isGood;
		}
		public string Id { get; private set; }
		public CardRowElementType Type { get; private set; }
		public string Text { get; private set; }
		/// <summary>
		/// The element's value: a measure value, or the sparkline's values (IList&lt;object&gt;).
		/// </summary>
		public object Value { get; private set; }
		public IndicatorType IndicatorType { get; private set; }
		public bool IsGood { get; private set; }
		public override string ToString() {
			return Text;
		}
	}

	/// <summary>
	/// One card at one axis point: its layout and the data of each layout element.
	/// </summary>
	public class CardLayoutData {
		readonly Dictionary<string, CardElementTuple> elements;
		public CardLayoutData(CardLayoutViewModel cardModel, IEnumerable<CardElementTuple> elements) {
			CardModel = cardModel;
			this.elements = new Dictionary<string, CardElementTuple>();
			foreach(CardElementTuple element in elements)
				if(element.Id != null)
					this.elements[element.Id] = element;
		}
		public CardLayoutViewModel CardModel { get; private set; }
		/// <summary>
		/// Null when the layout has no element with the ID.
		/// </summary>
		public CardElementTuple GetCardElementTuple(string id) {
			CardElementTuple element;
			return id != null && elements.TryGetValue(id, out element) ? element : null;
		}
	}

	public class CardViewerDataController : KpiViewerDataControllerBase {
		readonly CardDashboardItemViewModel viewModel;
		public CardViewerDataController(MultiDimensionalData data, CardDashboardItemViewModel viewModel, bool isDrillUpButtonVisible, bool isDesignMode)
			: base(data, isDrillUpButtonVisible, isDesignMode) {
			this.viewModel = viewModel;
		}
		/// <summary>
		/// For every element point and every card, in that order: the point and the card's layout
		/// data. onElementCreated is called with each element made.
		/// </summary>
		public Tuple<IList<AxisPoint>, IList<CardLayoutData>> GetAxisPointCardLayoutData(Action<CardElementTuple> onElementCreated) {
			List<AxisPoint> points = new List<AxisPoint>();
			List<CardLayoutData> layouts = new List<CardLayoutData>();
			foreach(AxisPoint point in GetElementPoints()) {
				foreach(CardViewModel card in viewModel.Cards) {
					List<CardElementTuple> elements = new List<CardElementTuple>();
					if(card.Layout != null)
						foreach(RowElementViewModel element in card.Layout.Rows.SelectMany(r => r.Elements)) {
							CardElementTuple tuple = CreateElement(card, element, point);
							elements.Add(tuple);
							if(onElementCreated != null)
								onElementCreated(tuple);
						}
					points.Add(point);
					layouts.Add(new CardLayoutData(card.Layout, elements));
				}
			}
			return Tuple.Create<IList<AxisPoint>, IList<CardLayoutData>>(points, layouts);
		}
		CardElementTuple CreateElement(CardViewModel card, RowElementViewModel element, AxisPoint point) {
			DeltaValue delta = GetDeltaValue(point, card.DeltaId);
			IndicatorType indicator = delta != null ? delta.IndicatorType : IndicatorType.None;
			bool isGood = delta == null || delta.IsGood;
			MeasureValue value = null;
			string text = null;
			object data = null;
			switch(element.Type) {
				case CardRowElementType.Title:
					text = card.Title;
					break;
				case CardRowElementType.Subtitle:
					text = string.Join(" - ", point.RootPath.Select(p => p.DisplayText));
					break;
				case CardRowElementType.Text:
					text = element.Text;
					break;
				case CardRowElementType.Value:
					value = delta == null ? null : delta.ActualValue;
					break;
				case CardRowElementType.Target:
					value = delta == null ? null : delta.TargetValue;
					break;
				case CardRowElementType.AbsoluteVariation:
					value = delta == null ? null : delta.AbsoluteVariation;
					break;
				case CardRowElementType.PercentVariation:
					value = delta == null ? null : delta.PercentVariation;
					break;
				case CardRowElementType.PercentOfTarget:
					value = delta == null ? null : delta.PercentOfTarget;
					break;
				case CardRowElementType.Sparkline:
					data = GetSparklineValues(card, point);
					break;
			}
			if(value != null) {
				text = value.DisplayText;
				data = value.Value;
			}
			return new CardElementTuple(element.Id, element.Type, text, data, indicator, isGood);
		}
		/// <summary>
		/// The card's actual values at the deepest points of the sparkline axis, at the card's point.
		/// </summary>
		IList<object> GetSparklineValues(CardViewModel card, AxisPoint point) {
			List<object> result = new List<object>();
			DeltaDescriptor delta = card.DeltaId == null ? null : Data.GetDeltaDescriptorByID(card.DeltaId);
			if(card.SparklineAxisName == null || delta == null)
				return result;
			MultiDimensionalData cardData = Data.GetSlice(point);
			foreach(AxisPoint sparklinePoint in Data.GetAxisPoints(card.SparklineAxisName)) {
				DeltaValue value = cardData.GetSlice(sparklinePoint).GetDeltaValue(delta);
				result.Add(value == null || value.ActualValue == null ? null : value.ActualValue.Value);
			}
			return result;
		}
	}

	/// <summary>
	/// Places cards in a grid of equal cells: Auto fits as many columns of at least the minimum
	/// width as the width allows; FixedRowCount and FixedColumnCount take the line count.
	/// </summary>
	public class CardContentArranger {
		public const int MinCellWidth = 150;
		public const int MinCellHeight = 80;
		int columnCount = 1;
		int rowCount;
		int itemsCount;
		public CardContentArranger() {
			ItemMargin = new Size(5, 5);
		}
		public Size ItemMargin { get; private set; }
		/// <summary>
		/// A card's size, margins not included.
		/// </summary>
		public Size CellSize { get; private set; }
		Size ItemSize { get { return new Size(CellSize.Width + 2 * ItemMargin.Width, CellSize.Height + 2 * ItemMargin.Height); } }
		public void Update(Size size, int itemsCount, ContentArrangementMode arrangementMode, int lineCount, bool showCaption) {
			this.itemsCount = Math.Max(0, itemsCount);
			int count = Math.Max(1, this.itemsCount);
			switch(arrangementMode) {
				case ContentArrangementMode.FixedRowCount:
					rowCount = Math.Max(1, Math.Min(lineCount, count));
					columnCount = (count + rowCount - 1) / rowCount;
					break;
				case ContentArrangementMode.FixedColumnCount:
					columnCount = Math.Max(1, Math.Min(lineCount, count));
					break;
				default:
					columnCount = Math.Max(1, Math.Min(count, size.Width / MinCellWidth));
					break;
			}
			rowCount = (count + columnCount - 1) / columnCount;
			int itemWidth = Math.Max(MinCellWidth, size.Width / columnCount);
			int itemHeight = Math.Max(MinCellHeight, size.Height / rowCount);
			CellSize = new Size(itemWidth - 2 * ItemMargin.Width, itemHeight - 2 * ItemMargin.Height);
		}
		/// <summary>
		/// The card's cell, row by row.
		/// </summary>
		public Rectangle CalcCardBounds(int index) {
			Size item = ItemSize;
			int column = index % columnCount;
			int row = index / columnCount;
			return new Rectangle(column * item.Width + ItemMargin.Width, row * item.Height + ItemMargin.Height, CellSize.Width, CellSize.Height);
		}
		/// <summary>
		/// The size the cards need, at least the given size.
		/// </summary>
		public Size GetVirtualSize(Size size) {
			Size item = ItemSize;
			return new Size(Math.Max(size.Width, columnCount * item.Width), Math.Max(size.Height, rowCount * item.Height));
		}
		/// <summary>
		/// The index of the card whose cell holds the point; -1 outside every card.
		/// </summary>
		public int GetHitCellIndex(Point point) {
			Size item = ItemSize;
			if(point.X < 0 || point.Y < 0 || item.Width <= 0 || item.Height <= 0)
				return -1;
			int column = point.X / item.Width;
			int row = point.Y / item.Height;
			int index = row * columnCount + column;
			return column < columnCount && index < itemsCount ? index : -1;
		}
	}
}
