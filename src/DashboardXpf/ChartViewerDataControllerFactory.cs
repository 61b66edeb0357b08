/*
 * Chooses the viewer data controller for a chart-like dashboard item by testing the view model's
 * type in order: scatter, chart, pie, then range filter. The first match wins, and null is
 * returned for any other type. Every controller receives the same data, series configurator cache,
 * drill-down state and design-mode flag.
 */
using System.Collections;
using System.Collections.Generic;
using DevExpress.DashboardCommon.Viewer;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardCommon.ViewModel;

namespace DevExpress.DashboardXpf {
	public static class ChartViewerDataControllerFactory {
		public static ChartViewerDataControllerBase CreateInstance(DashboardItemViewModel viewModel, MultiDimensionalData data, ChartSeriesConfiguratorCache configuratorCache, IDictionary<string, IList> drillDownState, bool isDesignMode) {
			// Scatter is tested before the general chart type, so a scatter view model never
			// reaches the chart branch even if it would also match that type.
			var scatterItemViewModel = viewModel as ScatterChartDashboardItemViewModel;
			if (scatterItemViewModel != null)
				return new ScatterChartViewerDataController(scatterItemViewModel, data, configuratorCache, drillDownState, isDesignMode);
			var chartItemViewModel = viewModel as ChartDashboardItemViewModel;
			if (chartItemViewModel != null) {
				return new ChartViewerDataController(chartItemViewModel, data, configuratorCache, drillDownState, isDesignMode);
			}
			var pieItemViewModel = viewModel as PieDashboardItemViewModel;
			if (pieItemViewModel != null) {
				// Pie items choose among four controllers. Values provided as arguments are tested
				// first, then a missing summary series member, then whether element selection is
				// enabled in the content description; arguments-and-series is the remaining case.
				if (pieItemViewModel.ProvideValuesAsArguments) {
					return new PieViewerOnlySeriesDataController(pieItemViewModel, data, configuratorCache, drillDownState, isDesignMode);
				}
				if (pieItemViewModel.SummarySeriesMember == null) {
					return new PieViewerOnlyArgumentsDataController(pieItemViewModel, data, configuratorCache, drillDownState, isDesignMode);
				}
				if(pieItemViewModel.ContentDescription != null && pieItemViewModel.ContentDescription.ElementSelectionEnabled)
					return new PieViewerElementSelectionEnabledDataController(pieItemViewModel, data, configuratorCache, drillDownState, isDesignMode);
				else
					return new PieViewerArgumentsAndSeriesDataController(pieItemViewModel, data, configuratorCache, drillDownState, isDesignMode);
			}
			var filterItemViewModel = viewModel as RangeFilterDashboardItemViewModel;
			if (filterItemViewModel != null) {
				return new RangeFilterViewerDataController(filterItemViewModel, data, configuratorCache, drillDownState, isDesignMode);
			}
			return null;
		}
	}
}
