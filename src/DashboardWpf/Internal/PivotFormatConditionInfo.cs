/*
 * Carries one pivot format rule with its style settings, value range, format, expressions and
 * measure identifiers as plain settable properties for the grid format-condition interface.
 */
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.DashboardXpf.Internal;
namespace DevExpress.DashboardWpf.Internal {
	public class PivotFormatConditionInfo : IGridFormatConditionInfo {
		public PivotFormatRuleModel Rule { get; set; }
		public StyleSettingsModel StyleSettingsModel { get; set; }
		public decimal MinValue { get; set; }
		public decimal MaxValue { get; set; }
		public object Format { get; set; }
		public string Expression { get; set; }
		public string MeasureName{ get; set;}
		public string NormalizedValueMeasureId { get; set; }
		public string FormatConditionMeasureId { get; set; }
		public int FormatConditionStyleSettingsIndex { get; set; }
		public string SelectiveExpression { get; set; }
		/// <summary>
		/// Derived on each read from the rule's condition model, so Rule must be assigned before
		/// this is read or it throws.
		/// </summary>
		bool IGridFormatConditionInfo.IsBar { get { return Rule.ConditionModel is BarConditionModel; } }
   }
}
