/*
 * Picks one InteractivityBehavior per data dashboard item when it is constructed. It forwards
 * every button flag, the item state, and mouse, keyboard, data-load and master-filter calls to
 * that behavior. Filter element types get a dedicated behavior. Other items get one chosen by
 * master filter mode and drill-down. The controller also subscribes to the behavior's
 * DrillDownPerformed event to record drill-down state. Map and treemap controllers derive from it
 * and reshape clicks before forwarding them.
 */
using System.Collections.Generic;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Native;
using DevExpress.DashboardCommon.Printing;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardXpf;

namespace DevExpress.DashboardXpf
{
    public class InteractivityController : ItemInteractivityController
    {
        public InteractivityBehavior InteractivityBehavior { get { return interactivityBehavior; } }
        /// <summary>
        /// Item state belongs to the behavior; the controller keeps none of its own.
        /// </summary>
        public override DashboardItemState ItemState { get { return interactivityBehavior.ItemState; } }

        /// <summary>
        /// Each flag is read from the behavior on every access, so it always reflects the
        /// behavior's current values.
        /// </summary>
        public override bool IsMultiSelectButtonVisible { get { return interactivityBehavior.IsMultiSelectButtonVisible; } }
        public override bool IsClearMasterFilterButtonVisible { get { return interactivityBehavior.IsClearMasterFilterButtonVisible; } }
        public override bool IsDrillUpButtonVisible { get { return interactivityBehavior.IsDrillUpButtonVisible; } }
        public override bool IsSelectElementButtonVisible { get { return interactivityBehavior.IsSelectElementButtonVisible; } }
        public override bool IsMultiSelectButtonEnabled { get { return interactivityBehavior.IsMultiSelectButtonEnabled; } }
        public override bool IsClearMasterFilterButtonEnabled { get { return interactivityBehavior.IsClearMasterFilterButtonEnabled; } }
        public override bool IsDrillUpButtonEnabled { get { return interactivityBehavior.IsDrillUpButtonEnabled; } }
        public override bool IsInteractivityEnabled { get { return interactivityBehavior.IsInteractivityEnabled; } }


        /// <summary>
        /// Readonly and assigned only in the constructor, so every forwarded call reaches the same
        /// behavior for the controller's lifetime.
        /// </summary>
        readonly InteractivityBehavior interactivityBehavior;

        public InteractivityController(string[] targetAxis, IInteractivityClient interactivityClient, DataDashboardItem dataDashboardItem)
            : base(targetAxis, dataDashboardItem)
        {
            // These settings only feed CreateInteractivityBehavior; filter elements receive the
            // item itself instead.
            DashboardItemMasterFilterMode masterFilterMode = dataDashboardItem.MasterFilterMode;
            bool isDrillDownEnabled = dataDashboardItem.IsDrillDownEnabled;
            string itemName = dataDashboardItem.ComponentName;
            IList<Dimension> selectionDimensions = dataDashboardItem.SelectionDimensionList;
            IElementContainer elementContainer = dataDashboardItem.ElementContainer;
            
            // Combo box, list box and tree view items must be FilterElementDashboardItem
            // instances, or the cast throws InvalidCastException. Every other type string,
            // including PIVOT and CHART, goes through CreateInteractivityBehavior with the same
            // arguments.
            switch (Helper.GetDashboardItemType(dataDashboardItem)) {
                case "COMBOBOX":
                case "LISTBOX":
                case "TREEVIEW":
                    interactivityBehavior = new FilterElementInteractivityBehavior(interactivityClient, itemName, selectionDimensions, targetAxis, (FilterElementDashboardItem)dataDashboardItem);
                    break;
                case "PIVOT":
                    interactivityBehavior = CreateInteractivityBehavior(masterFilterMode, isDrillDownEnabled, interactivityClient, itemName, selectionDimensions, targetAxis, elementContainer);
                    break;
                case "CHART":
                    interactivityBehavior = CreateInteractivityBehavior(masterFilterMode, isDrillDownEnabled, interactivityClient, itemName, selectionDimensions, targetAxis, elementContainer);
                    break;
                default:
                    interactivityBehavior = CreateInteractivityBehavior(masterFilterMode, isDrillDownEnabled, interactivityClient, itemName, selectionDimensions, targetAxis, elementContainer);
                    break;
            }
            // Drill-downs performed by the behavior pass their event args to SetDrillDownState,
            // keeping the controller's drill-down state in step.
            interactivityBehavior.DrillDownPerformed += (s, e) => { SetDrillDownState(e); };
        }

