/*
 * Shows a text box item whose RTF document can pull in measure values through document variables.
 * OnDataLoaded stores the loaded multidimensional data, rebuilds a map from measure ID to display
 * text, and then decodes the item's Base64 RTF as ASCII into Rtf. OnCalculateDocumentVariable
 * answers variable lookups from that map.
 */
using System;
using System.Collections.Generic;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Native;
using DevExpress.DashboardCommon.Native.DashboardRestfulService;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.DashboardCommon.Viewer;
using DevExpress.XtraRichEdit;
using DevExpress.DashboardCommon.ViewerData;

namespace DevExpress.DashboardXpf {
    public class TextBoxItemViewModelXpf : BaseDashboardItemViewModelXpf {
        public override DashboardItemType ItemType { get { return DashboardItemType.TextBox; } }
        public virtual bool ReadOnly { get; set; }
        public virtual string Rtf { get; set; }
        private MultiDimensionalData dataSource;
        readonly Dictionary<string, string> docVariableValues = new Dictionary<string, string>();
        TextBoxDashboardItemViewModel ViewModel {
            get { return (TextBoxDashboardItemViewModel)ItemViewModel; }
        }
        public TextBoxItemViewModelXpf(object parent, string itemName)
            : base(parent, itemName) {
            ReadOnly = true;
        }
        public override DashboardLayoutItem CreateLayoutItem() {
            return new TextBoxDashboardLayoutItem();
        }
        public void OnCalculateDocumentVariable(CalculateDocumentVariableEventArgs args) {
            // Before any data has loaded, the event is left unhandled. After that, it is marked
            // handled even for an unknown variable name, in which case no value is set.
            if(dataSource != null) {
                string variableValue;
                if(docVariableValues.TryGetValue(args.VariableName, out variableValue))
                    args.Value = variableValue;
                args.Handled = true;
            }
        }
        protected override DashboardItemDataInfo LoadDataCore(XpfItemState state) {
            return XpfDataService.GetDashboardItemData(state);
        }
        protected override void OnDataLoaded(DashboardItemDataInfo result) {
            Rtf = null;
            dataSource = result.MDData;
            // The variables are rebuilt before Rtf is assigned, so lookups made by the new
            // document find the current values.
            UpdateDocVariables(dataSource);
            // Throws if Base64Rtf is not valid Base64. The bytes are read as ASCII, so any byte
            // above 127 becomes '?'.
            byte[] byteArray = Convert.FromBase64String(ViewModel.Base64Rtf);
            var encoding = new System.Text.ASCIIEncoding();
            Rtf = encoding.GetString(byteArray);
        }
        void UpdateDocVariables(MultiDimensionalData data) {
            // Null data keeps the previous values. Otherwise the map is rebuilt with one entry per
            // measure, keyed by its ID, and a duplicate ID makes Add throw.
            if(data != null) {
                docVariableValues.Clear();
                MeasureDescriptorCollection measureCollection = data.GetMeasures();
                foreach(MeasureDescriptor measure in measureCollection) {
                    MeasureValue measureValue = data.GetValue(measure);
                    docVariableValues.Add(measure.ID, measureValue.DisplayText);
                }
            }
        }
    }
}
