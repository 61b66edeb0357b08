/*
 * Scatter chart view model: picks the X-axis formatter from the percent and scientific flags, and
 * builds point labels and crosshair text through the scatter data controller. The base chart's
 * data controller is cast to that type.
 */
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.Xpf.Charts;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Viewer;
using DevExpress.DashboardCommon.ViewerData;

namespace DevExpress.DashboardXpf {
    public class ScatterChartItemViewModelXpf : ChartItemViewModelXpf {
        public override CrosshairLabelMode CrosshairLabelMode { get { return CrosshairLabelMode.ShowCommonForAllSeries; } }
        public ScatterChartDashboardItemViewModel ScatterViewModel { get { return (ScatterChartDashboardItemViewModel)ChartViewModel; } }
        public override DashboardItemType ItemType { get { return DashboardItemType.Scatter; } }
        public ScatterChartItemViewModelXpf(object parent, string itemName, DashboardItem dashboardItem)
            : base(parent, itemName, dashboardItem) {
        }

        protected override AxisFormatterBase CreateAxisXFormatter() {
            // Percent wins when both flags are set, and the range-based AxisFormatter is used when
            // neither is.
            if (ScatterViewModel.AxisXPercentValues)
                return new PercentAxisFormatter();
            if (ScatterViewModel.AxisXScientificValues)
                return new ScientificAxisFormatter();

            return new AxisFormatter();
        }

        public override void OnCustomDrawSeriesPoint(CustomDrawSeriesPointEventArgs args) {
            SeriesPoint seriesPoint = args.SeriesPoint;
            Series series = args.Series;
            // The series point's Tag must hold its argument AxisPoint and the series Tag a
            // ChartSeriesItem, or these casts throw.
            var argumentAxisPoint = (AxisPoint)seriesPoint.Tag;
            var viewModel = ((ChartSeriesItem)series.Tag).Holder.ViewModel;
            // With labels off, a missing view model, or a content type not listed below, LabelText
            // is left unchanged.
            if (viewModel != null && viewModel.PointLabel.ShowPointLabels)
                switch (viewModel.PointLabel.ScatterContent) {
                    case ScatterPointLabelContentType.Argument:
                        args.LabelText = this.GetArgumentText(argumentAxisPoint);
                        break;
                    case ScatterPointLabelContentType.Weight:
                        args.LabelText = this.GetWeightText(argumentAxisPoint);
                        break;
                    case ScatterPointLabelContentType.Values:
                        args.LabelText = this.GetValuesText(argumentAxisPoint);
                        break;
                    case ScatterPointLabelContentType.ArgumentAndWeight:
                        // Combined labels read "argument: weight" or "argument: values".
                        args.LabelText = string.Format("{0}: {1}", GetArgumentText(argumentAxisPoint), GetWeightText(argumentAxisPoint));
                        break;
                    case ScatterPointLabelContentType.ArgumentAndValues:
                        args.LabelText = string.Format("{0}: {1}", GetArgumentText(argumentAxisPoint), GetValuesText(argumentAxisPoint));
                        break;
                }
        }
        /// <summary>
        /// The series and the precomputed display texts are ignored; the text depends only on the
        /// argument point.
        /// </summary>
        protected override string GetCrosshairLabelElementText(Series series, AxisPoint argumentAxisPoint, string[] displayTexts) {
            return ((ScatterChartViewerDataController)this.dataController).GetCrosshairLabelElementText(argumentAxisPoint);
        }
        string GetArgumentText(AxisPoint argumentAxisPoint) {
            // Multi-part arguments are joined with ", ".
            return this.dataController.GetSeriesPointArgumentText(argumentAxisPoint, ", ");
        }
        string GetWeightText(AxisPoint argumentAxisPoint) {
            return ((ScatterChartViewerDataController)this.dataController).GetWeightDisplayText(argumentAxisPoint);
        }
        string GetValuesText(AxisPoint argumentAxisPoint) {
            // Several values are joined with " - ", for example "10 - 20".
            return string.Join(" - ", ((ScatterChartViewerDataController)this.dataController).GetValueDisplayTexts(argumentAxisPoint));
        }
    }
}
