/*
 * Declares a two-member enum, with Up valued 0 and Down valued 1.
 */
namespace DevExpress.DashboardWpf.Internal {
	public enum LockMode {
		Up = 0,
		Down = 1,
	}
}
