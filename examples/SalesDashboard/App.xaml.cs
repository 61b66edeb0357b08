using System.Windows;

namespace SalesDashboard {
	public partial class App : Application {
	}
}
