/*
 * Supplies the chart's axis label formatters. Argument labels use either a wrapped formatter or
 * the data controller's display text. Value labels use percent, scientific or range-based numeric
 * formatting, each created anew on every Format call.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using DevExpress.DashboardCommon.Native;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Charts;

namespace DevExpress.DashboardXpf {
    public abstract class AxisFormatterBase : IAxisFormatter {
        public DevExpress.DashboardCommon.Viewer.ChartViewerDataControllerBase DataController { get; set; }
        public abstract string Format(object value, Axis2D axis);
    }
    public class AxisXArgumentFormatter : AxisFormatterBase {
        readonly FormatterBase formatter;
        public AxisXArgumentFormatter(FormatterBase formatter) {
            this.formatter = formatter;
        }
        public override string Format(object value, Axis2D axis) {
            // With no data controller, or a non-continuous argument, the wrapped formatter is
            // used; Return yields string.Empty when that formatter is null.
            if (DataController == null || DataController.ArgumentType != DashboardCommon.ViewModel.ChartArgumentType.Continuous)
                 return formatter.Return(x => x.Format(value), () => string.Empty);
            else
                return DataController.GetArgumentDisplayText(value);
        }
    }
    public class PercentAxisFormatter : AxisFormatterBase {
        public override string Format(object value, Axis2D axis) {
            var formatter = new NumericAxisPercentFormatter();
            return formatter.Format(value);
        }
    }
    public class ScientificAxisFormatter : AxisFormatterBase {
        public override string Format(object value, Axis2D axis) {
            var formatter = new NumericAxisScientificFormatter();
            return formatter.Format(value);
        }
    }
    public class AxisFormatter : AxisFormatterBase {
        public override string Format(object value, Axis2D axis) {
            // The formatter is rebuilt on each call from the current culture and the axis's
            // visible range, so the label format follows the range that is currently shown.
            var axisRange = axis.ActualVisualRange;
            var formatter = NumericFormatter.CreateInstance(Thread.CurrentThread.CurrentCulture, (double)axisRange.ActualMinValue, (double)axisRange.ActualMaxValue);
            return formatter.Format(value);
        }
    }
}
