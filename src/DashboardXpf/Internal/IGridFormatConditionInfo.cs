namespace DevExpress.DashboardXpf.Internal {
	/// <summary>
	/// One conditional-formatting rule of a grid or pivot, ready for the grid's formatting: the
	/// expression it applies to, the expression limiting it to matching cells, and the format.
	/// Bars are drawn differently from the other formats, hence IsBar.
	/// </summary>
	public interface IGridFormatConditionInfo {
		object Format { get; }
		string Expression { get; }
		string SelectiveExpression { get; }
		bool IsBar { get; }
	}
}