        /// <summary>
        /// Single mode yields a single-filter behavior, Multiple mode a multiple-filter one, and
        /// any other mode a drill-down-only or inert one. In each case the drill-down variant is
        /// picked when drill-down is enabled. For example, Multiple with drill-down yields
        /// MultipleMasterFilterDrillDownInteractivityBehavior.
        /// </summary>
        InteractivityBehavior CreateInteractivityBehavior(DashboardItemMasterFilterMode masterFilterMode, bool isDrillDownEnabled, IInteractivityClient interactivityClient, string itemName, IList<Dimension> interactivityDimensions, string[] targetAxis, IElementContainer elementContainer)
        {
            switch (masterFilterMode)
            {
                case DashboardItemMasterFilterMode.Single:
                    if (isDrillDownEnabled)
                        return new SingleMasterFilterDrillDownInteractivityBehavior(interactivityClient, itemName, interactivityDimensions, targetAxis, elementContainer);
                    else
                        return new SingleMasterFilterInteractivityBehavior(interactivityClient, itemName, interactivityDimensions, targetAxis, elementContainer);
                case DashboardItemMasterFilterMode.Multiple:
                    if (isDrillDownEnabled)
                        return new MultipleMasterFilterDrillDownInteractivityBehavior(interactivityClient, itemName, interactivityDimensions, targetAxis, elementContainer);
                    else
                        return new MultipleMasterFilterInteractivityBehavior(interactivityClient, itemName, interactivityDimensions, targetAxis, elementContainer);
                // Without master filtering an item can still drill down; with drill-down off,
                // NonInteractivityBehavior ignores all clicks.
                default:
                    if (isDrillDownEnabled)
                        return new DrillDownInteractivityBehavior(interactivityClient, itemName, interactivityDimensions, targetAxis, elementContainer);
                    else
                        return new NonInteractivityBehavior(interactivityClient, itemName, interactivityDimensions, targetAxis, elementContainer);
            }
        }

        /// <summary>
        /// Input is handed to the behavior unchanged; subclasses override this to prepare the
        /// selection first.
        /// </summary>
        public override void ProcessMouseClick(IList<AxisPointTuple> axisPointTuples)
        {
            interactivityBehavior.ProcessMouseClick(axisPointTuples);
        }

        public override void ProcessMouseDoubleClick(AxisPointTuple axisPointTuple)
        {
            interactivityBehavior.ProcessMouseDoubleClick(axisPointTuple);
        }

        public override void ClearMasterFilter()
        {
            interactivityBehavior.ClearMasterFilter();
        }

        public override void DrillUp()
        {
            interactivityBehavior.DrillUp();
        }

        public override void SelectElement(string elementName)
        {
            interactivityBehavior.SelectElement(elementName);
        }

        public override void MultiSelect()
        {
            interactivityBehavior.MultiSelect();
        }

        public override void KeyDown(System.Windows.Input.KeyEventArgs e)
        {
            interactivityBehavior.KeyDown(e);
        }

        public override void KeyUp(System.Windows.Input.KeyEventArgs e)
        {
            interactivityBehavior.KeyUp(e);
        }

        /// <summary>
        /// Data loads go only to the behavior; the base controller's OnDataLoaded is not called
        /// here.
        /// </summary>
        public override void OnDataLoaded(MultiDimensionalData mDData)
        {
            interactivityBehavior.OnDataLoaded(mDData);
        }

        public override IList<DimensionFilterValues> GetMasterFilterValues()
        {
            // The displayed filter values are computed by the behavior, not by the controller.
            return interactivityBehavior.GetMasterFilterValues();
        }
    }
}
