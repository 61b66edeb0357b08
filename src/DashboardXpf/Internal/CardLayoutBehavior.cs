using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DevExpress.DashboardXpf.Internal {
	/// <summary>
	/// Builds a card inside a Grid. It is attached through the Behavior attached property; whenever
	/// it is attached or the grid's data context changes, a data context that is ICardLayoutData
	/// gets the behavior and fills the grid. The element templates are bound by property name, so
	/// changing them updates the card in place; indicator templates and brushes are read once per
	/// build, so changing them rebuilds the card.
	/// </summary>
	public class CardLayoutBehavior : DependencyObject {
		public static readonly DependencyProperty BehaviorProperty = DependencyProperty.RegisterAttached("Behavior", typeof(CardLayoutBehavior), typeof(CardLayoutBehavior),
			new PropertyMetadata(null, OnBehaviorChanged));
		public static readonly DependencyProperty ActualValueTemplateProperty = RegisterTemplate("ActualValueTemplate", false);
		public static readonly DependencyProperty TitleTemplateProperty = RegisterTemplate("TitleTemplate", false);
		public static readonly DependencyProperty SubtitleTemplateProperty = RegisterTemplate("SubtitleTemplate", false);
		public static readonly DependencyProperty PercentVariationTemplateProperty = RegisterTemplate("PercentVariationTemplate", false);
		public static readonly DependencyProperty AbsoluteVariationTemplateProperty = RegisterTemplate("AbsoluteVariationTemplate", false);
		public static readonly DependencyProperty SparklineTemplateProperty = RegisterTemplate("SparklineTemplate", false);
		public static readonly DependencyProperty UpArrowIndicatorTemplateProperty = RegisterTemplate("UpArrowIndicatorTemplate", true);
		public static readonly DependencyProperty DownArrowIndicatorTemplateProperty = RegisterTemplate("DownArrowIndicatorTemplate", true);
		public static readonly DependencyProperty WarningIndicatorTemplateProperty = RegisterTemplate("WarningIndicatorTemplate", true);
		public static readonly DependencyProperty MainTextForegroundProperty = RegisterBrush("MainTextForeground");
		public static readonly DependencyProperty GoodForegroundProperty = RegisterBrush("GoodForeground");
		public static readonly DependencyProperty BadForegroundProperty = RegisterBrush("BadForeground");
		public static readonly DependencyProperty WarningForegroundProperty = RegisterBrush("WarningForeground");
		public static readonly DependencyProperty NeutralForegroundProperty = RegisterBrush("NeutralForeground");

		static DependencyProperty RegisterTemplate(string name, bool rebuildOnChange) {
			return DependencyProperty.Register(name, typeof(DataTemplate), typeof(CardLayoutBehavior),
				rebuildOnChange ? new PropertyMetadata(null, OnBuildPropertyChanged) : new PropertyMetadata(null));
		}
		static DependencyProperty RegisterBrush(string name) {
			return DependencyProperty.Register(name, typeof(Brush), typeof(CardLayoutBehavior), new PropertyMetadata(null, OnBuildPropertyChanged));
		}
		public static CardLayoutBehavior GetBehavior(Grid grid) {
			return (CardLayoutBehavior)grid.GetValue(BehaviorProperty);
		}
		public static void SetBehavior(Grid grid, CardLayoutBehavior value) {
			grid.SetValue(BehaviorProperty, value);
		}
		static void OnBehaviorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			Grid grid = (Grid)d;
			CardLayoutBehavior oldBehavior = (CardLayoutBehavior)e.OldValue;
			CardLayoutBehavior newBehavior = (CardLayoutBehavior)e.NewValue;
			if(oldBehavior != null)
				oldBehavior.Detach();
			if(newBehavior != null)
				newBehavior.Attach(grid);
		}
		static void OnBuildPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			((CardLayoutBehavior)d).Build();
		}

		public DataTemplate ActualValueTemplate {
			get { return (DataTemplate)GetValue(ActualValueTemplateProperty); }
			set { SetValue(ActualValueTemplateProperty, value); }
		}
		public DataTemplate TitleTemplate {
			get { return (DataTemplate)GetValue(TitleTemplateProperty); }
			set { SetValue(TitleTemplateProperty, value); }
		}
		public DataTemplate SubtitleTemplate {
			get { return (DataTemplate)GetValue(SubtitleTemplateProperty); }
			set { SetValue(SubtitleTemplateProperty, value); }
		}
		public DataTemplate PercentVariationTemplate {
			get { return (DataTemplate)GetValue(PercentVariationTemplateProperty); }
			set { SetValue(PercentVariationTemplateProperty, value); }
		}
		public DataTemplate AbsoluteVariationTemplate {
			get { return (DataTemplate)GetValue(AbsoluteVariationTemplateProperty); }
			set { SetValue(AbsoluteVariationTemplateProperty, value); }
		}
		public DataTemplate SparklineTemplate {
			get { return (DataTemplate)GetValue(SparklineTemplateProperty); }
			set { SetValue(SparklineTemplateProperty, value); }
		}
		public DataTemplate UpArrowIndicatorTemplate {
			get { return (DataTemplate)GetValue(UpArrowIndicatorTemplateProperty); }
			set { SetValue(UpArrowIndicatorTemplateProperty, value); }
		}
		public DataTemplate DownArrowIndicatorTemplate {
			get { return (DataTemplate)GetValue(DownArrowIndicatorTemplateProperty); }
			set { SetValue(DownArrowIndicatorTemplateProperty, value); }
		}
		public DataTemplate WarningIndicatorTemplate {
			get { return (DataTemplate)GetValue(WarningIndicatorTemplateProperty); }
			set { SetValue(WarningIndicatorTemplateProperty, value); }
		}
		public Brush MainTextForeground {
			get { return (Brush)GetValue(MainTextForegroundProperty); }
			set { SetValue(MainTextForegroundProperty, value); }
		}
		public Brush GoodForeground {
			get { return (Brush)GetValue(GoodForegroundProperty); }
			set { SetValue(GoodForegroundProperty, value); }
		}
		public Brush BadForeground {
			get { return (Brush)GetValue(BadForegroundProperty); }
			set { SetValue(BadForegroundProperty, value); }
		}
		public Brush WarningForeground {
			get { return (Brush)GetValue(WarningForegroundProperty); }
			set { SetValue(WarningForegroundProperty, value); }
		}
		public Brush NeutralForeground {
			get { return (Brush)GetValue(NeutralForegroundProperty); }
			set { SetValue(NeutralForegroundProperty, value); }
		}
		/// <summary>
		/// The grid the behavior is attached to; null while detached.
		/// </summary>
		public Grid Grid { get; private set; }
		/// <summary>
		/// The card's layout data and layout model, filled in by the card while it is being built.
		/// </summary>
		public object Data { get; set; }
		public object Layout { get; set; }

		void Attach(Grid grid) {
			Grid = grid;
			grid.DataContextChanged += OnGridDataContextChanged;
			Build();
		}
		void Detach() {
			Grid.DataContextChanged -= OnGridDataContextChanged;
			Grid = null;
			Data = null;
			Layout = null;
		}
		void OnGridDataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
			Build();
		}
		/// <summary>
		/// Row definitions are dropped first, since a build adds one per vertical alignment it uses
		/// and would otherwise stack them on every rebuild. A data context that is not card data
		/// leaves the grid empty.
		/// </summary>
		void Build() {
			if(Grid == null)
				return;
			Grid.RowDefinitions.Clear();
			ICardLayoutData data = Grid.DataContext as ICardLayoutData;
			if(data == null) {
				Grid.Children.Clear();
				Data = null;
				Layout = null;
				return;
			}
			data.OnAttached(this);
		}
	}
}
