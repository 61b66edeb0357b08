// Stand-in for the vendor data library's filter criteria (Data.Filtering.CriteriaOperator): src/ only stores
// and passes criteria along; parsing and the SQL form are in CriteriaParser.cs.
namespace DevExpress.Data.Filtering {
	public abstract partial class CriteriaOperator {
	}
}
