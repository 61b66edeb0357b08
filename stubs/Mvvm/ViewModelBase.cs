// Stand-in for the vendor MVVM library's view-model base and its service container (Mvvm.ViewModelBase,
// ServiceContainer, ISupportServices, ISupportParentViewModel, IDispatcherService, GetService extensions):
// only the members src/ calls. No WPF types in any field, so these load under Mono.
using System;
using System.Collections.Generic;

namespace DevExpress.Mvvm {
	public interface ISupportParentViewModel {
		object ParentViewModel { get; set; }
	}
	public interface ISupportServices {
		IServiceContainer ServiceContainer { get; }
	}
	public interface IServiceContainer {
		void RegisterService(object service);
		T GetService<T>() where T : class;
	}
	/// <summary>
	/// Services registered on a view model. A lookup tries this container first, the latest
	/// registration winning, then the container of the owner's parent view model, and so on up.
	/// </summary>
	public class ServiceContainer : IServiceContainer {
		readonly object owner;
		readonly List<object> services = new List<object>();

		public ServiceContainer(object owner) {
			this.owner = owner;
		}
		public void RegisterService(object service) {
			if(service == null)
				throw new ArgumentNullException("service");
			services.Remove(service);
			services.Add(service);
		}
		public T GetService<T>() where T : class {
			return GetService<T>(new HashSet<ServiceContainer>());
		}
		T GetService<T>(HashSet<ServiceContainer> visited) where T : class {
			if(!visited.Add(this))
				return null;
			for(int i = services.Count - 1; i >= 0; i--) {
				T service = services[i] as T;
				if(service != null)
					return service;
			}
			ISupportParentViewModel child = owner as ISupportParentViewModel;
			ISupportServices parent = child != null ? child.ParentViewModel as ISupportServices : null;
			ServiceContainer parentContainer = parent != null ? parent.ServiceContainer as ServiceContainer : null;
			if(parentContainer != null)
				return parentContainer.GetService<T>(visited);
			return parent != null ? parent.ServiceContainer.GetService<T>() : null;
		}
	}
	public abstract class ViewModelBase : BindableBase, ISupportServices, ISupportParentViewModel {
		IServiceContainer serviceContainer;
		object parentViewModel;

		protected IServiceContainer ServiceContainer {
			get {
				if(serviceContainer == null)
					serviceContainer = new ServiceContainer(this);
				return serviceContainer;
			}
		}
		IServiceContainer ISupportServices.ServiceContainer { get { return ServiceContainer; } }
		object ISupportParentViewModel.ParentViewModel {
			get { return parentViewModel; }
			set {
				if(ReferenceEquals(value, this))
					throw new InvalidOperationException("A view model cannot be its own parent.");
				parentViewModel = value;
			}
		}
	}
	public static class ServiceContainerExtensions {
		/// <summary>
		/// The service of type T registered on the view model or one of its parents; null if none.
		/// </summary>
		public static T GetService<T>(this ISupportServices viewModel) where T : class {
			if(viewModel == null)
				throw new ArgumentNullException("viewModel");
			return viewModel.ServiceContainer.GetService<T>();
		}
		/// <summary>
		/// As GetService, but throws when no service of type T is registered.
		/// </summary>
		public static T GetRequiredService<T>(this ISupportServices viewModel) where T : class {
			T service = GetService<T>(viewModel);
			if(service == null)
				throw new InvalidOperationException(string.Format("The service {0} is not registered.", typeof(T).Name));
			return service;
		}
	}
	public interface IDispatcherService {
	}
	/// <summary>
	/// Event data that keeps the control that raised an event together with the event's own data.
	/// </summary>
	public class ItemEventArgsBase<TEventArgs> : EventArgs {
		public object Sender { get; }
		public TEventArgs OriginalEvent { get; }
	}
}
