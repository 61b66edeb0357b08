// Stand-in for the vendor chart control (Xpf.Charts): only the members src/ calls.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DevExpress.Xpf.Charts {
	public class ChartControl : Control {
		/// <summary>
		/// Diagram is a plain property in this stub, so setting it neither displays the diagram nor
		/// makes it a child of the chart. In the real control it is a dependency property whose
		/// diagram the chart shows.
		/// </summary>
		public Diagram Diagram { get; set; }
		/// <summary>
		/// Hit testing needs the chart's layout, which this stand-in does not compute.
		/// </summary>
		public ChartHitInfo CalcHitInfo(Point point) {
			throw new NotImplementedException();
		}
	}
	public class Diagram : Control {
		readonly SeriesCollection series = new SeriesCollection();
		public SeriesCollection Series { get { return series; } }
	}
	public class ChartHitInfo {
		public SeriesPoint SeriesPoint { get; set; }
	}
	public class Series : Control {
		readonly SeriesPointCollection points = new SeriesPointCollection();
		public object DataSource { get; set; }
		public string ValueDataMember { get; set; }
		public SeriesPointCollection Points { get { return points; } }
	}
	public class SeriesCollection : ObservableCollection<Series> {
	}
	/// <summary>
	/// Argument, Value and the other members are plain CLR properties here, not dependency
	/// properties as in the real chart, so bindings and styles cannot target them.
	/// </summary>
	public class SeriesPoint : DependencyObject {
		public object Tag { get; set; }
		public string Argument { get; set; }
		public DateTime DateTimeArgument { get; set; }
		public double NumericalArgument { get; set; }
		public double Value { get; set; }
	}
	public class SeriesPointCollection : ObservableCollection<SeriesPoint> {
	}
	/// <summary>
	/// Presentation of one drawn point. The color is kept boxed so the class loads without the WPF
	/// presentation assemblies.
	/// </summary>
	public class SeriesPointPresentationData : INotifyPropertyChanged {
		object pointColor;
		public Color PointColor {
			get { return pointColor == null ? default(Color) : (Color)pointColor; }
			set {
				pointColor = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("PointColor"));
			}
		}
		public event PropertyChangedEventHandler PropertyChanged;
	}
	public abstract class Axis2D : Control {
		/// <summary>
		/// Nothing in this stub sets ActualVisualRange, so it stays null unless a subclass assigns
		/// it. The real chart fills it from its layout.
		/// </summary>
		public AxisRange ActualVisualRange { get; protected set; }
	}
	/// <summary>
	/// The currently shown part of an axis, filled in by the chart's layout.
	/// </summary>
	public class AxisRange {
		public object ActualMinValue { get; set; }
		public object ActualMaxValue { get; set; }
	}
	public class AxisLabelResolveOverlappingOptions : DependencyObject {
		public bool AllowStagger { get; set; }
		public bool AllowRotate { get; set; }
	}
	public class CrosshairOptions : DependencyObject {
		public bool ShowArgumentLine { get; set; }
		public bool ShowGroupHeaders { get; set; }
		public bool HighlightPoints { get; set; }
		public CrosshairLabelMode CrosshairLabelMode { get; set; }
	}
	public abstract class DateTimeScaleOptionsBase : Freezable {
	}
	public class AutomaticDateTimeScaleOptions : DateTimeScaleOptionsBase {
		protected override Freezable CreateInstanceCore() {
			return new AutomaticDateTimeScaleOptions();
		}
	}
	public class ContinuousDateTimeScaleOptions : DateTimeScaleOptionsBase {
		public bool AutoGrid { get; set; }
		protected override Freezable CreateInstanceCore() {
			return new ContinuousDateTimeScaleOptions();
		}
	}
	public class ManualDateTimeScaleOptions : DateTimeScaleOptionsBase {
		public bool AutoGrid { get; set; }
		public DateTimeMeasureUnit MeasureUnit { get; set; }
		public AggregateFunction AggregateFunction { get; set; }
		protected override Freezable CreateInstanceCore() {
			return new ManualDateTimeScaleOptions();
		}
	}
	public class DataFilter : DependencyObject {
		public DataFilterCondition Condition { get; set; }
		public string ColumnName { get; set; }
		public Type DataType { get; set; }
		public object Value { get; set; }
	}
	public class DataFilterCollection : ObservableCollection<DataFilter> {
	}
	public class CustomDrawSeriesPointEventArgs : EventArgs {
		public Series Series { get; set; }
		public SeriesPoint SeriesPoint { get; set; }
		public double PercentValue { get; set; }
		public string LabelText { get; set; }
		public string[] LabelsTexts { get; set; }
	}
	public class CustomDrawCrosshairEventArgs : EventArgs {
		readonly Collection<CrosshairElementGroup> crosshairElementGroups = new Collection<CrosshairElementGroup>();
		public Collection<CrosshairElementGroup> CrosshairElementGroups { get { return crosshairElementGroups; } }
	}
	public class CrosshairElementGroup {
		readonly Collection<CrosshairElement> crosshairElements = new Collection<CrosshairElement>();
		public Collection<CrosshairElement> CrosshairElements { get { return crosshairElements; } }
	}
	public class CrosshairElement {
		public Series Series { get; set; }
		public SeriesPoint SeriesPoint { get; set; }
		public CrosshairLabelElement LabelElement { get; set; }
		public bool Visible { get; set; }
	}
	public class CrosshairLabelElement {
		public string HeaderText { get; set; }
		public string Text { get; set; }
		public Brush MarkerBrush { get; set; }
	}
	public class ChartToolTipEventArgs : EventArgs {
		public Series Series { get; set; }
		public SeriesPoint SeriesPoint { get; set; }
		public object Hint { get; set; }
		public string Pattern { get; set; }
		public bool Cancel { get; set; }
	}
	public enum AxisAlignment {
		Near,
		Far
	}
	public enum ScrollBarAlignment {
		Near,
		Far
	}
	public enum Bar2DLabelPosition {
		Center,
		Outside
	}
	public enum Bubble2DLabelPosition {
		Center,
		Outside
	}
	public enum PieLabelPosition {
		Inside,
		TwoColumns
	}
	public enum ResolveOverlappingMode {
		Default,
		None,
		HideOverlapped
	}
	public enum CrosshairLabelMode {
		ShowCommonForAllSeries
	}
	public enum DateTimeMeasureUnit {
		Second,
		Minute,
		Hour,
		Day,
		Month,
		Quarter
	}
	public enum AggregateFunction {
		None
	}
	public enum DataFilterCondition {
		NotEqual
	}
	public enum StockType {
		Close,
		Both
	}
	public enum HorizontalPosition {
		LeftOutside,
		Left,
		Center,
		Right,
		RightOutside
	}
	public enum VerticalPosition {
		TopOutside,
		Top,
		Bottom,
		BottomOutside
	}
}
