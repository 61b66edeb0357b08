/*
 * Shared fixtures for the viewer tests: four sales rows, a dashboard built from XML around one
 * object data source, and small fakes for the service host, an interactivity client and a chart
 * series. Service wraps a test's item XML in a dashboard whose data source "ds" is filled through
 * Host, and Host's data loading callback returns the rows. The extension methods then load an
 * item's data, look up an item, or pick axis points by display text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Native.DashboardRestfulService;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardXpf;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.DataAccess;
using DevExpress.DataAccess.ConnectionParameters;
using DevExpress.DataAccess.Excel;
using DevExpress.DataAccess.Sql;

namespace DashboardViewer.Tests {
	/// <summary>
	/// Row type of the object data source; its property names are the DataMember values used in the
	/// item XML.
	/// </summary>
	public class Sale {
		public string Region { get; set; }
		public string City { get; set; }
		public int Year { get; set; }
		public DateTime Date { get; set; }
		public double Sales { get; set; }
		public double Target { get; set; }
	}

	/// <summary>
	/// The viewer side of the data service: hands the test's rows to the object data source.
	/// </summary>
	class Host : IDataEventsProvider, IDataServiceConfigurator, IServiceDataConnectionParametersProvider {
		public object Rows;
		public IDataSourceLifeCycleConfigurator LifeCycleConfigurator => null;
		public IServiceDataConnectionParametersProvider DataConnectionParametersProvider => this;
		public IObjectDataSourceCustomFillService CustomObjectDataSourceFillService => null;
		public IDBSchemaProviderEx DbSchemaProviderEx => null;
		public IServiceCustomParametersProvider CustomParametersProvider => null;
		public IDataSessionConsumer DataSessionConsumer => null;
		public ICustomPaletteProvider CustomPaletteProvider => null;
		public ICustomizeItemDataCalculationService CustomizeItemDataCalculationService => null;
		public IExportDocumentCustomizationService ExportDocumentCustomizationService => null;
		public IDashboardCustomizationService DashboardCustomizationService => null;
		public void RaiseValidateCustomSql(string d, ValidateDashboardCustomSqlQueryEventArgs a) { }
		public bool RaiseCustomAssemblyLoading(string d, string n, string c, BeforeLoadCustomAssemblyEventArgs e) => false;
		/// <summary>
		/// Ignores the names passed in and returns the same Rows object for every load.
		/// </summary>
		public object RaiseDataLoading(string d, string c, string n) => Rows;
		public DataConnectionParametersBase RaiseConfigureDataConnection(string d, string c, string n, DataConnectionParametersBase p) => p;
		public DataConnectionParametersBase RaiseHandleConnectionError(string d, string n, ConnectionErrorEventArgs a) => null;
		public CriteriaOperator RaiseCustomFilterExpression(string d, CustomFilterExpressionEventArgs e) => null;
		/// <summary>
		/// Rethrows the loading error, so a failed fill surfaces as an exception in the test.
		/// </summary>
		public void RaiseDataLoadingError(string d, DataLoadingErrorEventArgs e) => throw e.Error;
		public void RaiseExcelDataSourceBeforeFill(string d, string c, string n, BeforeFillEventArgs e) { }
	}

	/// <summary>
	/// Records what an interactivity behavior tells its item.
	/// </summary>
	class Client : IInteractivityClient {
		/// <summary>
		/// Callback names in the order they were raised, so tests can assert the sequence.
		/// </summary>
		public readonly List<string> Calls = new List<string>();
		public List<AxisPointTuple> Selection;
		public void RaiseDrillDown() => Calls.Add("DrillDown");
		public void RaiseDrillUp() => Calls.Add("DrillUp");
		public void RaiseElementSelect() => Calls.Add("ElementSelect");
		public void RaiseMasterClear() => Calls.Add("MasterClear");
		public void RaiseMasterFilterSet() => Calls.Add("MasterFilterSet");
		public void SetSelection(List<AxisPointTuple> values) {
			Calls.Add("SetSelection");
			// Copies the list, so later changes the caller makes to its own list don't alter the
			// recorded selection.
			Selection = new List<AxisPointTuple>(values);
		}
	}

	/// <summary>
	/// Minimal series for the chart controllers. Tests set Point and ValueDataMember to choose the
	/// series point and measure a data source is built for; AxisY is always null.
	/// </summary>
	class Series : DevExpress.DashboardCommon.Viewer.ISeries {
		public object AxisY => null;
		public AxisPoint Point { get; set; }
		public string ValueDataMember { get; set; }
	}

	static class TestData {
		/// <summary>
		/// One row per year, with no row for 2022, so value-based scales have a gap. East totals 30
		/// sales against a target of 27, and West totals 12 against 13.
		/// </summary>
		public static List<Sale> Sales() {
			return new List<Sale> {
				new Sale { Region = "East", City = "Boston", Year = 2019, Date = new DateTime(2019, 3, 1), Sales = 10, Target = 12 },
				new Sale { Region = "East", City = "NewYork", Year = 2020, Date = new DateTime(2020, 3, 1), Sales = 20, Target = 15 },
				new Sale { Region = "West", City = "Denver", Year = 2021, Date = new DateTime(2021, 3, 1), Sales = 5, Target = 4 },
				new Sale { Region = "West", City = "Seattle", Year = 2023, Date = new DateTime(2023, 3, 1), Sales = 7, Target = 9 },
			};
		}
		public static XPFService Service(string itemsXml, object rows = null) {
			// Item XML goes between the Items tags, and each item must name DataSource "ds" to
			// reach the rows.
			string xml = "<Dashboard><DataSources><ObjectDataSource ComponentName=\"ds\" Name=\"Sales\"/></DataSources><Items>" + itemsXml + "</Items></Dashboard>";
			Dashboard dashboard = new Dashboard();
			dashboard.LoadFromXml(new MemoryStream(Encoding.UTF8.GetBytes(xml)));
			// The ?? operator only replaces null, so an empty list reaches the data source as zero
			// rows.
			return new XPFService(new Host { Rows = rows ?? Sales() }, null, dashboard);
		}
		/// <summary>
		/// The params array becomes the list of master states, empty rather than null when no
		/// masters are given.
		/// </summary>
		public static DashboardItemDataInfo Load(this XPFService service, string itemName, DashboardItemState own = null, params DashboardItemState[] masters) {
			return service.GetDashboardItemData(new XpfItemState(itemName, own, masters.ToList()));
		}
		public static DataDashboardItem Item(this XPFService service, string itemName) {
			// Throws if the named item is not a data item.
			return (DataDashboardItem)service.Dashboard.Items[itemName];
		}
		public static AxisPointTuple Tuple(this MultiDimensionalData data, string axis, string displayText) {
			// Takes the first axis point whose display text matches and throws if none does, so
			// the text should be unique on that axis.
			return data.CreateTuple(data.GetAxisRoot(axis).GetAllAxisPoints(false).First(p => p.DisplayText == displayText));
		}
		public static string[] Texts(this MultiDimensionalData data, string axis) {
			// Display texts in the order GetAxisPoints returns the points.
			return data.GetAxisPoints(axis).Select(p => p.DisplayText).ToArray();
		}
	}
}
