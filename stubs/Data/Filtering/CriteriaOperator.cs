// Stand-in for the vendor data library's filter criteria (Data.Filtering.CriteriaOperator): src/ only stores
// and passes criteria along, so this is the bare base type, with no parsing or evaluation yet.
namespace DevExpress.Data.Filtering {
	public abstract class CriteriaOperator {
	}
}
