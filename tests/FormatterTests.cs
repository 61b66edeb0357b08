/*
 * Checks that a legend formatter for a choropleth map, built from the measure's F1K format, writes
 * 1500 as "1.5K".
 */
using DevExpress.DashboardCommon.Native;
using DevExpress.DashboardCommon.Viewer;
using DevExpress.DashboardXpf;
using Xunit;

namespace DashboardViewer.Tests {
	// The chart's axis formatters can't load under Mono (their Format takes the WPF chart's Axis2D).
	public class FormatterTests {
		[Fact]
		public void MapLegendFormatterFormatsWithTheMeasureFormat() {
			var info = TestData.Service("<ChoroplethMap ComponentName=\"map\" DataSource=\"ds\" AttributeName=\"NAME\"><AttributeDimension UniqueId=\"dRegion\" DataMember=\"Region\"/>" +
				"<Measures><Measure UniqueId=\"mSales\" DataMember=\"Sales\" Format=\"F1K\"/></Measures></ChoroplethMap>").Load("map");
			var controller = new ChoroplethMapViewerDataController(info.MDData, "dRegion");
			// The measure is found by its UniqueId, and the formatter built from its format is set
			// on MapFormatter.
			var formatter = new MapFormatter { Formatter = FormatterBase.CreateFormatter(controller.GetMeasureFormat("mSales")) };
			Assert.Equal("1.5K", formatter.Format(1500));
		}
	}
}
