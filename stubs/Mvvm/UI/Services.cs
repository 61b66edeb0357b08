// Stand-in for the vendor MVVM library's UI services (Mvvm.UI.ViewServiceBase, DispatcherService):
// only the members src/ calls. Both are plain classes (not attached behaviours), so a view model
// can create and register them under Mono too.

namespace DevExpress.Mvvm.UI {
	/// <summary>
	/// Base of services a view model registers in its ServiceContainer.
	/// </summary>
	public abstract class ViewServiceBase {
	}
	public class DispatcherService : IDispatcherService {
	}
}
