/*
 * Loads a dashboard layout from Sales.xml, supplies its data from four in-memory Sale records, and
 * exports it to Sales.pdf in the user's Documents folder. OnDataLoading answers the dashboard's
 * data requests, and OnExportClick writes the PDF and reports its path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using DevExpress.DashboardCommon;

namespace SalesDashboard {
	public class Sale {
		public string Region { get; set; }
		public string Category { get; set; }
		public int Year { get; set; }
		public double Amount { get; set; }
		public double Target { get; set; }
	}
	public partial class MainWindow : Window {
		public MainWindow() {
			InitializeComponent();
			// The path is resolved against the application's base directory rather than the
			// working directory, so the file is still found when the app is started from another
			// folder.
			dashboardControl.LoadDashboard(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.xml"));
		}
		void OnDataLoading(object sender, DataLoadingEventArgs e) {
			// Each request gets a new list covering two regions by two categories.
			e.Data = new List<Sale> {
				new Sale { Region = "East", Category = "Bikes", Year = 2023, Amount = 120, Target = 100 },
				new Sale { Region = "East", Category = "Parts", Year = 2024, Amount = 80, Target = 90 },
				new Sale { Region = "West", Category = "Bikes", Year = 2023, Amount = 95, Target = 110 },
				new Sale { Region = "West", Category = "Parts", Year = 2024, Amount = 60, Target = 50 },
			};
		}
		void OnExportClick(object sender, RoutedEventArgs e) {
			string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Sales.pdf");
			dashboardControl.ExportToPdf(path);
			MessageBox.Show(this, "Saved " + path);
		}
	}
}
