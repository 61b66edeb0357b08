// Stand-in for the vendor core's export and printing behind the data service
// (DashboardCommon.Native.DashboardRestfulService). The vendor core renders PDF, image and Excel
// files; this stand-in is no renderer: it makes a plain text document (ExportDocument) from the
// dashboard and the given state, with item data from the same engine as the data requests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardExport;
using DevExpress.XtraPrinting;

namespace DevExpress.DashboardCommon.Native.DashboardRestfulService {
	public partial class XPFService {
		/// <summary>
		/// The item (a group: its items) under the state, as the export document without its
		/// header line. Items the state does not name, the masters among them, take the latest
		/// state that this session's data requests gave. An unknown name throws ArgumentException.
		/// </summary>
		public IPrintable GetPrintableComponent(string itemName, DashboardState state) {
			DashboardState actualState = new DashboardState();
			if(state != null) {
				actualState.Items.AddRange(state.Items);
				actualState.Parameters.AddRange(state.Parameters);
			}
			actualState.Items.AddRange(GetKeptStates().Where(kept => !actualState.Items.Any(s => s.ItemName == kept.ItemName)));
			ExportDocument document = new ExportDocument();
			AddContent(document.Lines, dashboard.Title.Text, GetExportedItems(itemName), actualState);
			return document;
		}
		/// <summary>
		/// Writes the dashboard, or in SingleItem mode the item (a group: its items) named by
		/// itemName, under the state. The header line names the format, the mode, the size and
		/// the file name; then come the title, the parameter values, and per item its caption and
		/// its data's display texts as a tab-separated table. The export customization service is
		/// asked before the document is made, then to customize it, then for a custom export,
		/// whose document (none when null) is the one written.
		/// </summary>
		public void PerformExport(Stream stream, string itemName, ExportFormat format, DashboardExportMode exportMode, DashboardState state, IDashboardExportOptions options, int width, int height) {
			if(stream == null)
				throw new ArgumentNullException("stream");
			bool singleItem = exportMode == DashboardExportMode.SingleItem;
			IList<DashboardItem> items = singleItem ? GetExportedItems(itemName) : dashboard.Items.ToList();
			DashboardItem namedItem = singleItem ? FindItem(itemName) : null;
			IExportDocumentCustomizationService customization = serviceConfigurator != null ? serviceConfigurator.ExportDocumentCustomizationService : null;
			BeforeExportDocumentEventArgs beforeArgs = new BeforeExportDocumentEventArgs(singleItem ? namedItem.Name ?? namedItem.ComponentName : dashboard.Title.Text, dashboard.Title.Text);
			if(customization != null)
				customization.OnBeforeExportDocument(DashboardId, beforeArgs);
			ExportDocument document = new ExportDocument();
			document.Lines.Add(Row(format, exportMode, string.Format(CultureInfo.InvariantCulture, "{0}x{1}", width, height), beforeArgs.FileName));
			AddContent(document.Lines, beforeArgs.Title, items, state ?? new DashboardState());
			CustomExportEventArgs customArgs = new CustomExportEventArgs(document);
			if(customization != null) {
				customization.OnCustomizeExportDocument(DashboardId, new CustomizeExportDocumentEventArgs(document));
				customization.OnCustomExport(DashboardId, customArgs);
			}
			if(customArgs.Document != null)
				customArgs.Document.WriteTo(stream);
		}
		IList<DashboardItem> GetExportedItems(string itemName) {
			DashboardItem item = FindItem(itemName);
			DashboardItemGroup group = item as DashboardItemGroup;
			return group != null ? dashboard.Items.Where(i => i.Group == group).ToList() : new List<DashboardItem> { item };
		}
		/// <summary>
		/// Each item's data is requested as the viewer would: its own state from the dashboard
		/// state, the states of its master filter items, and the state's parameter values.
		/// </summary>
		void AddContent(List<string> lines, string title, IEnumerable<DashboardItem> items, DashboardState state) {
			lines.Add(Row("Title", title));
			foreach(DashboardParameter parameter in GetParameters(state.Parameters).OfType<DashboardParameter>())
				lines.Add(Row("Parameter", parameter.Name, FormatValue(parameter.Value)));
			foreach(DashboardItem item in items) {
				IList<string> masters = DashboardExportModelConfigurator.GetMasterFilterItems(dashboard, item.ComponentName);
				DashboardItemState ownState = state.Items.FirstOrDefault(s => s.ItemName == item.ComponentName);
				List<DashboardItemState> masterStates = state.Items.Where(s => masters.Contains(s.ItemName)).ToList();
				DashboardItemDataInfo info = GetItemData(new XpfItemState(item.ComponentName, ownState, masterStates), state.Parameters);
				lines.Add(string.Empty);
				lines.Add(Row("Item", item.ComponentName, info.ViewModel.Caption));
				AddTable(lines, info.MDData);
			}
		}
		/// <summary>
		/// A header row of dimension and measure names, then a row per combination of the axes'
		/// deepest points that has a value: the points' display texts along their paths, then
		/// the measures' display texts.
		/// </summary>
		static void AddTable(List<string> lines, MultiDimensionalData data) {
			IList<DataAxis> axes = data.Axes;
			IList<MeasureDescriptor> measures = data.GetMeasures();
			if(measures.Count == 0 && axes.All(a => a.Dimensions.Count == 0))
				return;
			lines.Add(Row(axes.SelectMany(a => a.Dimensions).Select(d => d.Name).Concat(measures.Select(m => m.Name)).ToArray()));
			foreach(AxisPoint[] cell in MultiDimensionalData.GetDeepestCells(axes)) {
				MultiDimensionalData slice = cell.Aggregate(data, (d, p) => d.GetSlice(p));
				MeasureValue[] values = measures.Select(slice.GetValue).ToArray();
				if(values.Length > 0 && values.All(v => v.Value == null && v.DisplayText == null))
					continue;
				lines.Add(Row(cell.SelectMany(p => p.RootPath).Select(p => p.DisplayText).Concat(values.Select(v => v.DisplayText)).ToArray()));
			}
		}
		static string FormatValue(object value) {
			IEnumerable values = value as IEnumerable;
			if(values != null && !(value is string))
				return string.Join(", ", values.Cast<object>().Select(FormatValue));
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}
		static string Row(params object[] cells) {
			return string.Join("\t", cells.Select(c => (Convert.ToString(c, CultureInfo.InvariantCulture) ?? string.Empty).Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ')));
		}
	}
}
