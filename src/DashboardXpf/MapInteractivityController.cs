/*
 * Map controller with a shift mode, switched by ActivateShiftMode and DeactivateShiftMode. In that
 * mode a non-empty click becomes a fresh selection: the master filter is cleared and MultiSelect
 * is called before and after forwarding the click. Empty clicks in shift mode are ignored.
 */
using System.Collections.Generic;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.ViewerData;

namespace DevExpress.DashboardXpf
{
	public class MapInteractivityController : InteractivityController
	{
		bool shiftMode;

		public bool IsShiftMode { get { return shiftMode; } }

		public MapInteractivityController(string[] targetAxis, IInteractivityClient interactivityClient, DataDashboardItem dataDashboardItem)
			: base(targetAxis, interactivityClient, dataDashboardItem)
		{
		}

		public override void ProcessMouseClick(IList<AxisPointTuple> axisPointTuples)
		{
			if (IsShiftMode)
			{
				if (axisPointTuples.Count > 0)
				{
					ClearMasterFilter();
					MultiSelect();
					base.ProcessMouseClick(axisPointTuples);
					MultiSelect();
				}
			}
			else
				base.ProcessMouseClick(axisPointTuples);
		}
		public void ActivateShiftMode()
		{
			shiftMode = true;
		}

		public void DeactivateShiftMode()
		{
			shiftMode = false;
		}
	}
}
