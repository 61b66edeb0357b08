// Stand-in for the vendor core's format rules of grids and pivots (DashboardCommon), as the
// stand-in's dashboard file holds them, with their reading from the file and their evaluation
// into the conditional formatting model and the data's format rule measures
// (DashboardCommon.Native).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using DevExpress.DashboardCommon.Viewer;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardCommon.ViewModel;

namespace DevExpress.DashboardCommon {
	public partial class GridDashboardItem {
		readonly Collection<FormatRule> formatRules = new Collection<FormatRule>();
		public Collection<FormatRule> FormatRules { get { return formatRules; } }
	}

	public partial class PivotDashboardItem {
		readonly Collection<FormatRule> formatRules = new Collection<FormatRule>();
		public Collection<FormatRule> FormatRules { get { return formatRules; } }
	}

	public enum FormatRuleCondition {
		Equal,
		NotEqual,
		Greater,
		GreaterOrEqual,
		Less,
		LessOrEqual
	}

	/// <summary>
	/// A format rule of a grid or pivot: it tests the value of the measure or dimension whose
	/// UniqueId is DataItem in each cell, and formats the column (or pivot measure) ApplyTo
	/// there. A value rule gives Appearance to the cells whose value meets Condition against
	/// Value; a bar rule (IsBar) draws a bar of the value, of Appearance's color, in each cell
	/// whose value is a number.
	/// </summary>
	public class FormatRule {
		public string DataItem { get; set; }
		public string ApplyTo { get; set; }
		public bool IsBar { get; set; }
		public FormatRuleCondition Condition { get; set; }
		public object Value { get; set; }
		public bool ShowBarOnly { get; set; }
		public bool DrawAxis { get; set; }
		public StyleSettingsModel Appearance { get; set; }
	}
}

namespace DevExpress.DashboardCommon.Native {
	static partial class DashboardXmlLoader {
		static void ReadFormatRules(XElement element, ICollection<FormatRule> rules) {
			foreach(XElement child in Children(element, "FormatRules")) {
				bool isBar = child.Name.LocalName == "Bar";
				if(!isBar && child.Name.LocalName != "Value")
					throw new DashboardLoadException(string.Format("Unknown format rule <{0}>.", child.Name.LocalName));
				string dataItem = Required(child, "DataItem");
				FormatRule rule = new FormatRule {
					DataItem = dataItem,
					ApplyTo = (string)child.Attribute("ApplyTo") ?? dataItem,
					IsBar = isBar,
					ShowBarOnly = GetBool(child, "ShowBarOnly", false),
					DrawAxis = GetBool(child, "DrawAxis", false),
					Appearance = new StyleSettingsModel { AppearanceType = FormatConditionAppearanceType.Custom, Color = GetColor(child, "BackColor"), ForeColor = GetColor(child, "ForeColor") }
				};
				if(child.Attribute("FontStyle") != null)
					rule.Appearance.FontStyle = (int)GetEnum(child, "FontStyle", FontStyle.Regular);
				if(!isBar) {
					rule.Condition = GetEnum(child, "Condition", FormatRuleCondition.Equal);
					string value = Required(child, "Value");
					double number;
					rule.Value = double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? (object)number : value;
				}
				rules.Add(rule);
			}
		}
		/// <summary>
		/// An HTML color ("#RRGGBB" or a name) as ARGB; null when the attribute is missing.
		/// </summary>
		static int? GetColor(XElement element, string attribute) {
			string value = (string)element.Attribute(attribute);
			if(value == null)
				return null;
			try {
				return ColorTranslator.FromHtml(value).ToArgb();
			}
			catch(Exception e) {
				throw new DashboardLoadException(string.Format("{0} of <{1}> is not a color: '{2}'.", attribute, element.Name.LocalName, value), e);
			}
		}
	}

