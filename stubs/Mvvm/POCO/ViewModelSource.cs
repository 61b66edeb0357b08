// Stand-in for the vendor MVVM library's POCO view-model factory and helpers (Mvvm.POCO.ViewModelSource,
// parent view model extensions): only the members src/ calls. This plain form generates no proxy
// type: Create builds the view model itself, so virtual properties raise no change notifications
// and POCO conventions (On...Changed methods, DependsOnProperties) are not applied.
using System;
using System.Linq.Expressions;

namespace DevExpress.Mvvm.POCO {
	public static class ViewModelSource {
		public static T Create<T>() where T : class, new() {
			return new T();
		}
		/// <summary>
		/// Compiles and runs the construction expression, e.g. () => new X(a, b) { P = c }.
		/// </summary>
		public static T Create<T>(Expression<Func<T>> constructorExpression) where T : class {
			if(constructorExpression == null)
				throw new ArgumentNullException("constructorExpression");
			return constructorExpression.Compile()();
		}
	}
	public static class POCOViewModelExtensions {
		public static void SetParentViewModel(this ISupportParentViewModel viewModel, object parentViewModel) {
			if(viewModel == null)
				throw new ArgumentNullException("viewModel");
			viewModel.ParentViewModel = parentViewModel;
		}
		/// <summary>
		/// The parent view model as T; null when there is none or it is not a T.
		/// </summary>
		public static T GetParentViewModel<T>(this ISupportParentViewModel viewModel) where T : class {
			if(viewModel == null)
				throw new ArgumentNullException("viewModel");
			return viewModel.ParentViewModel as T;
		}
	}
}
