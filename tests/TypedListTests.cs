/*
 * Checks the typed lists and helpers that hand item data to the viewer's controls: grid columns,
 * bar sizes, deltas and sparkline texts, grid format-rule columns, delta colors and images, the
 * pie list over a chart data source, hyperlink cells and treemap tile colors. Each test loads one
 * item from XML over the sample sales through TestData.Service. It then wraps the result in the
 * list, controller or generator under test and reads values row by row through property
 * descriptors or direct calls. Expected numbers follow from the regional totals: East has 30 sales
 * against a target of 27, and West has 12 against 13.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Native.DashboardRestfulService;
using DevExpress.DashboardCommon.Viewer;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.DashboardXpf;
using Xunit;

namespace DashboardViewer.Tests {
	public class TypedListTests {
		/// <summary>
		/// Grid with one row per region, a Sales column, a Sales-against-Target delta, and a Sales
		/// sparkline over Year with one decimal.
		/// </summary>
		static GridDataTypedList Grid() {
			XPFService service = TestData.Service("<Grid ComponentName=\"grid\" DataSource=\"ds\"><Dimensions><Dimension UniqueId=\"dRegion\" DataMember=\"Region\"/></Dimensions>" +
				"<Measures><Measure UniqueId=\"mSales\" DataMember=\"Sales\"/></Measures>" +
				"<DeltaColumns><DeltaColumn UniqueId=\"delta\"><Actual DataMember=\"Sales\"/><Target DataMember=\"Target\"/></DeltaColumn></DeltaColumns>" +
				"<SparklineArgument DataMember=\"Year\"/><SparklineColumns><Measure UniqueId=\"spark\" DataMember=\"Sales\" Format=\"F1\"/></SparklineColumns></Grid>");
			// Item state with no own state and an empty master list.
			return new GridDataTypedList(service.GetGridData(new XpfItemState("grid", null, new List<DashboardItemState>())));
		}

		[Fact]
		public void GridListReadsRowsByIndexWithBarsDeltasAndSparklineEnds() {
			GridDataTypedList list = Grid();
			PropertyDescriptorCollection columns = list.GetItemProperties(null);
			// East is row 0 and West is row 1, and each data column comes with a _DisplayText
			// companion.
			Assert.Equal(2, list.Count);
			Assert.Equal(new[] { "dRegion", "dRegion_DisplayText", "mSales", "mSales_DisplayText" }, columns.Cast<PropertyDescriptor>().Take(4).Select(c => c.Name));
			Assert.Equal(new object[] { "West", 12.0 }, new[] { columns["dRegion"].GetValue(list[1]), columns["mSales"].GetValue(list[1]) });

			// Bars span zero and the column's values (East 30, West 12); text that is no number counts as 0.
			Assert.Equal(0.4m, list.NormalizeValue("mSales", 12));
			// With all values positive, zero lies at the start of the bar range.
			Assert.Equal(0m, list.GetZeroPosition("mSales"));
			Assert.Equal(0m, list.NormalizeValue("mSales", "n/a"));

			// East's 30 over a target of 27 gives an up arrow counted good, and West's 12 under 13
			// gives a down arrow counted bad.
			DeltaValue east = list.GetDeltaValue("delta", 0), west = list.GetDeltaValue("delta", 1);
			Assert.Equal(new object[] { IndicatorType.UpArrow, true, IndicatorType.DownArrow, false }, new object[] { east.IndicatorType, east.IsGood, west.IndicatorType, west.IsGood });
			// East's sparkline starts with its 2019 value of 10 and West's ends with its 2023
			// value of 7, both formatted F1. The other two ends are expected to be null.
			Assert.Equal(new[] { "10.0", null, null, "7.0" }, new[] { list.GetSparklineTextValue("spark", 0, true), list.GetSparklineTextValue("spark", 0, false), list.GetSparklineTextValue("spark", 1, true), list.GetSparklineTextValue("spark", 1, false) });
		}

		[Fact]
		public void GridListCarriesTheStyleTokensAndBarValuesOfFormatRules() {
			XPFService service = TestData.Service("<Grid ComponentName=\"grid\" DataSource=\"ds\"><Dimensions><Dimension UniqueId=\"dRegion\" DataMember=\"Region\"/></Dimensions>" +
				"<Measures><Measure UniqueId=\"mSales\" DataMember=\"Sales\"/></Measures><FormatRules><Value DataItem=\"mSales\" Condition=\"Greater\" Value=\"20\" BackColor=\"Red\"/>" +
				"<Bar DataItem=\"mSales\" ShowBarOnly=\"true\"/></FormatRules></Grid>");
			// The Value rule marks Sales above 20, and the Bar rule draws bars over Sales.
			GridDataTypedList list = new GridDataTypedList(service.GetGridData(new XpfItemState("grid", null, new List<DashboardItemState>())));
			PropertyDescriptorCollection columns = list.GetItemProperties(null);
			// East 30 meets "greater than 20", West 12 does not; both get the bar, sized by the largest value.
			Assert.Equal(new object[] { "s0s", "s1s", 1m }, new[] { "FormatRule0", "FormatRule1", "FormatRule1_NormalizedValue" }.Select(c => columns[c].GetValue(list[0])));
			// West fails rule 0, so that column has empty text, and its bar is 12 / 30 = 0.4.
			Assert.Equal(new object[] { "", "s1s", 0.4m }, new[] { "FormatRule0", "FormatRule1", "FormatRule1_NormalizedValue" }.Select(c => columns[c].GetValue(list[1])));
		}

		[Fact]
		public void DeltaInfoPicksTheColorInRuleOrderAndDrawsOnlyRealIndicators() {
			// A null indicator, or true in the third argument, gives the actual value color before
			// the indicator is looked at. Otherwise the indicator and the good flag choose the
			// color.
			var info = new DeltaInfo();
			Assert.Equal(DeltaColors.Good, info.GetTextColor(IndicatorType.UpArrow, true, false));
			Assert.Equal(DeltaColors.Bad, info.GetTextColor(IndicatorType.DownArrow, false, false));
			Assert.Equal(DeltaColors.ActualValueColor, info.GetTextColor(IndicatorType.DownArrow, false, true));
			Assert.Equal(DeltaColors.ActualValueColor, info.GetTextColor(null, false, false));
			Assert.Equal(DeltaColors.Neutral, info.GetTextColor(IndicatorType.None, false, false));
			Assert.Equal(DeltaColors.Warning, info.GetTextColor(IndicatorType.Warning, false, false));

			// None and null give no image, while an up arrow gives a 22 by 16 image.
			Assert.Null(info.GetImage(IndicatorType.None, true));
			Assert.Null(info.GetImage(null, true));
			Assert.Equal(new Size(22, 16), info.GetImage(IndicatorType.UpArrow, true).Size);
		}

		[Fact]
		public void PieListExposesTheSliceColumnsOfTheChartSource() {
			var info = TestData.Service("<Pie ComponentName=\"pie\" DataSource=\"ds\"><Arguments><Dimension UniqueId=\"dRegion\" DataMember=\"Region\"/></Arguments>" +
				"<Measures><Measure UniqueId=\"mSales\" DataMember=\"Sales\"/><Measure UniqueId=\"mTarget\" DataMember=\"Target\"/></Measures></Pie>").Load("pie");
			var controller = (PieViewerDataControllerBase)ChartViewerDataControllerFactory.CreateInstance(info.ViewModel, info.MDData, new ChartSeriesConfiguratorCache(), new Dictionary<string, IList>(), false);
			// The pie has no series dimensions, so there is a single series point and Single
			// succeeds.
			AxisPoint pie = controller.GetSeriesAxisPoints(null).Single();
			var source = controller.GetDataSourceXPF(new Series { Point = pie, ValueDataMember = "mTarget" }, null);
			var list = new PieDataTypedList(null, source);
			PropertyDescriptorCollection columns = list.GetItemProperties(null);
			Assert.Equal(2, list.Count);
			// Only the chosen measure appears, after the Color and argument columns.
			Assert.Equal(new[] { "Color", "dRegion", "mTarget" }, columns.Cast<PropertyDescriptor>().Select(c => c.Name));
			// West's target is 4 + 9 = 13.
			Assert.Equal(new object[] { "West", 13.0 }, new[] { columns[1].GetValue(source[1]), columns[2].GetValue(source[1]) });
		}

		[Fact]
		public void GridHyperlinkColumnLinksThePatternFilledWithTheRowsValue() {
			DashboardItemDataInfo info = TestData.Service("<Grid ComponentName=\"grid\" DataSource=\"ds\"><Dimensions><Dimension UniqueId=\"dCity\" DataMember=\"City\"/></Dimensions>" +
				"<HyperlinkColumns><HyperlinkColumn Dimension=\"dCity\" UriPattern=\"https://example.com/city/{0}\"/></HyperlinkColumns></Grid>").GetGridData(new XpfItemState("grid", null, new List<DashboardItemState>()));
			GridColumnViewModel column = ((GridDashboardItemViewModel)info.ViewModel).Columns.Single();
			var source = (GridMultiDimensionalDataSource)info.Data;
			Assert.Equal(GridColumnType.Hyperlink, column.ColumnType);
			// The descriptor fills the pattern's {0} with the row's city, which is Boston for row
			// 0.
			Assert.Equal("https://example.com/city/Boston", new XpfGridHyperlinkPD(source.Properties[column.DataId]).GetValue(source[0]));
			// The display text column keeps the plain value.
			Assert.Equal("Boston", source.Properties[column.DataId + GridMultiDimensionalDataSource.DisplayTextPostfix].GetValue(source[0]));
		}

		[Fact]
		public void TreemapTilesOfDimensionValuesTakePaletteColors() {
			DashboardItemDataInfo info = TestData.Service("<Treemap ComponentName=\"treemap\" DataSource=\"ds\"><Arguments><Dimension DataMember=\"Region\"/><Dimension DataMember=\"City\"/></Arguments>" +
				"<Measures><Measure DataMember=\"Sales\"/></Measures></Treemap>").Load("treemap");
			IList<DashboardTreemapNode> nodes = new DashboardTreemapNodeGeneratorXpf((TreemapDashboardItemViewModel)info.ViewModel, info.MDData, null).Generate();
			Color[] colors = nodes.Concat(nodes.SelectMany(n => n.Children)).Select(n => n.Color).ToArray();
			// Two regions plus four cities give 6 tiles.
			Assert.Equal(6, colors.Length);
			Assert.DoesNotContain(Color.Empty, colors);
			// The two regions get different palette colors.
			Assert.NotEqual(colors[0], colors[1]);
		}
	}
}
