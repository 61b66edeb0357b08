/*
 * Event data carrying an item name and a ViewModelChangeReason, both set only by the constructor.
 */
using System;

namespace DevExpress.DashboardXpf {
	public class ViewModelChangeEventArgs : EventArgs {
		public string ItemName { get; private set; }
		public ViewModelChangeReason Reason { get; private set; }
		public ViewModelChangeEventArgs(string itemName, ViewModelChangeReason reason) {
			this.ItemName = itemName;
			this.Reason = reason;
		}
	}
}
