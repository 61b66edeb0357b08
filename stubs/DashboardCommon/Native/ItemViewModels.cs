// Stand-in for the vendor core's view model builders (DashboardCommon.Native): the view model of
// each item kind, derived from the item's settings and its drill-down level. The IDs in the view
// models are the UniqueIds of the item's data items, which name the axes' dimensions, the
// measures and the deltas of the data the data service computes (DataEngine.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DevExpress.DashboardCommon.ViewModel;

namespace DevExpress.DashboardCommon.Native {
	/// <summary>
	/// What a view model depends on beyond the item: the drill-down level of the item's state
	/// and its selected element.
	/// </summary>
	class ItemViewModelContext {
		public int DrillDownLevel { get; set; }
		public int SelectedElementIndex { get; set; }
	}

	static class ItemViewModelFactory {
		public static DashboardItemViewModel Create(DashboardItem item, ItemViewModelContext context) {
			DataDashboardItem dataItem = item as DataDashboardItem;
			if(dataItem != null)
				dataItem.EnsureUniqueIds();
			if(item is GridDashboardItem)
				return CreateGrid((GridDashboardItem)item, context);
			if(item is ScatterChartDashboardItem)
				return CreateScatterChart((ScatterChartDashboardItem)item, context);
			if(item is ChartDashboardItem)
				return CreateChart((ChartDashboardItem)item, context);
			if(item is PieDashboardItem)
				return CreatePie((PieDashboardItem)item, context);
			if(item is CardDashboardItem)
				return CreateCard((CardDashboardItem)item, context);
			if(item is GaugeDashboardItem)
				return CreateGauge((GaugeDashboardItem)item, context);
			if(item is ComboBoxDashboardItem) {
				ComboBoxDashboardItem comboBox = (ComboBoxDashboardItem)item;
				return FillFilterElement(new ComboBoxDashboardItemViewModel { ComboBoxType = comboBox.ComboBoxType }, comboBox);
			}
			if(item is ListBoxDashboardItem) {
				ListBoxDashboardItem listBox = (ListBoxDashboardItem)item;
				return FillFilterElement(new ListBoxDashboardItemViewModel { ListBoxType = listBox.ListBoxType }, listBox);
			}
			if(item is TreeViewDashboardItem) {
				TreeViewDashboardItem treeView = (TreeViewDashboardItem)item;
				return FillFilterElement(new TreeViewDashboardItemViewModel { TreeViewType = treeView.TreeViewType, AutoExpandNodes = treeView.AutoExpandNodes }, treeView);
			}
			if(item is RangeFilterDashboardItem)
				return CreateRangeFilter((RangeFilterDashboardItem)item);
			if(item is TreemapDashboardItem)
				return CreateTreemap((TreemapDashboardItem)item, context);
			if(item is PivotDashboardItem)
				return CreatePivot((PivotDashboardItem)item);
			if(item is BoundImageDashboardItem)
				return CreateBoundImage((BoundImageDashboardItem)item);
			if(item is ImageDashboardItem)
				return CreateImage((ImageDashboardItem)item);
			if(item is TextBoxDashboardItem)
				return new TextBoxDashboardItemViewModel { Base64Rtf = Convert.ToBase64String(Encoding.ASCII.GetBytes(((TextBoxDashboardItem)item).Rtf ?? @"{\rtf1}")) };
			if(item is ChoroplethMapDashboardItem)
				return CreateChoroplethMap((ChoroplethMapDashboardItem)item);
			if(item is GeoPointMapDashboardItem) {
				GeoPointMapDashboardItem geoPoint = (GeoPointMapDashboardItem)item;
				return FillGeoPointMap(new GeoPointMapDashboardItemViewModel { ValueId = Id(geoPoint.Value) }, geoPoint);
			}
			if(item is BubbleMapDashboardItem)
				return CreateBubbleMap((BubbleMapDashboardItem)item);
			if(item is PieMapDashboardItem)
				return CreatePieMap((PieMapDashboardItem)item);
			return new DashboardItemViewModel();
		}
		static string Id(DataItem dataItem) {
			return dataItem != null ? dataItem.UniqueId : null;
		}
		static string Innermost(IList<Dimension> dimensions) {
			return dimensions.Count > 0 ? dimensions[dimensions.Count - 1].UniqueId : null;
		}
		static ChartSelectionModeViewModel GetSelectionMode(ChartDashboardItemBase item) {
			if(item.MasterFilterMode == DashboardItemMasterFilterMode.None && !item.IsDrillDownEnabled)
				return ChartSelectionModeViewModel.None;
			switch(item.InteractivityOptions.TargetDimensions) {
				case TargetDimensions.Series:
					return ChartSelectionModeViewModel.Series;
				case TargetDimensions.Points:
					return ChartSelectionModeViewModel.Points;
				default:
					return ChartSelectionModeViewModel.Argument;
			}
		}
		static ContentDescriptionViewModel CreateContentDescription(ContentArrangementMode mode, int lineCount, ItemViewModelContext context, IElementContainer elementContainer = null) {
			bool elementSelectionEnabled = elementContainer != null && elementContainer.ElementSelectionEnabled;
			return new ContentDescriptionViewModel { ArrangementMode = mode, LineCount = Math.Max(1, lineCount), ElementSelectionEnabled = elementSelectionEnabled, SelectedElementIndex = context.SelectedElementIndex };
		}

