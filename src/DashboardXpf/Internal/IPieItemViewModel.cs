namespace DevExpress.DashboardXpf.Internal {
	/// <summary>
	/// A pie item as its view sees it: a KPI item that also maps a chart data object back to the
	/// slice item built for it.
	/// </summary>
	public interface IPieItemViewModel : IKpiItemViewModel {
		/// <summary>
		/// Returns null for a data object no slice was built for.
		/// </summary>
		object GetPiePointItem(object obj);
	}
}