	static class FormatRulesHelper {
		/// <summary>
		/// The item's rules as the viewer reads them. Rule i has the style settings at index i
		/// and the measures it adds to the data: "FormatRule{i}", the indexes of the styles that
		/// apply in a cell (int[]); for a bar, "FormatRule{i}_NormalizedValue" per cell and
		/// "FormatRule{i}_ZeroPosition" at the root. Rules are tested in a grid's rows and in a
		/// pivot's cells of the deepest column and row values (not its totals). A bar's values
		/// are divided by the largest absolute value, so they run 0..1; when one is negative,
		/// zero lies inside the range and they are divided by twice that, to run -0.5..0.5.
		/// </summary>
		public static ConditionalFormattingModel CreateModel(DataDashboardItem item, MultiDimensionalData data) {
			GridDashboardItem grid = item as GridDashboardItem;
			IList<FormatRule> rules = grid != null ? grid.FormatRules : ((PivotDashboardItem)item).FormatRules;
			IList<AxisPoint[]> cells = MultiDimensionalData.GetDeepestCells(grid != null ? new[] { data.GetAxis(GridMultiDimensionalDataSource.AxisName) } : data.Axes);
			ConditionalFormattingModel model = new ConditionalFormattingModel();
			for(int i = 0; i < rules.Count; i++) {
				FormatRule rule = rules[i];
				FormatRuleModelBase ruleModel = grid != null ? (FormatRuleModelBase)new GridFormatRuleModel() : new PivotFormatRuleModel();
				ruleModel.ApplyToDataId = rule.ApplyTo;
				ruleModel.FormatConditionMeasureId = "FormatRule" + i;
				StyleSettingsModel style = rule.Appearance.Clone();
				style.RuleIndex = i;
				style.IsBarStyle = rule.IsBar;
				model.RuleModels.Add(ruleModel);
				model.FormatConditionStyleSettings.Add(style);
				MeasureDescriptor styles = AddMeasure(ruleModel.FormatConditionMeasureId, data.AddFormatConditionMeasure);
				MeasureValue styleIndexes = new MeasureValue(new[] { i }, null);
				List<KeyValuePair<AxisPoint[], object>> values = cells.Select(cell => new KeyValuePair<AxisPoint[], object>(cell, GetValue(data, cell, rule.DataItem))).Where(v => v.Value != null).ToList();
				if(!rule.IsBar) {
					ruleModel.ConditionModel = new ConditionModel();
					foreach(KeyValuePair<AxisPoint[], object> value in values.Where(v => Meets(rule, v.Value)))
						data.SetValue(styles, styleIndexes, value.Key);
					continue;
				}
				BarConditionModel barModel = new BarConditionModel();
				barModel.BarOptions.ShowBarOnly = rule.ShowBarOnly;
				barModel.BarOptions.DrawAxis = rule.DrawAxis;
				ruleModel.ConditionModel = barModel;
				ruleModel.NormalizedValueMeasureId = ruleModel.FormatConditionMeasureId + "_NormalizedValue";
				ruleModel.ZeroPositionMeasureId = ruleModel.FormatConditionMeasureId + "_ZeroPosition";
				MeasureDescriptor normalized = AddMeasure(ruleModel.NormalizedValueMeasureId, data.AddFormatConditionMeasure);
				MeasureDescriptor zero = AddMeasure(ruleModel.ZeroPositionMeasureId, data.AddZeroPositionMeasure);
				List<KeyValuePair<AxisPoint[], decimal>> numbers = values.Where(v => ValueComparer.ToNumber(v.Value) != null).Select(v => new KeyValuePair<AxisPoint[], decimal>(v.Key, (decimal)ValueComparer.ToNumber(v.Value).Value)).ToList();
				decimal zeroPosition = new BarCalculator(numbers.Select(n => n.Value)).AbsoluteZeroPosition;
				decimal scale = (zeroPosition > 0 ? 2 : 1) * numbers.Select(n => Math.Abs(n.Value)).DefaultIfEmpty().Max();
				data.SetValue(zero, new MeasureValue(zeroPosition, null));
				foreach(KeyValuePair<AxisPoint[], decimal> number in numbers) {
					data.SetValue(styles, styleIndexes, number.Key);
					data.SetValue(normalized, new MeasureValue(scale == 0 ? 0 : number.Value / scale, null), number.Key);
				}
			}
			return model;
		}
		static MeasureDescriptor AddMeasure(string id, Action<MeasureDescriptor> add) {
			MeasureDescriptor measure = new MeasureDescriptor(id, id);
			add(measure);
			return measure;
		}
		/// <summary>
		/// The measure's value in the cell, or the value of the cell's point of the dimension;
		/// null when there is none.
		/// </summary>
		static object GetValue(MultiDimensionalData data, AxisPoint[] cell, string dataItem) {
			MeasureDescriptor measure = data.GetMeasureDescriptorByID(dataItem);
			if(measure != null)
				return cell.Aggregate(data, (d, p) => d.GetSlice(p)).GetValue(measure).Value;
			return cell.Select(p => AxisPoint.GetParent(p, dataItem)).Where(p => p != null).Select(p => p.Value).FirstOrDefault();
		}
		static bool Meets(FormatRule rule, object value) {
			int order = ValueComparer.Compare(value, rule.Value);
			switch(rule.Condition) {
				case FormatRuleCondition.Equal:
					return order == 0;
				case FormatRuleCondition.NotEqual:
					return order != 0;
				case FormatRuleCondition.Greater:
					return order > 0;
				case FormatRuleCondition.GreaterOrEqual:
					return order >= 0;
				case FormatRuleCondition.Less:
					return order < 0;
				default:
					return order <= 0;
			}
		}
	}
}
