/*
 * Chooses a value format for range filter argument labels once, in the constructor, based on the
 * argument type, and then formats every value through that same FormatterBase. Date-time arguments
 * reuse the axis X label format as it is set. Qualitative arguments get an empty format view
 * model. Every other argument type gets a numeric format built by GetNumericFormatViewModel, in
 * which an Auto unit is resolved from the data controller.
 */
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Native;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.DashboardCommon.Viewer;

namespace DevExpress.DashboardXpf {
    public class RangeFilterFormatter : IRangeFilterFormatter {
        readonly FormatterBase formatter;

        public RangeFilterFormatter(RangeFilterViewerDataController dataController, RangeFilterDashboardItemViewModel viewModel) {
            ValueFormatViewModel formatViewModel;
            switch(dataController.ArgumentType) {
                case ChartArgumentType.DateTime:
                    formatViewModel = viewModel.Argument.AxisXLabelFormat;
                    break;
                case ChartArgumentType.Qualitative:
                    formatViewModel = new ValueFormatViewModel();
                    break;
                default:
                    formatViewModel = new ValueFormatViewModel(GetNumericFormatViewModel(dataController, viewModel));
                    break;
            }
            formatter = FormatterBase.CreateFormatter(formatViewModel);
        }

        public string Format(object value) {
            return formatter.Format(value);
        }

        NumericFormatViewModel GetNumericFormatViewModel(RangeFilterViewerDataController dataController, RangeFilterDashboardItemViewModel viewModel) {
            RangeFilterArgumentViewModel argumentViewModel = viewModel.Argument;
            // A missing label format and a label format without a numeric part both lead to the
            // fallback below.
            NumericFormatViewModel viewModelArgumentNumericFormat = argumentViewModel.AxisXLabelFormat == null ? null : argumentViewModel.AxisXLabelFormat.NumericFormat;
            if(viewModelArgumentNumericFormat == null) {
                // Fallback: general format with a precision of 2, using the unit the data
                // controller reports for the argument data item.
                return new NumericFormatViewModel(NumericFormatType.General, 2, dataController.GetArgumentDataItemNumericUnit(), false, false, 0, string.Empty);
            }
            // Copies the configured numeric format field by field and replaces only an Auto unit
            // with the controller's unit. An explicit unit is kept as it is.
            return new NumericFormatViewModel {
                FormatType = viewModelArgumentNumericFormat.FormatType,
                Precision = viewModelArgumentNumericFormat.Precision,
                Unit = viewModelArgumentNumericFormat.Unit == DataItemNumericUnit.Auto ? dataController.GetArgumentDataItemNumericUnit() : viewModelArgumentNumericFormat.Unit,
                IncludeGroupSeparator = viewModelArgumentNumericFormat.IncludeGroupSeparator,
                ForcePlusSign = viewModelArgumentNumericFormat.ForcePlusSign,
                SignificantDigits = viewModelArgumentNumericFormat.SignificantDigits,
                CurrencyCulture = viewModelArgumentNumericFormat.CurrencyCulture
            };
        }
    }
}
