using System;

namespace DevExpress.DashboardXpf {
	public delegate void ConfigureItemDataCalculationEventHandler(object sender, ConfigureItemDataCalculationEventArgs e);

	/// <summary>
	/// Lets a handler decide, per dashboard item, whether the data service calculates all totals
	/// for it. A fresh instance does not ask for all totals.
	/// </summary>
	public class ConfigureItemDataCalculationEventArgs : EventArgs {
		readonly string dashboardItemName;

		public ConfigureItemDataCalculationEventArgs(string dashboardItemName) {
			this.dashboardItemName = dashboardItemName;
		}
		public string DashboardItemName { get { return dashboardItemName; } }
		public bool CalculateAllTotals { get; set; }
	}
}
