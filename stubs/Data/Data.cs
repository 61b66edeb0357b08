// Stand-in for the vendor data library's parameter contract (Data.IParameter): src/ only passes lists of it along.
namespace DevExpress.Data {
	public interface IParameter {
	}
}
