// Stand-in for the vendor core's dashboard model (DashboardCommon): the dashboard, its item, group,
// data source and parameter collections. Only the members src/ calls.
using System;
using System.Collections.ObjectModel;
using System.IO;
using DevExpress.DashboardCommon.ViewModel;

namespace DevExpress.DashboardCommon {
	public class Dashboard : IDisposable {
		readonly DashboardItemCollection items = new DashboardItemCollection();
		readonly DataSourceCollection dataSources = new DataSourceCollection();
		readonly DashboardParameterCollection parameters = new DashboardParameterCollection();
		bool disposed;
		public DashboardItemCollection Items { get { return items; } }
		public DataSourceCollection DataSources { get { return dataSources; } }
		public DashboardParameterCollection Parameters { get { return parameters; } }
		public void LoadFromXml(string filePath) {
			throw new NotImplementedException();
		}
		public void LoadFromXml(Stream stream) {
			throw new NotImplementedException();
		}
		public DashboardTitleViewModel CreateTitleViewModel() {
			throw new NotImplementedException();
		}
		/// <summary>
		/// Disposes the data sources that are disposable; a second call does nothing.
		/// </summary>
		public void Dispose() {
			if(disposed)
				return;
			disposed = true;
			foreach(IDashboardDataSource dataSource in dataSources) {
				IDisposable disposable = dataSource as IDisposable;
				if(disposable != null)
					disposable.Dispose();
			}
		}
	}

	/// <summary>
	/// Items in dashboard order; the string indexer finds an item by its component name and
	/// returns null when there is none.
	/// </summary>
	public class DashboardItemCollection : Collection<DashboardItem> {
		public DashboardItem this[string componentName] {
			get {
				foreach(DashboardItem item in this)
					if(item.ComponentName == componentName)
						return item;
				return null;
			}
		}
	}

	/// <summary>
	/// A dashboard data source, identified by its component name.
	/// </summary>
	public interface IDashboardDataSource {
		string ComponentName { get; }
	}

	public class DataSourceCollection : Collection<IDashboardDataSource> {
		public IDashboardDataSource this[string componentName] {
			get {
				foreach(IDashboardDataSource dataSource in this)
					if(dataSource.ComponentName == componentName)
						return dataSource;
				return null;
			}
		}
	}

	public class DashboardParameter {
		public string Name { get; set; }
		public Type Type { get; set; }
		public object Value { get; set; }
	}

	public class DashboardParameterCollection : Collection<DashboardParameter> {
	}

	public class DashboardItemGroup : DashboardItem {
		readonly DashboardItemGroupInteractivityOptions interactivityOptions = new DashboardItemGroupInteractivityOptions();
		public DashboardItemGroupInteractivityOptions InteractivityOptions { get { return interactivityOptions; } }
	}

	public class DashboardItemGroupInteractivityOptions {
		public bool IsMasterFilter { get; set; }
		public bool IgnoreMasterFilters { get; set; }
	}
}
