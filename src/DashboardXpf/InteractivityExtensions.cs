/*
 * Builds displayable filter values from an item state. Drill-down values come first, one entry per
 * drilled dimension, followed by the master filter values. Each entry names a dimension and lists
 * the distinct values of its column, each with a format created from that dimension.
 */
using System;
using System.Collections.Generic;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Data;
using DevExpress.DashboardCommon.Printing;
using DevExpress.DashboardCommon.Service;
using DevExpress.DashboardCommon.ViewerData;
namespace DevExpress.DashboardXpf {
    public static class InteractivityExtensions {
        public static IList<DimensionFilterValues> GetMasterFilterValues(this DashboardItemState itemState, IList<Dimension> interactivityDimensions, bool isDrillDownEnabled, int drillDownLevel) {
            List<DimensionFilterValues> dimensionMasterFilterValues = new List<DimensionFilterValues>();
            // The drill-down values form a single row, so the Nth value is matched to the Nth
            // interactivity dimension.
            FillMasterFilterValues(dimensionMasterFilterValues, interactivityDimensions, new List<object[]> { ((List<object>)itemState.DrillDownValues).ToArray() });
            // With drill-down on, master filter rows are read against only the dimension at
            // drillDownLevel, so only column 0 of each row is used.
            FillMasterFilterValues(dimensionMasterFilterValues, isDrillDownEnabled ? new List<Dimension>() { interactivityDimensions[drillDownLevel] } : interactivityDimensions, (List<object[]>)itemState.MasterFilterValues);
            return dimensionMasterFilterValues;
        }

        static void FillMasterFilterValues(List<DimensionFilterValues> dimensionMasterFilterValues, IList<Dimension> interactivityDimensions, IList<object[]> values) {
            if (values.Count > 0) {
                // Dimensions are filled only up to the first row's column count. An empty
                // drill-down row yields no entries, and so does an empty row list.
                int dimensionCount = Math.Min(interactivityDimensions.Count, values[0].Length);
                for (int i = 0; i < dimensionCount; i++) {
                    Dimension dimension = interactivityDimensions[i];
                    DimensionFilterValues dimensionFilterValues = new DimensionFilterValues() { Name = dimension.DisplayName, Truncated = false };
                    dimensionFilterValues.Values = new List<FormattableValue>();
                    List<object> dimensionValues = new List<object>();
                    for (int j = 0; j < values.Count; j++) {
                        object value = values[j][i];
                        // Each repeated value in a column is kept once, in first-seen order: rows
                        // [US, NY] and [US, LA] give US for the first dimension and NY, LA for the
                        // second.
                        if (!dimensionValues.Contains(value)) {
                            dimensionValues.Add(value);
                            dimensionFilterValues.Values.Add(new FormattableValue {
                                Format = dimension.CreateValueFormatViewModel(),
                                Type = MasterFilterValueType.SingleValue,
                                Value = value
                            });
                        }
                    }
                    dimensionMasterFilterValues.Add(dimensionFilterValues);
                }
            }
        }
    }
}
