// Stand-in for the vendor MVVM library's UI services (Mvvm.UI.ViewServiceBase, DispatcherService):
// only the members src/ calls. Both are plain classes (not attached behaviours), so a view model
// can create and register them under Mono too; Dispatcher comes from WindowsBase.
using System;
using System.Windows.Threading;

namespace DevExpress.Mvvm.UI {
	/// <summary>
	/// Base of services a view model registers in its ServiceContainer.
	/// </summary>
	public abstract class ViewServiceBase {
	}
	/// <summary>
	/// Runs actions on the dispatcher of the thread that created the service.
	/// </summary>
	public class DispatcherService : IDispatcherService {
		readonly Dispatcher dispatcher;

		public DispatcherService() {
			dispatcher = Dispatcher.CurrentDispatcher;
		}
		public void BeginInvoke(Action action) {
			if(action == null)
				throw new ArgumentNullException("action");
			dispatcher.BeginInvoke(action);
		}
		/// <summary>
		/// Runs the action synchronously; on the dispatcher's own thread it runs at once.
		/// </summary>
		public void Invoke(Action action) {
			if(action == null)
				throw new ArgumentNullException("action");
			if(dispatcher.CheckAccess())
				action();
			else
				dispatcher.Invoke(action);
		}
	}
}
