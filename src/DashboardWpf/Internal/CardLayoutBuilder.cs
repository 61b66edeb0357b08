/*
 * Builds a card's WPF visual tree from its row layout model. The constructor copies data and
 * layout from the grid's data context onto the behavior, clears the grid and lays out each row.
 * Rows go into one of up to three stacked panels by vertical alignment. Each row element becomes a
 * ContentControl that is sized, styled and coloured from the model, then given content and a
 * template binding. Content comes from the card data looked up by element id; templates and
 * brushes come from the behavior, which every method reaches through the Behavior property.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.Mvvm.Native;
using DevExpress.DashboardCommon.Viewer;
using System.Windows.Markup;
using System.Windows.Media.TextFormatting;
using DevExpress.DashboardXpf.Internal;
using IndicatorType = DevExpress.DashboardCommon.IndicatorType;

namespace DevExpress.DashboardWpf.Internal {
	public class CardLayoutBuilder {
		private CardLayoutBehavior Behavior { get; set; }
		StackPanel topPanel, centerPanel, bottomPanel;
		Grid Grid { get { return Behavior.Grid; } }
		/// <summary>
		/// Null when the behavior's data is not a CardLayoutData; the lookups in SelectData and
		/// PrepareContainer rely on it being set.
		/// </summary>
		CardLayoutData Data { get { return Behavior.Data as CardLayoutData; } }
		/// <summary>
		/// Converts points to device-independent pixels at 96 per inch: 96/72 is about 1.333, so a
		/// 12 pt font becomes 16 px.
		/// </summary>
		double pointToPixel =  (double)96/72;
		public CardLayoutBuilder(CardLayoutBehavior behavior) {
			Behavior = behavior;
			// When the grid's data context is a CardLayoutDataXpf, its data and card model replace
			// what the behavior held; otherwise the behavior's current Data and Layout are used as
			// they are.
			CardLayoutDataXpf data = behavior.Grid.DataContext as CardLayoutDataXpf;
			if (data != null) {
				behavior.Data = data.Data;
				behavior.Layout = data.Data.CardModel;
			}
			// Existing children are removed before building, so a rebuild starts from an empty set
			// of children; row definitions are not touched here.
			Grid.Children.Clear();
			var layoutModel = behavior.Layout as CardLayoutViewModel;
			// The tree is built only when the layout is a CardLayoutViewModel.
			layoutModel.Do((x) => {
				BuildVisualTree(x);	
			});
		}
		private void BuildVisualTree(CardLayoutViewModel layout) {
			if(Grid == null || layout == null)
				return;
			// MaxWidth is applied only when the model sets one; otherwise the grid keeps its own
			// value.
			Grid.MinWidth = layout.MinWidth;
			if(layout.MaxWidth != null) 
				Grid.MaxWidth = layout.MaxWidth.Value;
			for (int i = 0; i < layout.Rows.Count; i++)
			{
				// Rows keep their model order within each alignment panel, but a Top row listed
				// after a Center row still appears above it.
				var panel = GetPanelByVAlignment(layout.Rows[i].VAlignment);
				panel.Children.Add(BuildRow(layout.Rows[i]));
			}
		}

		private FrameworkElement BuildRow(CardRowViewModel row) {
			// A single element is returned without a wrapper. With several, each is docked in
			// order inside a DockPanel, whose last child fills the remaining width by default.
			if(row.Elements.Count == 1) {
				return GetContainer(row.Elements[0]);
			}
			else {
				var panel = new DockPanel();
				row.Elements.ForEach(x =>
				{
					FrameworkElement container = GetContainer(x);
					panel.Children.Add(container);
				});
				if(row.Indent != 0)
					throw new NotImplementedException();
				return panel;
			}
		}
		/// <summary>
		/// The container is sized and styled first; LinkContainer then sets its content and
		/// template binding.
		/// </summary>
		protected virtual FrameworkElement GetContainer(RowElementViewModel elementModel) {
			var element = CreateContainer(elementModel);
			PrepareContainer(element, elementModel);
			LinkContainer(elementModel, element);
			return element;
		}
		private void LinkContainer(RowElementViewModel elementModel, FrameworkElement element) {
			(element as ContentControl).Do(x =>
			{
				// Null content, as for an indicator of type None, leaves the container empty and
				// without a template binding.
				x.Content = SelectData(element, elementModel);
				if (x.Content != null)
				{
					// The path is resolved against the source from GetBindingSource, so a Value
					// element binds to the behavior's ActualValueTemplate property while an
					// indicator binds through its own Content.
					x.SetBinding(ContentControl.ContentTemplateProperty, new Binding(GetTemplatePropertyPath(elementModel.Type)) { Source = GetBindingSource(elementModel, element) });
				}
			});
		}
		private object GetBindingSource(RowElementViewModel elementModel, FrameworkElement element) {
			// Indicators bind to their own container, so the path Content.ActualTemplate reaches
			// the IndicatorInfo template chosen in SelectData; every other type binds to the
			// behavior.
			if (elementModel.Type == CardRowElementType.Indicator)
				return element;
			return Behavior;
		}
		/// <summary>
		/// Panels are created on first use and then reused. Each new panel adds one row definition
		/// and takes grid row 0, 1 or 2 for Top, Center or any other alignment.
		/// </summary>
		StackPanel GetPanelByVAlignment(CardVerticalAlignment vAlignment) {
			if (vAlignment == CardVerticalAlignment.Top) {
				if(topPanel == null) {

					topPanel = new StackPanel();
					topPanel.VerticalAlignment = VerticalAlignment.Top;
					Behavior.Grid.Children.Add(topPanel);
					topPanel.SetValue(Grid.RowProperty, 0);
					Behavior.Grid.RowDefinitions.Add(new RowDefinition());
				}
				return topPanel;
			}
			else if (vAlignment == CardVerticalAlignment.Center) {
				if(centerPanel == null) {
					centerPanel = new StackPanel();
					centerPanel.VerticalAlignment = VerticalAlignment.Center;
					Grid.Children.Add(centerPanel);
					centerPanel.SetValue(Grid.RowProperty, 1);
					Grid.RowDefinitions.Add(new RowDefinition());
				}
				return centerPanel;
			}
			else {
				if(bottomPanel == null) {
					bottomPanel = new StackPanel();
					bottomPanel.VerticalAlignment = VerticalAlignment.Bottom;
					bottomPanel.SetValue(Grid.RowProperty, 2);
					Grid.RowDefinitions.Add(new RowDefinition());
					Grid.Children.Add(bottomPanel);
				}
				return bottomPanel;
			}
		}
		FrameworkElement CreateContainer(RowElementViewModel element) {
			return new ContentControl()
			{
				Focusable = false,
				HorizontalAlignment = HorizontalAlignment.Stretch,
				HorizontalContentAlignment = HorizontalAlignment.Stretch
			};
		}
		/// <summary>
		/// Indicators are wrapped in an IndicatorInfo that carries the template for their arrow or
		/// warning type; other element types get the raw tuple as content.
		/// </summary>
		protected virtual object SelectData(FrameworkElement container, RowElementViewModel element) {
			var data = Data.GetCardElementTuple(element.Id);
			if (element.Type == CardRowElementType.Indicator) {
				if (data.IndicatorType != IndicatorType.None) {
					return new IndicatorInfo(data, GetActualIndicatorTemplate(data.IndicatorType));
				}
				return null;
			}
			return data;
		}
		/// <summary>
		/// Types other than the three listed, including None, give no template.
		/// </summary>
		protected virtual DataTemplate GetActualIndicatorTemplate(IndicatorType type) {
			switch (type) {
				case IndicatorType.UpArrow:
					return Behavior.UpArrowIndicatorTemplate;
				case IndicatorType.DownArrow:
					return Behavior.DownArrowIndicatorTemplate;
				case IndicatorType.Warning:
					return Behavior.WarningIndicatorTemplate;
				default:
					break;
			}
			return null;
		}
		/// <summary>
		/// Returns the name of a behavior dependency property to bind ContentTemplate to; unknown
		/// types fall back to the title template.
		/// </summary>
		private string GetTemplatePropertyPath(CardRowElementType type) {
			switch(type) {
				case CardRowElementType.Value:
					return CardLayoutBehavior.ActualValueTemplateProperty.Name;
				case CardRowElementType.Indicator:
					// This path is relative to the indicator's own container and resolves to
					// IndicatorInfo.ActualTemplate.
					return "Content.ActualTemplate";
				case CardRowElementType.Title:
					return CardLayoutBehavior.TitleTemplateProperty.Name;
				case CardRowElementType.Subtitle:
					return CardLayoutBehavior.SubtitleTemplateProperty.Name;
				case CardRowElementType.PercentVariation:
					return CardLayoutBehavior.PercentVariationTemplateProperty.Name;
				case CardRowElementType.AbsoluteVariation:
					return CardLayoutBehavior.AbsoluteVariationTemplateProperty.Name;
				case CardRowElementType.Sparkline:
					return CardLayoutBehavior.SparklineTemplateProperty.Name;
				default:
					return CardLayoutBehavior.TitleTemplateProperty.Name;
			}
		}
		private FrameworkElement PrepareContainer(FrameworkElement element, RowElementViewModel model) {
			element.HorizontalAlignment = GetHorizontalAlignment(element, model);
			// A size of zero keeps automatic sizing. Width is set only when the ratio is nonzero:
			// for example, size 20 and ratio 1.5 give a height of 20 and a width of 30.
			if (model.Size != 0) {
				double size = model.Size;
				element.Height = size;
				if (model.IndicatorWidthRatio != 0) {
					element.Width = size * model.IndicatorWidthRatio;
				}
			}
			(element as ContentControl).Do(x => {
				if (model.FontSize != null) {
					// FontSize is stored in points, so 9 pt becomes 12 px.
					x.FontSize = (double)model.FontSize * pointToPixel;
				}
				if (model.FontFamily != null) {
					x.FontFamily = new FontFamily(model.FontFamily);
				}
				// Each style flag is mapped on its own, so combined bold and italic gives both.
				var style = GetFontStyle(model.FontStyle);
				x.FontStyle = style.HasFlag(System.Drawing.FontStyle.Italic) ? System.Windows.FontStyles.Italic : FontStyles.Normal;
				x.FontWeight = style.HasFlag(System.Drawing.FontStyle.Bold) ? System.Windows.FontWeights.Bold : FontWeights.Normal;
				// This is the same lookup SelectData makes, used here for the indicator type and
				// the good or bad state that variation colouring needs.
				var tuple = Data.GetCardElementTuple(model.Id);
				x.Foreground = GetForeground(model, tuple.IndicatorType, tuple.IsGood);
			});
			return element;
		}
		protected HorizontalAlignment GetHorizontalAlignment(FrameworkElement element, RowElementViewModel model) {
			if (model.HAlignment == CardHorizontalAlignment.Center) {
				return HorizontalAlignment.Center;
			}
			else if (model.HAlignment == CardHorizontalAlignment.Left && model.Type != CardRowElementType.Sparkline) {
				return HorizontalAlignment.Left;
			}
			else if (model.HAlignment == CardHorizontalAlignment.Right)
				return HorizontalAlignment.Right;
			return HorizontalAlignment.Stretch;
		}
		protected System.Drawing.FontStyle GetFontStyle(byte fontStyle) {
			// Treats the byte as System.Drawing.FontStyle flags, so 1 is Bold, 2 is Italic and 3
			// is both.
			return (System.Drawing.FontStyle)Enum.ToObject(typeof(System.Drawing.FontStyle), fontStyle);
		}
		/// <summary>
		/// A predefined colour takes precedence, then an explicit ARGB colour, then variation
		/// colouring for indicators, then the main text brush. For example, Variation with a down
		/// arrow and isGood true gives GoodForeground.
		/// </summary>
		Brush GetForeground(RowElementViewModel model, IndicatorType indicatorType, bool isGood) {
			var color = model.Color;
			var predefinedColor = model.PredefinedColor;
			switch (predefinedColor) {
				case CardPredefinedColor.Primary:
					return Behavior.MainTextForeground;
				case CardPredefinedColor.Good:
					return Behavior.GoodForeground;
				case CardPredefinedColor.Bad:
					return Behavior.BadForeground;
				case CardPredefinedColor.Warning:
					return Behavior.WarningForeground;
				case CardPredefinedColor.Neutral:
					return Behavior.NeutralForeground;
				case CardPredefinedColor.Variation:
					return GetVariation(indicatorType, isGood);
				default:
					break;
			}
			if (color != null)
				return new SolidColorBrush(DevExpress.Xpf.Editors.Internal.WindowsFormsHelper.ConvertColor(System.Drawing.Color.FromArgb(color.Value)));
			if (model.Type == CardRowElementType.Indicator) return GetVariation(indicatorType, isGood);
			return Behavior.MainTextForeground;
		}
		/// <summary>
		/// Arrows are coloured by whether the change is good, not by its direction; warnings use
		/// the warning brush, and any other type is neutral.
		/// </summary>
		protected Brush GetVariation(IndicatorType indicatorType, bool isGood) {
			switch (indicatorType) {
				case IndicatorType.Warning:
					return Behavior.WarningForeground;
				case IndicatorType.UpArrow:
				case IndicatorType.DownArrow:
					return isGood ? Behavior.GoodForeground : Behavior.BadForeground;
				default:
					return Behavior.NeutralForeground;
			}
		}
	}
	/// <summary>
	/// Content for an indicator container: the card tuple plus the template that the container's
	/// binding path resolves to.
	/// </summary>
	public class IndicatorInfo {
		public IndicatorInfo(DevExpress.DashboardCommon.Viewer.CardElementTuple data, DataTemplate actualTemplate) {
			this.ActualTemplate = actualTemplate;
			Data = data;
		}
		public DevExpress.DashboardCommon.Viewer.CardElementTuple Data { get; private set; }
		public DataTemplate ActualTemplate { get; private set; }
	}
}
