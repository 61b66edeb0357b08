/*
 * Checks how the range filter turns the four sample rows into a scale. The argument type and the
 * kind of values choose a value, date or discrete scale. Positions are normalized between the
 * first and last argument, and selections are clamped, snapped or refused. Each test goes through
 * Scale, which runs the same chain of view model, data controller, range data and scale, then
 * reads positions, Min and Max intervals or formatted labels.
 */
using System.Collections;
using System.Collections.Generic;
using DevExpress.DashboardCommon.Viewer;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.DashboardXpf;
using DevExpress.DashboardXpf.DataProxies;
using DevExpress.XtraEditors;
using Xunit;

namespace DashboardViewer.Tests {
	public class RangeScaleTests {
		/// <summary>
		/// What RangeItemViewModelXpf does on a data load and a resize: the formatter and range
		/// data from the loaded data, then the scale and its ruler.
		/// </summary>
		static IRangeClientScale Scale(string dataMember, ChartArgumentType type, out RangeControlClientData data, string format = "", object rows = null) {
			var info = TestData.Service("<RangeFilter ComponentName=\"range\" DataSource=\"ds\"><Argument DataMember=\"" + dataMember + "\"" + format + "/><Measures><Measure DataMember=\"Sales\"/></Measures></RangeFilter>", rows).Load("range");
			var viewModel = (RangeFilterDashboardItemViewModel)info.ViewModel;
			// The type the stand-in derives from the column is overridden, as a numeric column shown
			// as categories would be.
			viewModel.Argument.Type = type;
			var controller = new RangeFilterViewerDataController(viewModel, info.MDData, new ChartSeriesConfiguratorCache(), new Dictionary<string, IList>(), false);
			data = RangeFilterDataHelper.CreateRangeData(info.MDData, viewModel, new RangeFilterFormatter(controller, viewModel));
			return RangeClientHelper.CreateScale(data, true);
		}
		static NormalizedRangeInfo Range(double start, double end, RangeControlValidationType type) {
			return new NormalizedRangeInfo(start, end, type, ChangedBoundType.Both);
		}

		[Fact]
		public void ScalePlacesYearsByValueAndValidatesSelections() {
			// Years 2019 to 2023 span 4, so a year maps to (year - 2019) / 4. 2021 gives 0.5, and
			// 2022, which has no row, still gives 0.75, because placement follows the value and
			// not the index.
			IRangeClientScale scale = Scale("Year", ChartArgumentType.Numerical, out RangeControlClientData data);
			Assert.Equal(new object[] { 2019, 2020, 2021, 2023 }, data.Arguments);
			Assert.Equal(0.5, scale.GetNormalizedValue(2021));
			Assert.Equal(0.75, scale.GetNormalizedValue(2022));
			Assert.Equal(1, scale.GetNormalizedValue(scale.End));
			Assert.Equal(new[] { 0, 0.5, 1 }, scale.GetRuler(30));

			// Auto clamps to the scale and snaps to the ruler.
			NormalizedRangeInfo auto = Range(-0.2, 0.3, RangeControlValidationType.Auto);
			// Auto raises -0.2 to 0 and moves 0.3 to the ruler tick at 0.5, writing both into the
			// same object. Max then becomes the single-year interval at 2021.
			Assert.True(scale.ValidateRange(auto));
			Assert.Equal(new[] { 0, 0.5 }, new[] { auto.Start, auto.End });
			var max = (IntervalValue)scale.Max;
			Assert.Equal(new object[] { 2021, 2021, "2.021K" }, new[] { max.Left, max.Right, max.DisplayText });

			// None keeps 0.1 as given: 0.1 * 4 = 0.4 years past 2019, so Min is the interval
			// between 2019 and 2020.
			Assert.True(scale.ValidateRange(Range(0.1, 0.2, RangeControlValidationType.None)));
			var min = (IntervalValue)scale.Min;
			Assert.Equal(new object[] { 0.1, 2019, 2020 }, new[] { min.NormalizedValue, min.Left, min.Right });
			Assert.False(scale.ValidateRange(Range(0.8, 0.2, RangeControlValidationType.None)));
			Assert.Same(min, scale.Min);
		}

		[Theory]
		[InlineData("Date", ChartArgumentType.DateTime, nameof(DateTimeRangeClientScale), 731 / 1461.0)]
		[InlineData("Year", ChartArgumentType.Qualitative, nameof(DiscreteRangeClientScale), 2 / 3.0)]
		[InlineData("City", ChartArgumentType.Numerical, nameof(DiscreteRangeClientScale), 2 / 3.0)]
		public void ScaleKindFollowsArgumentTypeAndValues(string dataMember, ChartArgumentType type, string scaleType, double third) {
			IRangeClientScale scale = Scale(dataMember, type, out RangeControlClientData data);
			Assert.Equal(scaleType, scale.GetType().Name);
			// Dates are placed by days: 2019-03-01 to 2021-03-01 is 731 of the 1461 days up to
			// 2023-03-01. Discrete scales place by index, here 2 of the 3 steps between four
			// arguments.
			Assert.Equal(third, scale.GetNormalizedValue(data.Arguments[2]), 6);
			Assert.Equal(double.NaN, scale.GetNormalizedValue("Chicago"));
		}

		[Fact]
		public void BoundsSnapInwardAndEmptyDataRejectsEveryRange() {
			IRangeClientScale scale = Scale("Year", ChartArgumentType.Numerical, out RangeControlClientData data);
			// Bounds snap inward: a start at 2020.5 moves up to 2021 (0.5), and an end at 2022
			// moves down to 2021 as well.
			Assert.Equal(0.5, scale.GetNormalizedMinValue(2020.5));
			Assert.Equal(0.5, scale.GetNormalizedMaxValue(2022));
			// Values beyond the scale are not clamped: (2030 - 2019) / 4 = 2.75.
			Assert.Equal(2.75, scale.GetNormalizedMinValue(2030));
			Assert.Equal(double.NegativeInfinity, scale.GetNormalizedMinValue("x"));
			Assert.Equal(double.PositiveInfinity, scale.GetNormalizedMaxValue("x"));

			// The empty list is not null, so it reaches the data source, and the range data ends
			// up with no arguments.
			IRangeClientScale empty = Scale("Year", ChartArgumentType.Numerical, out data, rows: new List<Sale>());
			Assert.False(data.IsValid);
			Assert.False(empty.ValidateRange(Range(0, 1, RangeControlValidationType.Auto)));
			Assert.Equal(string.Empty, empty.ValueToString(0.5));
		}

		[Theory]
		[InlineData("Date", " Format=\"yyyy-MM\"", ChartArgumentType.DateTime, "2021-03")]
		[InlineData("Year", " Format=\"F1\"", ChartArgumentType.Qualitative, "2021")]
		[InlineData("Year", " Format=\"F1A\"", ChartArgumentType.Numerical, "2.0K")]
		public void FormatterTakesTheLabelFormatByArgumentType(string dataMember, string format, ChartArgumentType type, string third) {
			Scale(dataMember, type, out RangeControlClientData data, format);
			// The third argument is 2021, or 2021-03-01 for Date. Dates and Numerical arguments
			// take the format, while the Qualitative case shows the plain year.
			Assert.Equal(third, data.Formatter.Format(data.Arguments[2]));
		}
	}
}
