using System.Windows;
using System.Windows.Controls;
using DevExpress.DashboardXpf.Internal;

namespace DevExpress.DashboardWpf {
	/// <summary>
	/// The dashboard control without its data plumbing: it holds the dashboard view model that its
	/// template shows (title and docking area, Themes/Generic.xaml) and the print option.
	/// </summary>
	public abstract class DashboardControlBase : Control {
		static readonly DependencyPropertyKey DashboardViewModelPropertyKey = DependencyProperty.RegisterReadOnly("DashboardViewModel", typeof(IBaseDashboardViewModel), typeof(DashboardControlBase), new PropertyMetadata(null));
		public static readonly DependencyProperty DashboardViewModelProperty = DashboardViewModelPropertyKey.DependencyProperty;
		/// <summary>
		/// Printing single items is allowed unless turned off.
		/// </summary>
		public static readonly DependencyProperty AllowPrintDashboardItemsProperty = DependencyProperty.Register("AllowPrintDashboardItems", typeof(bool), typeof(DashboardControlBase), new PropertyMetadata(true, OnAllowPrintDashboardItemsChanged));

		static DashboardControlBase() {
			DefaultStyleKeyProperty.OverrideMetadata(typeof(DashboardControlBase), new FrameworkPropertyMetadata(typeof(DashboardControlBase)));
		}
		static void OnAllowPrintDashboardItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			((DashboardControlBase)d).OnAllowPrintDashboardItemsChanged((bool)e.OldValue, (bool)e.NewValue);
		}

		/// <summary>
		/// Read-only for users; a derived control sets it when it builds the view model for a new
		/// dashboard, and the template binds its title and docking area to it.
		/// </summary>
		public IBaseDashboardViewModel DashboardViewModel {
			get { return (IBaseDashboardViewModel)GetValue(DashboardViewModelProperty); }
			protected set { SetValue(DashboardViewModelPropertyKey, value); }
		}
		public bool AllowPrintDashboardItems {
			get { return (bool)GetValue(AllowPrintDashboardItemsProperty); }
			set { SetValue(AllowPrintDashboardItemsProperty, value); }
		}
		/// <summary>
		/// Called after AllowPrintDashboardItems changes; the derived control passes the value on
		/// to its own view model type.
		/// </summary>
		protected abstract void OnAllowPrintDashboardItemsChanged(bool oldValue, bool newValue);
	}
}
