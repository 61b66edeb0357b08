// Stand-in for the vendor core's data processing layer (DataProcessing). src/ names no type of
// this namespace (CardItemViewModelXpf.cs only imports it); the summary kind a measure is
// aggregated with lives here so that the namespace exists and the data engine can use it.
namespace DevExpress.DataProcessing {
	public enum SummaryType {
		Count,
		Sum,
		Min,
		Max,
		Average
	}
}
