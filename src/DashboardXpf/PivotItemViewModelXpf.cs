/*
 * Builds the WPF view model for a pivot dashboard item. Data is loaded through XpfDataService, and
 * OnDataLoaded turns the result into the objects the pivot grid binds to: pivot fields, format
 * condition rules and thin-client table data. Fields are built first from the item's columns, rows
 * and values. Hidden fields for format-condition and normalized-value measures are added next,
 * because the condition expressions look those fields up by component name. When the data source
 * asks for a value to be expanded, the stored item state is reloaded with an expand state, and the
 * new cells are pushed back into that data source. Two display-text handlers localize total,
 * "others" and null captions and apply value formats.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Localization;
using DevExpress.DashboardCommon.Native;
using DevExpress.DashboardCommon.Native.DashboardRestfulService;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardCommon.Viewer;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.DashboardWpf.Internal;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.PivotGrid;
using DevExpress.PivotGrid.CollapseState;
using DevExpress.Mvvm.POCO;
using DevExpress.PivotGrid.Internal.ThinClientDataSource;
using DevExpress.PivotGrid.PivotTable;
using DevExpress.XtraPivotGrid.Data;
using DevExpress.DashboardCommon.ServerModeCore;
using DevExpress.DashboardCommon.ServerModeUtils.AxisData;

namespace DevExpress.DashboardXpf {
    public class PivotItemViewModelXpf : BaseDashboardItemViewModelXpf {
        /// <summary>
        /// Prepended to field names to form component names, so field "Value_0" gets the component
        /// name "DXComponentNameValue_0".
        /// </summary>
        public const string PivotGridDashboardComponentNamePrefix = "DXComponentName";
        /// <summary>
        /// Holds the most recent data source built by the DataSource getter. The expand handler
        /// reads its table and hands results back to it.
        /// </summary>
        PivotGridThinClientDataSource _dataSource;
        /// <summary>
        /// Set by LoadDataCore and reused by the expand handler, which adds an Expand model to it
        /// and reloads with it.
        /// </summary>
        XpfItemState state;

        /// <summary>
        /// Rebuilt on each load by UpdatePivotFields and then extended with format-condition
        /// fields. GetComponentNameByDataId searches it, and Fields is given it at the end of
        /// OnDataLoaded.
        /// </summary>
        List<PivotFieldViewModelXpf> FieldsInternal { get; set; }
        public virtual PivotTableData Data { get; set; }

        /// <summary>
        /// Each read creates a new data source from Data and moves the expand handler onto it, so
        /// only the latest source reports to this view model. DependsOnProperties ties this
        /// property's change notification to Data. The auto-expand flags come from DataViewModel,
        /// so DataViewModel must be assigned before Data changes.
        /// </summary>
        [DependsOnProperties("Data")]
        public virtual PivotGridThinClientDataSource DataSource {
            get {
                if(Data == null)
                    return null;
                if(_dataSource != null)
                    _dataSource.ChangeValueExpandStateRequested -= new EventHandler<ChangeValueExpandStateRequestedEventArgs>(DataSource_ExpandValueRequested);
                _dataSource = new PivotGridThinClientDataSource(Data);
                _dataSource.AutoExpandColumnGroups = DataViewModel.AutoExpandColumnGroups;
                _dataSource.AutoExpandRowGroups = DataViewModel.AutoExpandRowGroups;
                _dataSource.ChangeValueExpandStateRequested += new EventHandler<ChangeValueExpandStateRequestedEventArgs>(DataSource_ExpandValueRequested);
                return _dataSource;
            }
        }

        public override DashboardItemType ItemType { get { return DashboardItemType.Pivot; } }
        public virtual List<PivotFieldViewModelXpf> Fields { get; set; }
        public virtual IEnumerable<PivotFormatConditionInfo> FormatConditions { get; set; }
        public virtual DataFieldArea PivotDataArea { get; set; }
        public virtual bool ShowRowTotals { get; set; }
        public virtual FieldRowTotalsLocation RowTotalsLocation { get; set; }
        public virtual FieldColumnTotalsLocation ColumnTotalsLocation { get; set; }
        public PivotDashboardItemViewModel ViewModel { get { return (PivotDashboardItemViewModel)ItemViewModel; } }
        PivotDashboardItemViewModel DataViewModel { get; set; }
        protected override string[] TargetAxis { get { return new string[] { "Column", "Row" }; } }
        ConditionalFormattingModel ConditionalModel{ get; set; }
        /// <summary>
        /// Both lists are cleared and refilled by CreateFormatConditionDataFields and hold distinct
        /// measure ids in first-seen order. GetMeasures appends them after the item's own measures.
        /// </summary>
        IList<string> formatConditionMeasures = new List<string>();
        IList<string> normalizedValueMeasures = new List<string>();
        /// <summary>
        /// Maps a field name to its column model so OnFieldValueDisplayText can find the value
        /// format. Entries are overwritten by name and are never removed.
        /// </summary>
        readonly Dictionary<string, PivotColumnViewModel> columnViewModels = new Dictionary<string, PivotColumnViewModel>();
        /// <summary>
        /// Used as a set of component names whose cells show only a bar; the stored value is always
        /// null.
        /// </summary>
        Dictionary<string, object> showBarOnlyComponentNames = new Dictionary<string, object>();

        public PivotItemViewModelXpf(object parent, string itemName) : base(parent, itemName) { }

        public override DashboardLayoutItem CreateLayoutItem() {
            return new PivotDashboardLayoutItem();
        }
        /// <summary>
        /// Checks run in order. A grand-total header of a non-data field gets the localized total
        /// caption. Headers of data fields are left unchanged. Otherwise the drill-down display
        /// text wins, then the "others" and null captions (null only outside grand totals), then
        /// the column's own format.
        /// </summary>
        public void OnFieldValueDisplayText(PivotFieldDisplayTextEventArgs args) {
            PivotGridField field = args.Field;
            if(args.ValueType == FieldValueType.GrandTotal && (field == null || field.Area != FieldArea.DataArea)) {
                args.DisplayText = DashboardLocalizer.GetString(DashboardStringId.TotalCaption);
                return;
            }
            if(field == null || field.Area == FieldArea.DataArea)
                return;
            object displayText = GetDrillDownValue(args);
            if(displayText != null) {
                args.DisplayText = LocalizeIfTotal((string)displayText, args.ValueType);
            } else if(DashboardSpecialValues.IsOthersValue(args.Value)) {
                args.DisplayText = DashboardLocalizer.GetString(DashboardStringId.PivotGridOthers);
            } else if(DashboardSpecialValues.IsNullValue(args.Value) && args.ValueType != FieldValueType.GrandTotal) {
                args.DisplayText = DashboardLocalizer.GetString(DashboardStringId.PivotGridNullValueCaption);
            } else {
                PivotColumnViewModel columnViewModel;
                if(columnViewModels.TryGetValue(field.FieldName, out columnViewModel) && columnViewModel != null && columnViewModel.Format != null) {
                    FormatterBase formatter = FormatterBase.CreateFormatter(columnViewModel.Format);
                    args.DisplayText = LocalizeIfTotal(formatter.Format(args.Value), args.ValueType);
                }
            }
        }
        /// <summary>
        /// AreaIndex indexes ViewModel.Values, so hidden fields, fields without a data field and
        /// out-of-range indexes keep the grid's text.
        /// </summary>
        public void OnCustomCellDisplayText(PivotCellDisplayTextEventArgs args) {
            PivotGridField dataField = args.DataField;
            if(dataField == null || !dataField.Visible || ViewModel.Values.Count <= dataField.AreaIndex)
                return;
            // Cells of bar-only fields get empty text, so only the bar is drawn.
            if(showBarOnlyComponentNames.ContainsKey(dataField.Name)) {
                args.DisplayText = string.Empty;
                return;
            }
            ValueFormatViewModel format = ViewModel.Values[dataField.AreaIndex].Format;
            if(format != null) {
                FormatterBase formatter = FormatterBase.CreateFormatter(format);
                args.DisplayText = formatter.Format(args.Value);
            }
        }
        /// <summary>
        /// Only FieldValueType.Total headers are wrapped in the localized total format, with the
        /// display text as the argument. Grand totals and plain values pass through unchanged.
        /// </summary>
        static string LocalizeIfTotal(string displayText, FieldValueType valueType) {
            return valueType == FieldValueType.Total ? string.Format(DashboardLocalizer.GetString(DashboardStringId.PivotGridTotalTextFormat), displayText) : displayText;
        }
        /// <summary>
        /// Reads the ColumnDisplayText or RowDisplayText property of the first drill-down record.
        /// Returns null when there is no drill-down source or the value is null.
        /// </summary>
        object GetDrillDownValue(PivotFieldDisplayTextEventArgs args) {
            PivotDrillDownDataSource drillDownDataSource = args.CreateDrillDownDataSource();
            if(drillDownDataSource != null) {
                PropertyDescriptorCollection properties = drillDownDataSource.GetItemProperties(null);
                string name = args.IsColumn ? "ColumnDisplayText" : "RowDisplayText";
                PropertyDescriptor property = properties[name];
                var value = property.GetValue(drillDownDataSource[0]);
                if(value != null)
                    return (string)value;
            }
            return null;
        }
        /// <summary>
        /// Compact layout always shows row totals as a tree. Otherwise, a Top position maps to Near
        /// and any other position maps to Far.
        /// </summary>
        public override void Update(XpfItemModel itemModel) {
            base.Update(itemModel);
            if(ViewModel.LayoutType == PivotLayoutType.Compact) {
                ShowRowTotals = true;
                RowTotalsLocation = FieldRowTotalsLocation.Tree;
            } else {
                RowTotalsLocation = ViewModel.RowTotalsPosition == PivotRowTotalsPosition.Top ? FieldRowTotalsLocation.Near : FieldRowTotalsLocation.Far;
                ShowRowTotals = ViewModel.ShowRowTotals;
            }
            // Only the Near position maps to Near, and any other position maps to Far. A Rows
            // value position puts the data fields in the row area; any other position puts them in
            // the column area.
            ColumnTotalsLocation = ViewModel.ColumnTotalsPosition == PivotColumnTotalsPosition.Near ? FieldColumnTotalsLocation.Near : FieldColumnTotalsLocation.Far;
            PivotDataArea = ViewModel.ValuesPosition == PivotValuesPosition.Rows ? DataFieldArea.RowArea : DataFieldArea.ColumnArea;
        }
        protected override DashboardItemDataInfo LoadDataCore(XpfItemState state) {
            this.state = state;
            return XpfDataService.GetDashboardItemData(state);
        }

        /// <summary>
        /// The order matters. Fields must exist before UpdateConditionFormatModel resolves
        /// component names. That step refills the measure lists that GetMeasures then reads.
        /// </summary>
        protected override void OnDataLoaded(DashboardItemDataInfo result) {
            var viewModel = (PivotDashboardItemViewModel)result.ViewModel;
            MultiDimensionalData mdData = result.MDData;
            ConditionalModel = result.ConditionalModel;
            UpdatePivotFields(viewModel);
            UpdateConditionFormatModel(mdData);
            var measures = GetMeasures(result);
            // The measures include the hidden condition measures. The last argument tells the
            // builder that values are laid out in rows.
            PivotGridThinClientDataBuilder dataBuilder = new PivotGridThinClientDataBuilder(mdData, measures, ConditionalModel, viewModel.ValuesPosition == PivotValuesPosition.Rows);
            // Assigned before Data, because the change of Data refreshes DataSource, which reads
            // the auto-expand flags from DataViewModel.
            DataViewModel = viewModel;
            Data = dataBuilder.GetClientData();
            // Assigned last so the published list already contains the format-condition fields.
            Fields = FieldsInternal;
        }
        /// <summary>
        /// Measure order is the item's own ids, then the format-condition ids, then the
        /// normalized-value ids.
        /// </summary>
        string[] GetMeasures(DashboardItemDataInfo info) {
            var viewModel = (PivotDashboardItemViewModel)(info.ViewModel);
            var measures = viewModel.MeasureIds.ToList();
            measures.AddRange(formatConditionMeasures);
            measures.AddRange(normalizedValueMeasures);
            // Each format-condition measure's value, a set of style indexes, becomes a delimited
            // string. For [0, 2] the seed "s" gives "s0s" and then "s0s2s". A value that is not an
            // IEnumerable<int> gives an empty string. The condition expressions built below search
            // this string.
            formatConditionMeasures.ToList().ForEach(x => {
                info.MDData.GetFormatConditionMeasureDescriptorByID(x).Converter = o => MayBe.Return(o as IEnumerable<int>, a => a.Aggregate("s", (s, i) => string.Format("{0}{1}s", s, i)), () => string.Empty);
            });
            return measures.ToArray();
        }
        void UpdateConditionFormatModel(MultiDimensionalData mdData) {
            // ToList runs the lazy iterator now. That refills formatConditionMeasures,
            // normalizedValueMeasures and showBarOnlyComponentNames before they are read below,
            // and before GetMeasures reads them afterwards.
            var conditionFormatInfo = CreateFormatConditionDataFields(formatConditionMeasures, normalizedValueMeasures, mdData).ToList();
            var formatConditionColumns = formatConditionMeasures.Select(x => new PivotColumnViewModel { DataId = x, ShowValues = true })
                .Union(normalizedValueMeasures
                .Select(y => new PivotColumnViewModel() { DataId = y, ShowValues = true }));
            // The hidden fields get the "FCValue" prefix and are not visible. Format-condition
            // measures come first, then normalized ones. They must exist before the expressions
            // below, or the component name lookup would throw.
            CreatePivotFields(formatConditionColumns.ToList(), PivotDashboardItemArea.Values, false, true);
            conditionFormatInfo.ForEach(x => {
                // A bar rule draws from the normalized value field. Its SelectiveExpression limits
                // it to cells whose condition string holds this style index: index 3 looks for
                // "s3s", which the delimiters keep from matching "s13s".
                if(x.Rule.ConditionModel is BarConditionModel) {
                    x.Expression = string.Format("[{0}]", GetComponentNameByDataId(x.NormalizedValueMeasureId));
                    x.SelectiveExpression = string.Format("Contains([{0}], 's{1}s')", GetComponentNameByDataId(x.FormatConditionMeasureId), x.FormatConditionStyleSettingsIndex);
                } else {
                    x.Expression = string.Format("Contains([{0}], 's{1}s')", GetComponentNameByDataId(x.FormatConditionMeasureId), x.FormatConditionStyleSettingsIndex);
                }
            });
            FormatConditions = conditionFormatInfo;
        }
        /// <summary>
        /// Only expansion is handled; collapse requests return at once. The request is answered by
        /// reloading the item with an expand state. That state lists every value path in the
        /// table's saved collapsed state plus the requested path.
        /// </summary>
        void DataSource_ExpandValueRequested(Object sender, ChangeValueExpandStateRequestedEventArgs e) {
            if(!e.Expand)
                return;
            var collapsedState = ((IPivotGridDataSource)_dataSource).Table.SaveCollapsedState(false);
            PivotDashboardItemExpandCollapseState expandCollapseState = new PivotDashboardItemExpandCollapseState();
            expandCollapseState.ColumnState = GetAreaCollapseState(collapsedState.ColumnCollapsedState.Rows);
            expandCollapseState.RowState = GetAreaCollapseState(collapsedState.RowCollapsedState.Rows);
            if(e.IsColumn)
                expandCollapseState.ColumnState.Values.Add((object[])e.Values);
            else
                expandCollapseState.RowState.Values.Add((object[])e.Values);
            state.Expand = new ExpandingModel { PivotExpandCollapseState = expandCollapseState };
            var itemData = XpfDataService.GetDashboardItemData(state);
            MultiDimensionalData data = itemData.MDData;
            PivotDashboardItemViewModel viewModel = (PivotDashboardItemViewModel)itemData.ViewModel;
            // The expanded axis uses the point for the requested values, and the other axis uses
            // its root, so the builder covers the whole opposite axis.
            AxisPoint columnItem = e.IsColumn ? data.GetAxisPointByUniqueValues("Column", (object[])e.Values) : data.GetAxisRoot("Column");
            AxisPoint rowItem = !e.IsColumn ? data.GetAxisPointByUniqueValues("Row", (object[])e.Values) : data.GetAxisRoot("Row");
            // When no data is required, the handler stops here, and e is not filled or passed to
            // ProcessExpandValue.
            if(!e.IsDataRequired)
                return;
            var measures = GetMeasures(itemData);
            PivotGridThinClientDataBuilder thinClientDataBuilder = new PivotGridThinClientDataBuilder(data, columnItem, rowItem, measures, ConditionalModel, viewModel.ValuesPosition == PivotValuesPosition.Rows);
            Dictionary<PairRefKey<AxisItem>, PivotGridThinClientDataCollection> cellData = thinClientDataBuilder.GetData();
            List<AxisItem> expandHierarchy = thinClientDataBuilder.GetExpandHierarchy(e.IsColumn);
            Dictionary<AxisItem, object[]> values = thinClientDataBuilder.GetValues(e.IsColumn);
            expandHierarchy.ForEach(expand => e.AddExpandHierarchyItem(expand));
            foreach(KeyValuePair<PairRefKey<AxisItem>, PivotGridThinClientDataCollection> pair in cellData)
                foreach(KeyValuePair<int, PivotTableValue> cell in pair.Value.Data) {
                    // The first item lies on the expanded axis, and cells without one are skipped.
                    // The second item's values come from the values map, or null when it is
                    // missing.
                    AxisItem firstItem = e.IsColumn ? pair.Key.First : pair.Key.Second;
                    if(firstItem == null)
                        continue;
                    AxisItem secondItem = e.IsColumn ? pair.Key.Second : pair.Key.First;
                    object[] secondItemValues = secondItem != null && values.ContainsKey(secondItem) ? values[secondItem] : null;
                    e.AddDataItem(firstItem, secondItemValues, cell.Key, cell.Value);
                }
            // Hands the filled event arguments back to the current data source.
            _dataSource.ProcessExpandValue(e);
        }
        /// <summary>
        /// Flattens every level of the collapsed state into one list of value arrays, level by
        /// level.
        /// </summary>
        PivotAreaExpandCollapseState GetAreaCollapseState(CollapsedStateLevelList stateLevelList) {
            PivotAreaExpandCollapseState areaState = new PivotAreaExpandCollapseState();
            areaState.Values = new List<object[]>();
            for(int i = 0; i < stateLevelList.Count; i++)
                foreach(var item in stateLevelList[i].Select(r => (object[])r.Values).ToArray())
                    areaState.Values.Add(item);
            return areaState;
        }
        /// <summary>
        /// An iterator: nothing runs, and the three collections are not cleared, until it is
        /// enumerated. It yields one entry per style setting, except for bar rules whose setting is
        /// not a bar style. Those are skipped, but their condition measure id has already been
        /// recorded.
        /// </summary>
        IEnumerable<PivotFormatConditionInfo> CreateFormatConditionDataFields(IList<string> formatConditionMeasures, IList<string> normalizedValueMeasures, MultiDimensionalData mdData) {
            bool isBlackTheme = ThemeHelper.IsBlackTheme(this.GetParentViewModel<BaseDashboardViewModelXpf>().DashboardControl);
            Color defaultColor = Color.White;
            formatConditionMeasures.Clear();
            normalizedValueMeasures.Clear();
            showBarOnlyComponentNames.Clear();
            for(int valueIndex = 0; valueIndex < ConditionalModel.FormatConditionStyleSettings.Count; valueIndex++) {
                var styleSettings = ConditionalModel.FormatConditionStyleSettings[valueIndex];
                var rule = (PivotFormatRuleModel)ConditionalModel.RuleModels[styleSettings.RuleIndex];
                var formatConditionMeasureId = rule.FormatConditionMeasureId;
                if(!formatConditionMeasures.Contains(formatConditionMeasureId))
                    formatConditionMeasures.Add(formatConditionMeasureId);
                if(rule.ConditionModel is BarConditionModel) {
                    if(!styleSettings.IsBarStyle)
                        continue;
                    // Records the target field's component name so OnCustomCellDisplayText blanks
                    // its cell text.
                    if(((BarConditionModel)rule.ConditionModel).BarOptions.ShowBarOnly) {
                        string componentName = GetComponentNameByDataId(rule.ApplyToDataId);
                        showBarOnlyComponentNames[componentName]=null;
                    }
                    var normalizedValueMeasureId = rule.NormalizedValueMeasureId;
                    if(!normalizedValueMeasures.Contains(normalizedValueMeasureId))
                        normalizedValueMeasures.Add(normalizedValueMeasureId);
                    // A positive zero position gives a bar range of -0.5 to 0.5, and zero or a
                    // negative value gives 0 to 1. For example, 0.3 gives -0.5 to 0.5.
                    var zeroPosition = GetZeroPosition(rule, mdData);
                    var minValue = zeroPosition > 0 ? -0.5m : 0;
                    var maxValue = zeroPosition > 0 ? 0.5m : 1;
                    yield return new PivotFormatConditionInfo() {
                        Rule = rule,
                        MaxValue = maxValue,
                        MinValue = minValue,
                        MeasureName = GetComponentNameByDataId(rule.ApplyToDataId),
                        Format = FormatConditionHelper.GetBarConditionFormat(rule.ConditionModel, styleSettings, isBlackTheme, defaultColor),
                        NormalizedValueMeasureId = normalizedValueMeasureId,
                        FormatConditionMeasureId = formatConditionMeasureId,
                        FormatConditionStyleSettingsIndex = valueIndex
                    };
                }else {
                    yield return new PivotFormatConditionInfo() {
                        Rule = rule,
                        MeasureName = GetComponentNameByDataId(rule.ApplyToDataId),
                        Format = FormatConditionHelper.GetConditionFormat(rule.ConditionModel, styleSettings, isBlackTheme, defaultColor),
                        FormatConditionMeasureId = formatConditionMeasureId,
                        FormatConditionStyleSettingsIndex = valueIndex
                    };
                }
            }
        }
        /// <summary>
        /// Reads the zero-position measure at the null column and row points and returns 0 when
        /// that value is null. The cast unboxes, so a non-null value must be a boxed decimal.
        /// </summary>
        decimal GetZeroPosition(PivotFormatRuleModel rule, MultiDimensionalData mdData) {
            MeasureDescriptor zeroPositionMeasure = mdData.GetZeroPositionMeasureDescriptorByID(rule.ZeroPositionMeasureId);
            MeasureValue measureValue = mdData.GetValue(null, null, zeroPositionMeasure);
            if(measureValue.Value == null)
                return 0;
            return (decimal)measureValue.Value;
        }
        /// <summary>
        /// First throws InvalidOperationException when no field has the given data id.
        /// </summary>
        string GetComponentNameByDataId(string dataID) {
            return FieldsInternal.First(x => x.Model.DataId == dataID).ComponentName;
        }
        /// <summary>
        /// With values present, all three areas are used when both axes exist and something would
        /// show. Otherwise, if any value shows grand totals, the values are placed with only the
        /// columns, or only the rows, or alone. Failing that, no fields are created. Without
        /// values, columns and rows are added as given.
        /// </summary>
        void UpdatePivotFields(PivotDashboardItemViewModel viewModel) {
            FieldsInternal = new List<PivotFieldViewModelXpf>();
            bool columnsDefined = viewModel.Columns != null && viewModel.Columns.Count > 0;
            bool rowsDefined = viewModel.Rows != null && viewModel.Rows.Count > 0;
            bool valuesDefined = viewModel.Values != null && viewModel.Values.Count > 0;
            if(valuesDefined) {
                bool visibleValues = viewModel.Values.Any(x => x.ShowValues);
                bool visibleValueTotals = viewModel.Values.Any(x => x.ShowTotals);
                bool visibleValueGrandTotals = viewModel.Values.Any(x => x.ShowGrandTotals);
                // With one axis level or none, these stay true. Otherwise only the non-last levels
                // count, so columns [A without totals, B with totals] give false.
                bool visibleColumnValueTotals = true;
                bool visibleRowValueTotals = true;
                if(columnsDefined && viewModel.Columns.Count > 1) {
                    var nonLastColumns = viewModel.Columns.Except(new[] { viewModel.Columns.Last() });
                    visibleColumnValueTotals = nonLastColumns.Any(x => x.ShowTotals);
                }
                if(rowsDefined && viewModel.Rows.Count > 1) {
                    var nonLastRows = viewModel.Rows.Except(new[] { viewModel.Rows.Last() });
                    visibleRowValueTotals = nonLastRows.Any(x => x.ShowTotals);
                }
                if(columnsDefined && rowsDefined) {
                    // Values show if any value is visible, or totals show on an axis with visible
                    // subtotals, or grand totals are on for either axis.
                    if(visibleValues || (visibleValueTotals && (visibleColumnValueTotals && viewModel.ShowColumnTotals || visibleRowValueTotals && viewModel.ShowRowTotals) || visibleValueGrandTotals && (viewModel.ShowColumnGrandTotals || viewModel.ShowRowGrandTotals))) {
                        // When no value shows totals, the dimension copies lose their ShowTotals
                        // flag.
                        CreatePivotFields(PatchFieldsViewModel(viewModel.Columns, !visibleValueTotals), PivotDashboardItemArea.Columns);
                        CreatePivotFields(PatchFieldsViewModel(viewModel.Rows, !visibleValueTotals), PivotDashboardItemArea.Rows);
                        CreatePivotFields(viewModel.Values, PivotDashboardItemArea.Values);
                        return;
                    }
                }
                if(columnsDefined) {
                    if(visibleValueGrandTotals) {
                        CreatePivotFields(PatchFieldsViewModel(viewModel.Columns, !visibleValueTotals), PivotDashboardItemArea.Columns);
                        CreatePivotFields(viewModel.Values, PivotDashboardItemArea.Values);
                        return;
                    }
                }
                if(rowsDefined) {
                    if(visibleValueGrandTotals) {
                        CreatePivotFields(PatchFieldsViewModel(viewModel.Rows, !visibleValueTotals), PivotDashboardItemArea.Rows);
                        CreatePivotFields(viewModel.Values, PivotDashboardItemArea.Values);
                        return;
                    }
                }
                if(visibleValueGrandTotals) {
                    CreatePivotFields(viewModel.Values, PivotDashboardItemArea.Values);
                    return;
                }
            } else {
                if(columnsDefined)
                    CreatePivotFields(viewModel.Columns, PivotDashboardItemArea.Columns);
                if(rowsDefined)
                    CreatePivotFields(viewModel.Rows, PivotDashboardItemArea.Rows);
            }
        }
        /// <summary>
        /// Copies each column model, leaving the input untouched. ShowTotals is kept only when
        /// replaceShowTotals is false.
        /// </summary>
        IList<PivotColumnViewModel> PatchFieldsViewModel(IList<PivotColumnViewModel> fields, bool replaceShowTotals) {
            return fields.Select(x => new PivotColumnViewModel(x.Caption, x.Format, x.DataId) {
                ShowValues = x.ShowValues,
                ShowTotals = !replaceShowTotals && x.ShowTotals,
                ShowGrandTotals = x.ShowGrandTotals
            }).ToList();
        }
        /// <summary>
        /// Names combine the prefix and the list index, so the second row becomes "Row_1" with
        /// component name "DXComponentNameRow_1". The area is mapped through
        /// PivotDashboardItemViewControl.GetPivotArea.
        /// </summary>
        void CreatePivotFields(IList<PivotColumnViewModel> viewModels, PivotDashboardItemArea area, bool isVisible = true, bool isFormatCondition = false) {
            string fieldNamePrefix = GetFieldNamePrefix(area, isFormatCondition);
            for(int i = 0; i < viewModels.Count; i++) {
                PivotColumnViewModel fieldViewModel = viewModels[i];
                string name = string.Format("{0}_{1}", fieldNamePrefix, i);
                FieldsInternal.Add(new PivotFieldViewModelXpf() {
                    Name = name,
                    ComponentName = GetComponentName(name),
                    Model = fieldViewModel,
                    Area = PivotDashboardItemViewControl.GetPivotArea(area).ToFieldArea(),
                    IsVisible = isVisible
                });
                // Records the model by field name for formatting in OnFieldValueDisplayText.
                columnViewModels[name] = fieldViewModel;
            }
        }
        /// <summary>
        /// The format-condition flag takes precedence over the area. An area outside the three
        /// handled ones throws.
        /// </summary>
        static string GetFieldNamePrefix(PivotDashboardItemArea area, bool isFormatCondition = false) {
            if(isFormatCondition)
                return "FCValue";
            switch(area) {
                case PivotDashboardItemArea.Columns:
                    return "Column";
                case PivotDashboardItemArea.Rows:
                    return "Row";
                case PivotDashboardItemArea.Values:
                    return "Value";
                default: throw new InvalidOperationException();
            }
        }
        static string GetComponentName(string fieldName) {
            return PivotGridDashboardComponentNamePrefix + fieldName;
        }
    }
}
