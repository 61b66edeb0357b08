/*
 * View model for a grid dashboard item in the WPF viewer. It loads grid data through
 * XpfDataService and builds column view models, including hidden helper columns for conditional
 * formatting. It turns the formatting rules into GridFormatConditionInfo objects and forwards grid
 * events (display text, custom summaries, mouse clicks, key up) to a GridInteractivityController.
 * OnDataLoaded stores the conditional model and data source, adds extra property descriptors, sets
 * Data, sets up focus or selection, and then raises Columns. Reading Columns rebuilds the column
 * list that Totals walks. Enumerating FormatConditions refills showBarOnlyColumns, which drives
 * the hidden display-text columns and the blank cell text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Data;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Viewer;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.DashboardCommon.Native.DashboardRestfulService;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using DevExpress.DashboardXpf.Internal;

namespace DevExpress.DashboardXpf {
	[DevExpress.Mvvm.DataAnnotations.POCOViewModel]
	public class GridItemViewModelXpf : BaseDashboardItemViewModelXpf, IGridInteractivityClient, IGridItemViewModel {
		/// <summary>
		/// Created in CreateInteractivityController. CurrentItem, the key handler and the mouse
		/// handlers all use it without a null check.
		/// </summary>
		GridInteractivityController interactivityController;
		MultiDimensionalData mdData;
		GridMultiDimensionalDataSource dataSource;
		List<GridColumnViewModelXpf> columns;
		MultiSelectMode multiSelectMode;
		/// <summary>
		/// Used as a set of field names; the values are always null. A field is added when its bar
		/// rule has ShowBarOnly set.
		/// </summary>
		readonly Hashtable showBarOnlyColumns = new Hashtable();
		public override DashboardItemType ItemType {
			get { return DashboardItemType.Grid; }
		}
		public ICommand CustomColumnDisplayTextCommand { get; set; }
		public ICommand CustomSummaryCommand { get; set; }
		public ICommand MouseDoubleClickCommand { get; set; }
		public ICommand MouseUpCommand { get; set; }
		public virtual IEnumerable<object> FormatConditions { get; protected set; }
		public virtual IList SelectedItems { get; set; }
		public virtual object CurrentItem {
			// A current item exists only in Single master filter mode. In any other mode the
			// getter returns null and the setter is ignored.
			get { return AllowInitiallyFocusedRow ? interactivityController.CurrentItem : null; }
			set {
				if(AllowInitiallyFocusedRow) {
					interactivityController.CurrentItem = value;
					RaisePropertyChanged("CurrentItem");
				}
			}
		}
		public MultiSelectMode SelectionMode {
			get { return multiSelectMode; }
		}
		public bool AllowInitiallyFocusedRow {
			get { return MasterFilterMode == DashboardItemMasterFilterMode.Single; }
		}
		public GridViewNavigationStyle NavigationStyle {
			get { return IsInteractivityEnabled ? GridViewNavigationStyle.Row : GridViewNavigationStyle.None; }
		}
		public IEnumerable Columns {
			get {
				// Every read builds new column view models and replaces the cached list. Totals
				// reads that cached list.
				columns = new List<GridColumnViewModelXpf>();
				foreach(GridColumnViewModel viewModel in ViewModel.Columns) {
					columns.Add(new GridColumnViewModelXpf(this, viewModel));
				}
				if(ConditionalModel != null) {
					// GetFormatConditions is an iterator, so this assignment runs none of its
					// body. showBarOnlyColumns is filled only when FormatConditions is enumerated,
					// and the loop below sees whatever the last enumeration left there.
					FormatConditions = GetFormatConditions();
					foreach(FormatRuleModelBase ruleModel in ConditionalModel.RuleModels) {
						// Adds one hidden column per rule that carries the rule's
						// FormatConditionMeasureId. The Contains expressions built in
						// GetFormatConditions read this column.
						GridColumnViewModelXpf columnViewModel = new GridColumnViewModelXpf(this, new GridColumnViewModel() { DataId = ruleModel.FormatConditionMeasureId });
						columnViewModel.IsHiddenColumn = true;
						columns.Add(columnViewModel);
					}
					foreach(string key in showBarOnlyColumns.Keys) {
						// Adds a hidden column for each bar-only field. Its id is the field name
						// plus DisplayTextPostfix, for example "Sales" followed by the postfix.
						GridColumnViewModelXpf columnViewModel = new GridColumnViewModelXpf(this, new GridColumnViewModel() { DataId = key + GridMultiDimensionalDataSource.DisplayTextPostfix });
						columnViewModel.IsHiddenColumn = true;
						columns.Add(columnViewModel);
					}
				}
				return columns;
			}
		}
		public bool HasTotals {
			get { return ViewModel.TotalsCount > 0; }
		}
		public IEnumerable Totals {
			get {
				List<object> totalsList = new List<object>();
				// Returns an empty list until Columns has been read at least once.
				if(columns != null) {
					foreach(GridColumnViewModelXpf totalsColumn in columns) {
						GridColumnViewModel viewModel = totalsColumn.ColumnViewModel;
						foreach(GridColumnTotalViewModel total in viewModel.Totals) {
							totalsList.Add(new GridSummaryItemViewModelXpf() { Total = total, DataId = viewModel.DataId });
						}
					}
				}
				return totalsList;
			}
		}
		public virtual IEnumerable Data { get; set; }
		public TextWrapping TextWrapping {
			get {
				return ViewModel.WordWrap ? TextWrapping.Wrap : TextWrapping.NoWrap;
			}
		}
		public GridDashboardItemViewModel ViewModel {
			get { return (GridDashboardItemViewModel)ItemViewModel; }
		}
		public virtual ConditionalFormattingModel ConditionalModel { get; protected set; }
		public GridItemViewModelXpf(object parent, string itemName)
			: base(parent, itemName) {
			this.CustomColumnDisplayTextCommand = CreateCustomColumnDisplayTextCommand();
			this.CustomSummaryCommand = CreateCustomSummaryCommand();
			this.MouseDoubleClickCommand = CreateMouseDoubleClickCommand();
			this.MouseUpCommand = CreateMouseUpCommand();
		}
		public void BestFit(GridControl grid) {
			// In Manual width mode the grid's widths are left as they are.
			if(ViewModel.ColumnWidthMode == GridColumnWidthMode.Manual)
				return;
			((TableView)grid.View).BestFitColumns();
			// Batches the width changes so the grid applies them together.
			grid.Columns.BeginUpdate();
			foreach(GridColumn column in grid.Columns) {
				if(ViewModel.ColumnWidthMode == GridColumnWidthMode.AutoFitToContents) {
					// In AutoFitToContents mode, the fitted width also becomes the minimum width,
					// so columns cannot shrink below their content.
					column.MinWidth = column.Width.Value;
				}
				// Each fitted width becomes a star weight, so columns share the available space in
				// proportion. For example, fitted widths of 100 and 50 share the space 2:1.
				column.Width = new GridColumnWidth(column.Width.Value, GridColumnUnitType.Star);
			}
			grid.Columns.EndUpdate();
		}
		public override void Update(XpfItemModel itemModel) {
			base.Update(itemModel);
			// The selection mode is reset to the default only when interactivity is enabled.
			// Otherwise the previous mode is kept.
			if(IsInteractivityEnabled) {
				multiSelectMode = GetDefaultSelectMode();
			}
		}
		public override DashboardLayoutItem CreateLayoutItem() {
			return new GridDashboardLayoutItem();
		}
		public bool IsBarOnlyColumn(string fieldName) {
			return showBarOnlyColumns.ContainsKey(fieldName);
		}
		public virtual IEnumerable<object> GetFormatConditions() {
			// Requires a parent BaseDashboardViewModelXpf. The theme check is passed to the format
			// helpers.
			bool isBlackTheme = ThemeHelper.IsBlackTheme(this.GetParentViewModel<BaseDashboardViewModelXpf>().DashboardControl);
			Color defaultBackColor = Color.White;
			// Runs when enumeration starts, so each enumeration rebuilds the bar-only set from
			// scratch.
			showBarOnlyColumns.Clear();
			for(int styleIndex = 0; styleIndex < this.ConditionalModel.FormatConditionStyleSettings.Count; styleIndex++) {
				StyleSettingsModel styleModel = ConditionalModel.FormatConditionStyleSettings[styleIndex];
				// Each style setting points back to its rule through RuleIndex. Several styles may
				// share one rule.
				var rule = (GridFormatRuleModel)ConditionalModel.RuleModels[styleModel.RuleIndex];
				// A bar rule draws from the normalized value measure, and SelectiveExpression
				// limits it to rows whose condition measure contains the marker "s{index}s". Any
				// other rule uses that marker test as its main expression. For example, style
				// index 2 matches "s2s".
				if(rule.ConditionModel is BarConditionModel) {
					// The Contains check prevents a second Add for the same field, because
					// Hashtable.Add throws on a duplicate key.
					if(((BarConditionModel)rule.ConditionModel).BarOptions.ShowBarOnly && !showBarOnlyColumns.Contains(rule.ApplyToDataId))
						AddShowBarOnlyColumn(rule.ApplyToDataId);
					yield return new GridFormatConditionInfo() {
						Rule = rule,
						StyleSettingsModel = styleModel,
						Expression = String.Format("[{0}]", rule.NormalizedValueMeasureId),
						SelectiveExpression = String.Format("Contains([{0}], 's{1}s')", rule.FormatConditionMeasureId, styleIndex),
						Format = FormatConditionHelper.GetBarConditionFormat(rule.ConditionModel, styleModel, isBlackTheme, defaultBackColor),
					};
				} else
					yield return new GridFormatConditionInfo() {
						Rule = rule,
						StyleSettingsModel = styleModel,
						Expression = String.Format("Contains([{0}], 's{1}s')", rule.FormatConditionMeasureId, styleIndex),
						Format = FormatConditionHelper.GetConditionFormat(rule.ConditionModel, styleModel, isBlackTheme, defaultBackColor),
					};
			}
		}
		void AddShowBarOnlyColumn(string fieldName) {
			showBarOnlyColumns.Add(fieldName, null);
		}
		protected virtual ICommand CreateCustomColumnDisplayTextCommand() {
			return new DelegateCommand<CustomColumnDisplayTextEventArgs>((args) => OnCustomColumnDisplayText(args));
		}
		protected virtual ICommand CreateCustomSummaryCommand() {
			return new DelegateCommand<ItemEventArgsBase<CustomSummaryEventArgs>>((args) => OnCustomSummary(args));
		}
		protected virtual ICommand CreateMouseDoubleClickCommand() {
			return new DelegateCommand<ItemEventArgsBase<MouseButtonEventArgs>>((args) => OnGridMouseDoubleClick(args));
		}
		protected virtual ICommand CreateMouseUpCommand() {
			return new DelegateCommand<ItemEventArgsBase<MouseButtonEventArgs>>((args) => OnGridMouseUp(args));
		}
		public void OnPreviewKeyDown(KeyEventArgs args) {
		}
		public void OnPreviewKeyUp(KeyEventArgs args) {
			interactivityController.KeyUp(args);
		}
		public void OnCustomColumnDisplayText(CustomColumnDisplayTextEventArgs args) {
			// Indices outside the data source keep the grid's default text.
			if(args.ListSourceIndex < 0 || args.ListSourceIndex >= dataSource.Count)
				return;
			string displayTextField = args.Column.FieldName + GridMultiDimensionalDataSource.DisplayTextPostfix;
			// Only columns that have a companion display-text property are changed.
			if(dataSource.Properties.Contains(displayTextField)) {
				object displayTextValue = dataSource.Properties[displayTextField].GetValue(dataSource[args.ListSourceIndex]);
				// Bar-only columns show empty text, so only the bar is drawn.
				args.DisplayText = showBarOnlyColumns.Contains(args.Column.FieldName) ? String.Empty : displayTextValue.ToString();
			}
		}
		public void OnCustomSummary(ItemEventArgsBase<CustomSummaryEventArgs> e) {
			CustomSummaryEventArgs args = e.OriginalEvent;
			// If Data is not a GridDataTypedList, the summary is left without a value.
			GridDataTypedList gridData = this.Data as GridDataTypedList;
			if(gridData != null) {
				MultiDimensionalData mdData = gridData.MdData;
				GridSummaryItem customSummary = (GridSummaryItem)args.Item;
				// The summary item's Tag holds the id of a value in the multidimensional data. Its
				// DisplayText becomes the total.
				args.TotalValue = mdData.GetValue(customSummary.Tag.ToString()).DisplayText;
				args.TotalValueReady = true;
			}
		}
		public void OnGridMouseDoubleClick(ItemEventArgsBase<MouseButtonEventArgs> args) {
			ProcessMouseAction(args, (rowHandle) => interactivityController.ProcessMouseDoubleClick(rowHandle));
		}
		public void OnGridMouseUp(ItemEventArgsBase<MouseButtonEventArgs> args) {
			ProcessMouseAction(args, (rowHandle) => interactivityController.ProcessMouseClick(rowHandle));
		}
		void ProcessMouseAction(ItemEventArgsBase<MouseButtonEventArgs> args, Action<int> command) {
			if(!CheckMouseButtonEventArgs(args.OriginalEvent))
				return;
			GridControl grid = (GridControl)args.Sender;
			int rowHandle = grid.View.GetRowHandleByMouseEventArgs(args.OriginalEvent);
			// Only a click on a real row is forwarded. The event is then marked handled so the
			// grid does not process it further.
			if(rowHandle != GridControl.InvalidRowHandle) {
				command(rowHandle);
				args.OriginalEvent.Handled = true;
			}
		}
		protected override void OnMultiSelect() {
			base.OnMultiSelect();
			// Each call toggles between Cell mode and the default mode for the current master
			// filter mode.
			if(multiSelectMode == MultiSelectMode.Cell)
				multiSelectMode = GetDefaultSelectMode();
			else
				multiSelectMode = MultiSelectMode.Cell;
		}
		protected override InteractivityControllerBase CreateInteractivityController(DataDashboardItem dataDashboardItem) {
			// Keeps a typed reference for the grid-specific calls and also returns it to the base
			// class.
			interactivityController = new GridInteractivityController(TargetAxis, this, dataDashboardItem);
			return interactivityController;
		}
		protected override DashboardItemDataInfo LoadDataCore(XpfItemState state) {
			return XpfDataService.GetGridData(state);
		}
		protected override void OnDataLoaded(DashboardItemDataInfo result) {
			ConditionalModel = result.ConditionalModel;
			this.mdData = result.MDData;
			// The loaded data must be a GridMultiDimensionalDataSource, otherwise this cast
			// throws.
			this.dataSource = (GridMultiDimensionalDataSource)result.Data;
			foreach(GridColumnViewModel column in ViewModel.Columns) {
				// Hyperlink and sparkline columns get an extra property descriptor built from
				// existing ones. Sparkline columns use their start and end display-text
				// properties.
				if(column.ColumnType == GridColumnType.Hyperlink)
					dataSource.Properties.Add(new XpfGridHyperlinkPD(dataSource.Properties[column.DataId]));
				else if(column.ColumnType == GridColumnType.Sparkline)
					dataSource.Properties.Add(new XpfGridSparklineToolTipPD(column.DataId, dataSource.Properties[column.DataId + GridMultiDimensionalDataSource.SparklineStartDisplayText], dataSource.Properties[column.DataId + GridMultiDimensionalDataSource.SparklineEndDisplayText]));
			}
			Data = new GridDataTypedList(result);
			// Wrapping the focus and selection changes in BeginUpdate and EndUpdate batches them.
			// The finally block makes sure EndUpdate runs even if an exception occurs.
			interactivityController.BeginUpdate();
			try {
				// In Single mode with nothing focused, row 0 gets focus. Otherwise the selection
				// is copied from the controller.
				if(AllowInitiallyFocusedRow && CurrentItem == null) {
					CurrentItem = 0;
				} else {
					SelectedItems = interactivityController.SelectedItems;
				}
			} finally {
				interactivityController.EndUpdate();
			}
			// Raised last, so bound columns are rebuilt after the data and conditional model are
			// in place.
			RaisePropertyChanged("Columns");
		}
		public void OnNavigate(HyperlinkEditRequestNavigationEventArgs args, int rowIndex) {
			// Reaches the column view model through the hyperlink editor's cell DataContext, then
			// reads the URL from that column's URL property for the given row.
			EditGridCellData cellData = (EditGridCellData)((HyperlinkEdit)args.OriginalSource).DataContext;
			GridColumnViewModelXpf viewModel = (GridColumnViewModelXpf)cellData.Column.DataContext;
			PropertyDescriptor hyperlinkUrlProperty = dataSource.Properties[viewModel.HyperlinkUrlDataId];
			args.NavigationUrl = hyperlinkUrlProperty.GetValue(dataSource[rowIndex]).ToString();
		}
		MultiSelectMode GetDefaultSelectMode() {
			// Multiple master filter mode selects whole rows. Any other mode allows no selection.
			return MasterFilterMode == DashboardItemMasterFilterMode.Multiple ? MultiSelectMode.Row : MultiSelectMode.None;
		}
#region IGridInteractivityClient implementation
		object IGridInteractivityClient.GetDataRowValue(int rowHandle, string dimensionId) {
			// Uses the row handle as an index into the data source and walks up from that row's
			// axis point to the requested dimension.
			return AxisPoint.GetParent((AxisPoint)(dataSource[rowHandle]), dimensionId);
		}
		int IGridInteractivityClient.GetValueIndex(object[] value) {
			// Looks up the axis point for the values on the first target axis and returns its
			// first row index. First throws if no row matches.
			AxisPoint point = mdData.GetAxisPointByUniqueValues(TargetAxis.First(), value);
			return dataSource.GetRowIndices(new AxisPoint[] { point }).First();
		}
#endregion
	}
	public class GridFormatConditionInfo : IGridFormatConditionInfo {
		public GridFormatRuleModel Rule { get; set; }
		public StyleSettingsModel StyleSettingsModel { get; set; }
		public object Format { get; set; }
		public string Expression { get; set; }
		public string SelectiveExpression { get; set; }
		/// <summary>
		/// Computed from the rule on every read, so Rule must be set first.
		/// </summary>
		public bool IsBar { get { return Rule.ConditionModel is BarConditionModel; } }
	}
	/// <summary>
	/// Pairs a column total with the DataId of the column it belongs to.
	/// </summary>
	public class GridSummaryItemViewModelXpf {
		public string DataId { get; set; }
		public GridColumnTotalViewModel Total { get; set; }
	}
}
