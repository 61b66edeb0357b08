/*
 * Turns the gauge item's multidimensional data into a list of gauge elements for display.
 * GetDataSource walks every gauge, and for each axis element the data controller returns, it packs
 * the element's values into a GaugeModel through CreateGaugeModel. It then wraps that model, with
 * its axis point, in a GaugeElementInfo. Without data info, it returns an empty list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Data;
using DevExpress.DashboardCommon.Native;
using DevExpress.DashboardCommon.Native.DashboardRestfulService;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.DashboardCommon.Viewer;
using DevExpress.DashboardXpf.Internal;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;

namespace DevExpress.DashboardXpf {
	public class GaugeItemViewModelXpf : KpiItemViewModelXpf {
		public GaugeItemViewModelXpf(object parent, string itemName)
			: base(parent, itemName) {
		}
		GaugeDashboardItemViewModel ViewModel { get { return (GaugeDashboardItemViewModel)ItemViewModel; } }
		public override DashboardItemType ItemType { get { return DashboardItemType.Gauge; } }
		public bool ShowGaugeCaptions { get { return ViewModel.ShowGaugeCaptions; } }
		public DashboardCommon.GaugeViewType ViewType { get { return ViewModel.ViewType; } }
		public override DashboardLayoutItem CreateLayoutItem() {
			return new GaugeDashboardLayoutItem();
		}
		protected override IEnumerable GetDataSource(DashboardItemDataInfo dataInfo) {
			List<IKpiInteractivityElement> gaugeElements = new List<IKpiInteractivityElement>();
			if(dataInfo != null) {
				GaugeViewerDataController viewerDataController = new GaugeViewerDataController(dataInfo.MDData, ViewModel, IsDrillUpButtonVisible, false);
				foreach(GaugeViewModel gaugeViewModel in ViewModel.Gauges) {
					// The range is computed once per gauge and shared by all of that gauge's
					// elements, so they are drawn against the same bounds.
					GaugeRangeModel gaugeRangeModel = viewerDataController.CalculateGaugeRange(gaugeViewModel);
					foreach(var pair in viewerDataController.GetAxisElementData(gaugeViewModel)) {
						GaugeModel gaugeModel = CreateGaugeModel(gaugeViewModel, CreateGaugeData(pair.Value), gaugeRangeModel);
						// The element is created through the POCO view-model source rather than
						// with new, so it gets the generated subclass, which adds change
						// notification for virtual properties such as Selected.
						GaugeElementInfo gaugeElement = ViewModelSource.Create(() => new GaugeElementInfo(this, gaugeModel, pair.Key));
						gaugeElements.Add(gaugeElement);
					}
				}
			}
			return gaugeElements;
		}
		GaugeData CreateGaugeData(KpiViewerElementData kpiData) {
			return new GaugeData(kpiData.Title, kpiData.SelectionData, kpiData.DeltaValues);
		}
		GaugeModel CreateGaugeModel(GaugeViewModel gaugeViewModel, GaugeData gaugeData, GaugeRangeModel rangeModel) {
			float? target = null;
			DashboardCommon.IndicatorType deltaIndicatorType = DashboardCommon.IndicatorType.None;
			bool isGood = true;
			string valueText = gaugeData.ValueText;
			float value = System.Convert.ToSingle(gaugeData.Value);
			// A single-value gauge keeps Value, with no target, no delta indicator and a good
			// state. Otherwise the actual value, the target, the indicator and the good flag all
			// come from the delta data.
			if(!gaugeData.SingleValue) {
				value = System.Convert.ToSingle(gaugeData.ActualValue);
				target = System.Convert.ToSingle(gaugeData.TargetValue);
				deltaIndicatorType = gaugeData.IndicatorType;
				isGood = gaugeData.IsGood;
			}
			IList selectionValues = gaugeData.SelectionValues;
			string[] labelCaption = new string[] { };
			// Captions stay empty when gauge captions are hidden. With selection values, the
			// formatter's main title is used, with its subtitle as a second entry only when the
			// subtitle is non-empty. Without selection values, the gauge title alone is used.
			if(ViewModel.ShowGaugeCaptions) {
				labelCaption = new string[] { gaugeData.Title };
				if(selectionValues != null) {
					var titleFormatter = new ElementTitleFormatter(gaugeData.SelectionCaptions);
					var mainTitle = titleFormatter.MainTitle;
					var subTitle = titleFormatter.SubTitle;
					labelCaption = String.IsNullOrEmpty(subTitle) ? new[] { mainTitle } : new[] { mainTitle, subTitle };
				}
			}
			string[] valueLabel = new string[] { valueText };
			return new GaugeModel(valueLabel, labelCaption, value, target, rangeModel, selectionValues, deltaIndicatorType, isGood, Color.Transparent, gaugeViewModel.ID);
		}
	}
}
