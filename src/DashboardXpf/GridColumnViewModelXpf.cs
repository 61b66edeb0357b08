/*
 * Adapts one grid column's settings for the grid control. It picks the cell editor and cell
 * template, builds delta images and brushes, sparkline styles and tooltip bindings, and names the
 * data fields for hyperlink cells. Per-row values come from the owning grid's Data, which the
 * delta and sparkline methods read as a GridDataTypedList, while the bar helpers cast the same
 * data to IBarInfoProvider. Field lookups use DataId, which falls back to the attribute id when
 * DataId is null.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using DevExpress.Data;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Native;
using DevExpress.DashboardCommon.Native.DashboardRestfulService;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.DashboardCommon.Viewer;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;

namespace DevExpress.DashboardXpf {
	public class GridColumnViewModelXpf: IGridColumnViewModel {
		/// <summary>
		/// Shared by CreateDeltaImage and CreateDeltaBrush to map a row's indicator type and good
		/// flag to an image and a text color.
		/// </summary>
		readonly DeltaInfo deltaInfo = new DeltaInfo();
		public GridColumnViewModelXpf(GridItemViewModelXpf gridViewModel, GridColumnViewModel columnViewModel) {
			GridViewModel = gridViewModel;
			ColumnViewModel = columnViewModel;
		}
		/// <summary>
		/// Requires the grid's data to implement IBarInfoProvider; the explicit cast throws if it
		/// does not.
		/// </summary>
		public decimal GetZeroPosition(string columnId) {
			return ((IBarInfoProvider)GridViewModel.Data).GetZeroPosition(columnId);
		}
		public decimal NormalizeValue(string columnId, object value) {
			return ((IBarInfoProvider)GridViewModel.Data).NormalizeValue(columnId, value);
		}
		public string DataId { get { return ColumnViewModel.DataId == null ? ColumnViewModel.DataAttributeId : ColumnViewModel.DataId; } }
		public GridItemViewModelXpf GridViewModel { get; private set; }
		public GridColumnViewModel ColumnViewModel { get; private set; }
		public bool IsHiddenColumn { get; set; }
		public BindingBase ToolTip { get; set; }
		/// <summary>
		/// Bar-only columns get a tooltip bound to the row's display-text field; for example, field
		/// Amount binds to DataContext.Amount plus the display-text postfix. Sparkline columns bind
		/// to their DataId plus the sparkline tooltip postfix, and this replaces the first binding
		/// when both apply.
		/// </summary>
		public void OnLoaded(GridColumn sender) {
			if(GridViewModel.IsBarOnlyColumn(sender.FieldName))
				sender.CellToolTipBinding = new Binding("DataContext." + sender.FieldName + GridMultiDimensionalDataSource.DisplayTextPostfix);
			var viewModel = (GridColumnViewModelXpf)sender.DataContext;
			if(viewModel.ColumnViewModel.ColumnType == GridColumnType.Sparkline)
				sender.CellToolTipBinding = new Binding("DataContext." + viewModel.DataId + XpfGridSparklineToolTipPD.PostFix);
		}
		public DevExpress.Xpf.Editors.Settings.BaseEditSettings CreateEditSettings() {
			// Bar columns get settings built on this instance, and image columns get image
			// settings. Every other mode uses text settings whose wrapping follows the grid's
			// WordWrap option.
			switch(ColumnViewModel.DisplayMode) {
				case GridColumnDisplayMode.Bar:
					return new BarEditSettings(this);
				case GridColumnDisplayMode.Image:
					return new ImageEditSettings();
				default:
					return new TextEditSettings() { TextWrapping = GridViewModel.ViewModel.WordWrap ? TextWrapping.Wrap : TextWrapping.NoWrap };
			}
		}
		public ImageSource CreateDeltaImage(int rowIndex) {
			var deltaValue = Data.GetDeltaValue(DataId, rowIndex);
			System.Drawing.Image image = deltaInfo.GetImage(deltaValue.IndicatorType, deltaValue.IsGood);
			// When there is no image for this indicator state, the method returns null instead of
			// converting.
			if(image == null)
				return null;
			return ImageHelper.CreateImageSource(image);
		}
		public System.Windows.Media.Brush CreateDeltaBrush(int rowIndex) {
			var deltaValue = Data.GetDeltaValue(DataId, rowIndex);
			System.Drawing.Color color = deltaInfo.GetTextColor(deltaValue.IndicatorType, deltaValue.IsGood, ColumnViewModel.IgnoreDeltaColor);
			// The color is copied channel by channel, alpha included, into a WPF brush.
			return new SolidColorBrush(System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B));
		}
		public SparklineStyleSettings CreateSparklineEditSettings() {
			SparklineStyleSettings settings = null;
			var options = ColumnViewModel.SparklineOptions;
			// Any view type other than Area, Bar or WinLoss falls back to a line style, so
			// settings is never null below.
			switch(options.ViewType) {
				case SparklineViewType.Area:
					settings = new AreaSparklineStyleSettings();
					break;
				case SparklineViewType.Bar:
					settings = new BarSparklineStyleSettings();
					break;
				case SparklineViewType.WinLoss:
					settings = new WinLossSparklineStyleSettings();
					break;
				default:
					settings = new LineSparklineStyleSettings();
					break;
			}
			// One option switches both the min and max highlights, and another switches both the
			// start and end highlights.
			settings.HighlightMinPoint = settings.HighlightMaxPoint = options.HighlightMinMaxPoints;
			settings.HighlightStartPoint = settings.HighlightEndPoint = options.HighlightStartEndPoints;
			return settings;
		}
		public DataTemplate SelectColumnTemplate(DataTemplate deltaTemplate, DataTemplate sparklineTemplate, DataTemplate startEndSparklineTemplate, DataTemplate hiddenColumnTemplate, DataTemplate hyperlinkColumnTemplate) {
			// The hidden flag is checked first and overrides the column type. A delta column gets
			// its template only in Delta display mode, and a hyperlink column only when it has a
			// DataId. Every other case returns null.
			if(IsHiddenColumn)
				return hiddenColumnTemplate;
			switch(ColumnViewModel.ColumnType) {
				case GridColumnType.Delta:
					if(ColumnViewModel.DisplayMode == GridColumnDisplayMode.Delta)
						return deltaTemplate;
					break;
				case GridColumnType.Sparkline:
					if(!ColumnViewModel.ShowStartEndValues)
						return sparklineTemplate;
					else
						return startEndSparklineTemplate;
				case GridColumnType.Hyperlink:
					if(ColumnViewModel.DataId != null)
						return hyperlinkColumnTemplate;
					break;
			} 
			return null;
		}
		public string GetSparklineTextValue(int rowIndex, bool isStartValue) {
			return Data.GetSparklineTextValue(DataId, rowIndex, isStartValue);
		}
		public Rectangle CalculateBounds(Rectangle targetBounds, decimal normalizedValue, decimal zeroValue, bool allowNegativeAxis) {
			return BarBoundsCalculator.CalculateBounds(targetBounds, normalizedValue, zeroValue, allowNegativeAxis);
		}
		public GridDataTypedList Data { get { return GridViewModel.Data as GridDataTypedList; } }
		public bool IgnoreDeltaColor { get { return ColumnViewModel.IgnoreDeltaColor; } }
		public bool AllowFiltering { get { return ColumnViewModel.ColumnType != GridColumnType.Sparkline; } }
		/// <summary>
		/// Unlike DataId, this also treats an empty id as missing. A DataId of Sales gives Sales
		/// plus the display-text postfix, while a missing one gives the raw DataAttributeId with no
		/// postfix.
		/// </summary>
		public string HyperlinkDisplayTextDataId {
			get {
				if(!string.IsNullOrEmpty(ColumnViewModel.DataId)) {
					return ColumnViewModel.DataId + GridMultiDimensionalDataSource.DisplayTextPostfix;
				}
				return ColumnViewModel.DataAttributeId;
			}
		}
		public string HyperlinkUrlDataId { get { return DataId + XpfGridHyperlinkPD.PostFix; } }
	}
}
