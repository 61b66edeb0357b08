using System;
using System.Windows;
using DevExpress.DashboardXpf;
using DevExpress.DashboardXpf.Internal;
using DevExpress.Xpf.Docking;

namespace DevExpress.DashboardWpf.Internal {
	/// <summary>
	/// Attached to the docking control in the dashboard control's template. Whenever the docking
	/// control's DataContext changes it rebuilds the docking area from the dashboard view model's
	/// layout tree (IBaseDashboardViewModel.Layout); a DataContext that is not a dashboard view
	/// model leaves an empty area.
	/// </summary>
	public class DockLayoutManagerDashboardBehavior {
		public static readonly DependencyProperty BehaviorProperty = DependencyProperty.RegisterAttached("Behavior", typeof(DockLayoutManagerDashboardBehavior), typeof(DockLayoutManagerDashboardBehavior), new PropertyMetadata(null, OnBehaviorChanged));

		public static DockLayoutManagerDashboardBehavior GetBehavior(DockLayoutManager manager) {
			return (DockLayoutManagerDashboardBehavior)manager.GetValue(BehaviorProperty);
		}
		public static void SetBehavior(DockLayoutManager manager, DockLayoutManagerDashboardBehavior value) {
			manager.SetValue(BehaviorProperty, value);
		}
		static void OnBehaviorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			DockLayoutManagerDashboardBehavior oldBehavior = (DockLayoutManagerDashboardBehavior)e.OldValue;
			DockLayoutManagerDashboardBehavior newBehavior = (DockLayoutManagerDashboardBehavior)e.NewValue;
			if(oldBehavior != null)
				oldBehavior.Detach();
			if(newBehavior != null)
				newBehavior.Attach((DockLayoutManager)d);
		}

		DockLayoutManager associatedObject;

		/// <summary>
		/// An item's style is the resource keyed by its DashboardItemType (for example
		/// <c>x:Key="{x:Static dx:DashboardItemType.Chart}"</c>), found from the docking control
		/// up through the dashboard control to the application. Null, when there is none, leaves
		/// the item with its default style.
		/// </summary>
		public Style SelectStyle(IDashboardItemViewModelXpf viewModel, DashboardLayoutItem item) {
			FrameworkElement scope = associatedObject != null ? (FrameworkElement)associatedObject : item;
			return scope.TryFindResource(viewModel.ItemType) as Style;
		}
		void Attach(DockLayoutManager manager) {
			// One behavior instance serves one docking control.
			if(associatedObject != null)
				throw new InvalidOperationException("This DockLayoutManagerDashboardBehavior is already attached to another DockLayoutManager.");
			associatedObject = manager;
			manager.DataContextChanged += OnDataContextChanged;
			RebuildLayout();
		}
		void Detach() {
			associatedObject.DataContextChanged -= OnDataContextChanged;
			associatedObject = null;
		}
		void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
			RebuildLayout();
		}
		/// <summary>
		/// Builds a fresh root group and only then hands it to the docking control, so the old
		/// layout stays in place if building throws.
		/// </summary>
		void RebuildLayout() {
			LayoutGroup root = new LayoutGroup();
			IBaseDashboardViewModel viewModel = associatedObject.DataContext as IBaseDashboardViewModel;
			if(viewModel != null && viewModel.Layout != null)
				viewModel.Layout.CreateLayout(root, this);
			associatedObject.LayoutRoot = root;
		}
	}
}