		static GridDashboardItemViewModel CreateGrid(GridDashboardItem item, ItemViewModelContext context) {
			GridDashboardItemViewModel viewModel = new GridDashboardItemViewModel { WordWrap = item.WordWrap, ColumnWidthMode = item.ColumnWidthMode };
			foreach(Dimension dimension in item.ApplyDrillDown(item.Dimensions, context.DrillDownLevel))
				viewModel.Columns.Add(new GridColumnViewModel { DataId = dimension.UniqueId, DataAttributeId = dimension.UniqueId, ColumnType = GridColumnType.Dimension, DisplayMode = GridColumnDisplayMode.Value });
			foreach(Measure measure in item.Measures)
				viewModel.Columns.Add(new GridColumnViewModel { DataId = measure.UniqueId, ColumnType = GridColumnType.Measure, DisplayMode = GridColumnDisplayMode.Value });
			GridColumnsHelper.AddColumns(item, viewModel);
			return viewModel;
		}

		static ChartArgumentViewModel CreateArgument(ChartArgumentViewModel argument, IList<Dimension> arguments) {
			argument.SummaryArgumentMember = Innermost(arguments);
			argument.Type = ChartArgumentType.Categorical;
			argument.AxisXLabelFormat = arguments.Count > 0 ? arguments[arguments.Count - 1].CreateValueFormatViewModel() : new ValueFormatViewModel();
			return argument;
		}
		/// <summary>
		/// The argument's type follows the values of its column in the source: dates give DateTime,
		/// numbers Numerical, anything else (or no values) Categorical.
		/// </summary>
		internal static void SetArgumentType(ChartDashboardItemBaseViewModel viewModel, DataDashboardItem item, IEnumerable<IDictionary<string, object>> rows) {
			ChartArgumentViewModel argument = viewModel != null ? viewModel.Argument : null;
			Dimension dimension = argument != null ? item.GetDimensions().FirstOrDefault(d => d.UniqueId == argument.SummaryArgumentMember) : null;
			if(dimension == null)
				return;
			List<object> values = rows.Select(row => DataRecordSet.GetField(row, dimension.DataMember)).Where(value => value != null && !(value is DBNull)).ToList();
			if(values.Count > 0 && values.All(value => value is DateTime))
				argument.Type = ChartArgumentType.DateTime;
			else if(values.Count > 0 && values.All(FormatterBase.IsNumeric))
				argument.Type = ChartArgumentType.Numerical;
		}
		static ChartSeriesTemplateViewModel CreateSeriesTemplate(string name, ChartSeriesViewModelType seriesType, params string[] dataMembers) {
			return new ChartSeriesTemplateViewModel {
				Name = name,
				SeriesType = seriesType,
				DataMembers = dataMembers,
				PointLabel = new PointLabelViewModel { ContentType = PointLabelContentTypeEx.None, ShowPointLabels = false, Position = PointLabelPosition.Outside, OverlappingMode = PointLabelOverlappingMode.Hide },
				ShowPointMarkers = seriesType == ChartSeriesViewModelType.Point || seriesType == ChartSeriesViewModelType.Bubble
			};
		}
		static void FillChartBase(ChartDashboardItemViewModel viewModel, ChartDashboardItemBase item, ItemViewModelContext context) {
			viewModel.Argument = CreateArgument(new ChartArgumentViewModel(), item.ApplyDrillDown(item.Arguments, context.DrillDownLevel));
			viewModel.SummarySeriesMember = Innermost(item.ApplyDrillDown(item.SeriesDimensions, context.DrillDownLevel));
			viewModel.SelectionMode = GetSelectionMode(item);
			viewModel.AxisX = new ChartAxisXViewModel { Visible = true, Title = string.Join(", ", item.Arguments.Select(d => d.DisplayName)) };
			// The legend here is always outside at top right and only its visibility is changed
			// later, from ShowLegend; in the product, the chart item's Legend settings
			// (visibility, inside or outside the diagram, and both positions) fill this view
			// model.
			viewModel.Legend = new ChartLegendViewModel { Visible = true, IsInsideDiagram = false, OutsidePosition = ChartLegendOutsidePosition.TopRightVertical, InsidePosition = ChartLegendInsidePosition.TopRightVertical };
		}
		static ChartDashboardItemViewModel CreateChart(ChartDashboardItem item, ItemViewModelContext context) {
			ChartDashboardItemViewModel viewModel = new ChartDashboardItemViewModel { Rotated = item.Rotated };
			FillChartBase(viewModel, item, context);
			viewModel.Legend.Visible = item.ShowLegend;
			ChartPaneViewModel pane = new ChartPaneViewModel {
				Name = "Pane 1",
				PrimaryAxisY = new ChartAxisViewModel { Visible = true, Title = string.Join(", ", item.Values.Select(m => m.DisplayName)), LogarithmicBase = 10 },
				SpecifySeriesTitlesWithSeriesName = item.SeriesDimensions.Count > 0 && item.Values.Count > 1
			};
			foreach(Measure measure in item.Values)
				pane.SeriesTemplates.Add(CreateSeriesTemplate(measure.DisplayName, item.SeriesType, measure.UniqueId));
			viewModel.Panes.Add(pane);
			return viewModel;
		}
		static ScatterChartDashboardItemViewModel CreateScatterChart(ScatterChartDashboardItem item, ItemViewModelContext context) {
			ScatterChartDashboardItemViewModel viewModel = new ScatterChartDashboardItemViewModel {
				AxisXDataMember = Id(item.AxisXMeasure),
				AxisYDataMember = Id(item.AxisYMeasure),
				WeightDataMember = Id(item.Weight)
			};
			FillChartBase(viewModel, item, context);
			viewModel.SummarySeriesMember = null;
			viewModel.AxisX.Title = item.AxisXMeasure != null ? item.AxisXMeasure.DisplayName : null;
			ChartPaneViewModel pane = new ChartPaneViewModel {
				Name = "Pane 1",
				PrimaryAxisY = new ChartAxisViewModel { Visible = true, Title = item.AxisYMeasure != null ? item.AxisYMeasure.DisplayName : null, LogarithmicBase = 10 }
			};
			if(item.AxisYMeasure != null) {
				if(item.Weight != null)
					pane.SeriesTemplates.Add(CreateSeriesTemplate(item.AxisYMeasure.DisplayName, ChartSeriesViewModelType.Bubble, item.AxisYMeasure.UniqueId, item.Weight.UniqueId));
				else
					pane.SeriesTemplates.Add(CreateSeriesTemplate(item.AxisYMeasure.DisplayName, ChartSeriesViewModelType.Point, item.AxisYMeasure.UniqueId));
			}
			viewModel.Panes.Add(pane);
			return viewModel;
		}
		static PieDashboardItemViewModel CreatePie(PieDashboardItem item, ItemViewModelContext context) {
			IList<Dimension> arguments = item.ApplyDrillDown(item.Arguments, context.DrillDownLevel);
			return new PieDashboardItemViewModel {
				Argument = CreateArgument(new ChartArgumentViewModel(), arguments),
				SummarySeriesMember = Innermost(item.ApplyDrillDown(item.SeriesDimensions, context.DrillDownLevel)),
				SelectionMode = GetSelectionMode(item),
				ValueDataMembers = item.Values.Select(m => m.UniqueId).ToArray(),
				ProvideValuesAsArguments = arguments.Count == 0,
				LabelContentType = item.LabelContentType,
				TooltipContentType = item.TooltipContentType,
				LabelPosition = PointLabelPosition.Outside,
				PieType = item.PieType,
				ShowPieCaptions = true,
				PercentFormatViewModel = new NumericFormatViewModel(NumericFormatType.Percent, 2, DataItemNumericUnit.Ones, false, false, 0, null),
				ContentDescription = CreateContentDescription(ContentArrangementMode.Auto, 3, context, item.ElementContainer)
			};
		}
		/// <summary>
		/// A card shows its title, its value with the delta indicator and, with a target, the
		/// target and the variations; the subtitle names the card's series values.
		/// </summary>
		static CardDashboardItemViewModel CreateCard(CardDashboardItem item, ItemViewModelContext context) {
			CardDashboardItemViewModel viewModel = new CardDashboardItemViewModel { ContentDescription = CreateContentDescription(item.ContentArrangementMode, item.ContentLineCount, context) };
			foreach(Card card in item.Cards) {
				CardLayoutViewModel layout = new CardLayoutViewModel { MinWidth = 150 };
				layout.Rows.Add(CreateCardRow(CardVerticalAlignment.Top, new RowElementViewModel { Id = card.UniqueId + "_Title", Type = CardRowElementType.Title, FontSize = 12, PredefinedColor = CardPredefinedColor.Primary }));
				layout.Rows.Add(CreateCardRow(CardVerticalAlignment.Top, new RowElementViewModel { Id = card.UniqueId + "_Subtitle", Type = CardRowElementType.Subtitle, FontSize = 10, PredefinedColor = CardPredefinedColor.Neutral }));
				CardRowViewModel valueRow = CreateCardRow(CardVerticalAlignment.Center, new RowElementViewModel { Id = card.UniqueId + "_Value", Type = CardRowElementType.Value, FontSize = 20, PredefinedColor = CardPredefinedColor.Primary });
				if(card.TargetValue != null) {
					valueRow.Elements.Add(new RowElementViewModel { Id = card.UniqueId + "_Indicator", Type = CardRowElementType.Indicator, HAlignment = CardHorizontalAlignment.Right, IndicatorWidthRatio = 1, PredefinedColor = CardPredefinedColor.Variation });
					layout.Rows.Add(valueRow);
					layout.Rows.Add(CreateCardRow(CardVerticalAlignment.Bottom,
						new RowElementViewModel { Id = card.UniqueId + "_AbsoluteVariation", Type = CardRowElementType.AbsoluteVariation, FontSize = 10, PredefinedColor = CardPredefinedColor.Variation },
						new RowElementViewModel { Id = card.UniqueId + "_PercentVariation", Type = CardRowElementType.PercentVariation, FontSize = 10, HAlignment = CardHorizontalAlignment.Right, PredefinedColor = CardPredefinedColor.Variation }));
					layout.Rows.Add(CreateCardRow(CardVerticalAlignment.Bottom,
						new RowElementViewModel { Id = card.UniqueId + "_Target", Type = CardRowElementType.Target, FontSize = 10, PredefinedColor = CardPredefinedColor.Neutral }));
				}
				else
					layout.Rows.Add(valueRow);
				viewModel.Cards.Add(new CardViewModel { ID = card.UniqueId, Title = card.DisplayName, DeltaId = card.UniqueId, Layout = layout });
			}
			return viewModel;
		}
		static CardRowViewModel CreateCardRow(CardVerticalAlignment alignment, params RowElementViewModel[] elements) {
			CardRowViewModel row = new CardRowViewModel { VAlignment = alignment };
			row.Elements.AddRange(elements);
			return row;
		}
		static GaugeDashboardItemViewModel CreateGauge(GaugeDashboardItem item, ItemViewModelContext context) {
			GaugeDashboardItemViewModel viewModel = new GaugeDashboardItemViewModel {
				ShowGaugeCaptions = item.ShowGaugeCaptions,
				ViewType = item.ViewType,
				ContentDescription = CreateContentDescription(item.ContentArrangementMode, item.ContentLineCount, context)
			};
			foreach(Gauge gauge in item.Gauges)
				viewModel.Gauges.Add(new GaugeViewModel { ID = gauge.UniqueId, Title = gauge.DisplayName, DeltaId = gauge.UniqueId, Minimum = gauge.Minimum, Maximum = gauge.Maximum });
			return viewModel;
		}
		static FilterElementDashboardItemViewModel FillFilterElement(FilterElementDashboardItemViewModel viewModel, FilterElementDashboardItem item) {
			viewModel.ShowAllValue = item.ActualShowAllValue;
			viewModel.EnableSearch = item.EnableSearch;
			return viewModel;
		}
		static RangeFilterDashboardItemViewModel CreateRangeFilter(RangeFilterDashboardItem item) {
			List<Dimension> arguments = item.Argument != null ? new List<Dimension> { item.Argument } : new List<Dimension>();
			RangeFilterDashboardItemViewModel viewModel = new RangeFilterDashboardItemViewModel {
				SummarySeriesMember = Innermost(item.SeriesDimensions),
				SelectionMode = ChartSelectionModeViewModel.Argument,
				IsReady = item.Argument != null,
				SupportDateTimePeriods = false
			};
			viewModel.Argument = (RangeFilterArgumentViewModel)CreateArgument(new RangeFilterArgumentViewModel(), arguments);
			foreach(Measure measure in item.Values)
				viewModel.SeriesTemplates.Add(CreateSeriesTemplate(measure.DisplayName, item.SeriesType, measure.UniqueId));
			return viewModel;
		}
		static TreemapDashboardItemViewModel CreateTreemap(TreemapDashboardItem item, ItemViewModelContext context) {
			// The layout direction here is always top-left to bottom-right; in the product, the
			// treemap item's LayoutDirection setting decides it.
			TreemapDashboardItemViewModel viewModel = new TreemapDashboardItemViewModel { LayoutAlgorithm = item.LayoutAlgorithm, LayoutDirection = DashboardTreemapLayoutDirection.TopLeftToBottomRight };
			foreach(Measure measure in item.Values)
				viewModel.Values.Add(measure.UniqueId);
			return viewModel;
		}
		static PivotDashboardItemViewModel CreatePivot(PivotDashboardItem item) {
			// Every total and grand total is switched on here and values always go to columns,
			// whatever the item holds; in the product, the pivot item's ShowColumnTotals,
			// ShowRowTotals, ShowColumnGrandTotals, ShowRowGrandTotals and ValuesPosition settings
			// decide these.
			PivotDashboardItemViewModel viewModel = new PivotDashboardItemViewModel {
				ShowColumnTotals = true,
				ShowRowTotals = true,
				ShowColumnGrandTotals = true,
				ShowRowGrandTotals = true,
				ValuesPosition = PivotValuesPosition.Columns
			};
			foreach(Dimension dimension in item.Columns)
				viewModel.Columns.Add(new PivotColumnViewModel(dimension.DisplayName, dimension.CreateValueFormatViewModel(), dimension.UniqueId) { ShowValues = true, ShowTotals = true, ShowGrandTotals = true });
			foreach(Dimension dimension in item.Rows)
				viewModel.Rows.Add(new PivotColumnViewModel(dimension.DisplayName, dimension.CreateValueFormatViewModel(), dimension.UniqueId) { ShowValues = true, ShowTotals = true, ShowGrandTotals = true });
			foreach(Measure measure in item.Values)
				viewModel.Values.Add(new PivotColumnViewModel(measure.DisplayName, measure.CreateValueFormatViewModel(), measure.UniqueId) { ShowValues = true, ShowTotals = true, ShowGrandTotals = true });
			return viewModel;
		}
		static BoundImageDashboardItemViewModel CreateBoundImage(BoundImageDashboardItem item) {
			return new BoundImageDashboardItemViewModel {
				ImageDimensionId = Id(item.ImageDimension),
				DataBindingMode = item.DataBindingMode,
				UriPattern = item.UriPattern,
				DefaultImageBase64String = item.DefaultImageBase64 ?? string.Empty,
				SizeMode = item.SizeMode,
				HorizontalAlignment = item.HorizontalAlignment,
				VerticalAlignment = item.VerticalAlignment
			};
		}
		static ImageDashboardItemViewModel CreateImage(ImageDashboardItem item) {
			return new ImageDashboardItemViewModel {
				ImageViewModel = new DashboardImageViewModel { SourceBase64String = item.ImageBase64, Url = item.Url },
				SizeMode = item.SizeMode,
				HorizontalAlignment = item.HorizontalAlignment,
				VerticalAlignment = item.VerticalAlignment
			};
		}
		static T FillMap<T>(T viewModel, MapDashboardItem item) where T : MapDashboardItemViewModel {
			viewModel.LockNavigation = item.LockNavigation;
			viewModel.MapItems = item.MapItems.ToArray();
			viewModel.ShapeTitleAttributeName = item.ShapeTitleAttributeName;
			viewModel.Viewport = CreateViewport(item.MapItems);
			return viewModel;
		}
		/// <summary>
		/// The area that takes in every point of the shapes; the whole world without shapes.
		/// </summary>
		static MapViewportState CreateViewport(IList<DevExpress.Dashboard.Model.MapShapeItem> shapes) {
			List<double[]> points = new List<double[]>();
			foreach(DevExpress.Dashboard.Model.MapShapeItem shape in shapes) {
				DevExpress.Dashboard.Model.MapShapeDot dot = shape as DevExpress.Dashboard.Model.MapShapeDot;
				if(dot != null)
					points.Add(new[] { dot.Latitude, dot.Longitude });
				DevExpress.Dashboard.Model.MapShapePath path = shape as DevExpress.Dashboard.Model.MapShapePath;
				if(path != null)
					foreach(DevExpress.Dashboard.Model.MapShapeSegment segment in path.Segments)
						points.AddRange(segment.Points.Select(p => new[] { p.Latitude, p.Longitude }));
			}
			if(points.Count == 0)
				return new MapViewportState { TopLatitude = 90, BottomLatitude = -90, LeftLongitude = -180, RightLongitude = 180, CreateViewerPaddings = true };
			double top = points.Max(p => p[0]), bottom = points.Min(p => p[0]), left = points.Min(p => p[1]), right = points.Max(p => p[1]);
			return new MapViewportState { TopLatitude = top, BottomLatitude = bottom, LeftLongitude = left, RightLongitude = right, CenterPointLatitude = (top + bottom) / 2, CenterPointLongitude = (left + right) / 2, CreateViewerPaddings = true };
		}
		static void AddTooltipMeasures(MapDashboardItemViewModel viewModel, IEnumerable<Measure> measures) {
			foreach(Measure measure in measures)
				viewModel.TooltipMeasures.Add(new TooltipDataItemViewModel { DataId = measure.UniqueId, Caption = measure.DisplayName });
		}
		static ChoroplethMapDashboardItemViewModel CreateChoroplethMap(ChoroplethMapDashboardItem item) {
			ChoroplethMapDashboardItemViewModel viewModel = FillMap(new ChoroplethMapDashboardItemViewModel {
				AttributeDimensionId = Id(item.AttributeDimension),
				Legend = new MapLegendViewModel { Visible = true, Orientation = MapLegendOrientation.Vertical, Position = MapLegendPosition.TopRight },
				ToolTipAttributeName = item.AttributeName
			}, item);
			Measure value = item.Values.FirstOrDefault();
			if(value != null)
				viewModel.ChoroplethColorizer = new MapValueColorizerViewModel { AttributeName = item.AttributeName, ValueId = value.UniqueId, ValueName = value.DisplayName, Colorizer = new MapColorizerViewModel { RangeStops = new List<double> { 0, 20, 40, 60, 80 }, UsePercentRangeStops = true } };
			AddTooltipMeasures(viewModel, item.Values.Skip(1));
			return viewModel;
		}
		static T FillGeoPointMap<T>(T viewModel, GeoPointMapDashboardItemBase item) where T : GeoPointMapDashboardItemViewModelBase {
			FillMap(viewModel, item);
			viewModel.LatitudeDataId = Id(item.Latitude);
			viewModel.LongitudeDataId = Id(item.Longitude);
			viewModel.EnableClustering = item.EnableClustering;
			return viewModel;
		}
		static BubbleMapDashboardItemViewModel CreateBubbleMap(BubbleMapDashboardItem item) {
			return FillGeoPointMap(new BubbleMapDashboardItemViewModel {
				WeightId = Id(item.Weight),
				ColorId = Id(item.Color),
				Colorizer = new MapColorizerViewModel { RangeStops = new List<double> { 0, 20, 40, 60, 80 }, UsePercentRangeStops = true },
				ColorLegend = new MapLegendViewModel { Visible = item.Color != null, Orientation = MapLegendOrientation.Vertical, Position = MapLegendPosition.TopRight },
				WeightedLegend = new MapWeightedLegendViewModel { Visible = item.Weight != null, Position = MapLegendPosition.BottomRight, Type = WeightedLegendType.Linear }
			}, item);
		}
		static PieMapDashboardItemViewModel CreatePieMap(PieMapDashboardItem item) {
			PieMapDashboardItemViewModel viewModel = FillGeoPointMap(new PieMapDashboardItemViewModel {
				ArgumentDataId = Id(item.Argument),
				IsWeighted = item.IsWeighted,
				ColorLegend = new MapLegendViewModel { Visible = true, Orientation = MapLegendOrientation.Vertical, Position = MapLegendPosition.TopRight },
				WeightedLegend = new MapWeightedLegendViewModel { Visible = item.IsWeighted, Position = MapLegendPosition.BottomRight, Type = WeightedLegendType.Linear }
			}, item);
			foreach(Measure measure in item.Values)
				viewModel.Values.Add(new TooltipDataItemViewModel { DataId = measure.UniqueId, Caption = measure.DisplayName });
			return viewModel;
		}
	}
}
