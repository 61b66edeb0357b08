/*
 * Holds the parts of one pivot grid conditional-format entry as plain settable properties with no
 * logic: the rule model, its style settings, a format object and two expression strings.
 */
using DevExpress.DashboardCommon.ViewModel;

namespace DevExpress.DashboardXpf {
    public class PivotGridFormatConditionInfo {
        public PivotFormatRuleModel Rule {
            get;
            set;
        }
        public StyleSettingsModel StyleSettingsModel {
            get;
            set;
        }
        public object Format {
            get;
            set;
        }
        public string Expression {
            get;
            set;
        }
        public string SelectiveExpression {
            get;
            set;
        }
    }
}
