// Stand-in for the vendor core's dashboard model (DashboardCommon): the dashboard, its item,
// group, data source and parameter collections, its title and layout. Only the members src/
// calls, plus what the stand-in's dashboard file holds (see Native/DashboardXmlLoader.cs).
using System;
using System.Collections.ObjectModel;
using System.IO;
using DevExpress.DashboardCommon.Native;
using DevExpress.DashboardCommon.ViewModel;

namespace DevExpress.DashboardCommon {
	public class Dashboard : IDisposable {
		readonly DashboardItemCollection items = new DashboardItemCollection();
		readonly DashboardItemGroupCollection groups = new DashboardItemGroupCollection();
		readonly DataSourceCollection dataSources = new DataSourceCollection();
		readonly DashboardParameterCollection parameters = new DashboardParameterCollection();
		readonly DashboardTitle title = new DashboardTitle();
		readonly string id = Guid.NewGuid().ToString("N");
		bool disposed;
		/// <summary>
		/// The items, groups excepted, in dashboard order.
		/// </summary>
		public DashboardItemCollection Items { get { return items; } }
		public DashboardItemGroupCollection Groups { get { return groups; } }
		public DataSourceCollection DataSources { get { return dataSources; } }
		public DashboardParameterCollection Parameters { get { return parameters; } }
		public DashboardTitle Title { get { return title; } }
		/// <summary>
		/// The root group of the layout; null lays the dashboard out by default (see
		/// DashboardLayoutNode.CreateDefault).
		/// </summary>
		public DashboardLayoutNode LayoutRoot { get; set; }
		/// <summary>
		/// The id the data service passes to the viewer's hooks for this dashboard.
		/// </summary>
		internal string Id { get { return id; } }
		/// <summary>
		/// Replaces the dashboard's content with the dashboard in the file. A file that is not
		/// such a dashboard throws and leaves the dashboard as it was.
		/// </summary>
		public void LoadFromXml(string filePath) {
			if(filePath == null)
				throw new ArgumentNullException("filePath");
			using(FileStream stream = File.OpenRead(filePath))
				LoadFromXml(stream);
		}
		public void LoadFromXml(Stream stream) {
			if(stream == null)
				throw new ArgumentNullException("stream");
			Dashboard loaded = DashboardXmlLoader.Load(stream);
			CopyFrom(loaded);
		}
		void CopyFrom(Dashboard source) {
			items.Clear();
			groups.Clear();
			dataSources.Clear();
			parameters.Clear();
			foreach(DashboardItem item in source.items)
				items.Add(item);
			foreach(DashboardItemGroup group in source.groups)
				groups.Add(group);
			foreach(IDashboardDataSource dataSource in source.dataSources)
				dataSources.Add(dataSource);
			foreach(DashboardParameter parameter in source.parameters)
				parameters.Add(parameter);
			title.Text = source.title.Text;
			title.Alignment = source.title.Alignment;
			title.ImageUrl = source.title.ImageUrl;
			title.ImageBase64 = source.title.ImageBase64;
			LayoutRoot = source.LayoutRoot;
		}
		/// <summary>
		/// The title as the viewer shows it: its text, alignment and image.
		/// </summary>
		public DashboardTitleViewModel CreateTitleViewModel() {
			DashboardImageViewModel image = null;
			if(!string.IsNullOrEmpty(title.ImageBase64) || !string.IsNullOrEmpty(title.ImageUrl))
				image = new DashboardImageViewModel { SourceBase64String = title.ImageBase64, Url = title.ImageUrl };
			return new DashboardTitleViewModel {
				Text = title.Text,
				LayoutModel = new DashboardTitleLayoutViewModel { Alignment = title.Alignment, ImageViewModel = image }
			};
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

	public class DashboardTitle {
		public string Text { get; set; }
		public DashboardTitleAlignment Alignment { get; set; }
		public string ImageUrl { get; set; }
		public string ImageBase64 { get; set; }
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

	public class DashboardItemGroupCollection : Collection<DashboardItemGroup> {
		public DashboardItemGroup this[string componentName] {
			get {
				foreach(DashboardItemGroup group in this)
					if(group.ComponentName == componentName)
						return group;
				return null;
			}
		}
	}

	/// <summary>
	/// A dashboard data source, identified by its component name.
	/// </summary>
	public interface IDashboardDataSource {
		string ComponentName { get; }
		string Name { get; }
	}

	/// <summary>
	/// A data source whose rows the application supplies when the data is loaded: the data
	/// service asks for them through the viewer's DataLoading event (a list of objects, of
	/// dictionaries, a DataTable or any ITypedList), else takes them from its type (DataSources.cs).
	/// </summary>
	public partial class DashboardObjectDataSource : IDashboardDataSource {
		public DashboardObjectDataSource(string componentName, string name) {
			ComponentName = componentName;
			Name = name;
		}
		public string ComponentName { get; set; }
		public string Name { get; set; }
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

	/// <summary>
	/// A dashboard parameter; it is the IParameter the data service hands to the viewer's
	/// CustomizeParameters hook.
	/// </summary>
	public class DashboardParameter : DevExpress.Data.IParameter {
		public DashboardParameter(string name, Type type, object value) {
			Name = name;
			Type = type;
			Value = value;
		}
		public string Name { get; set; }
		public Type Type { get; set; }
		public object Value { get; set; }
	}

	public class DashboardParameterCollection : Collection<DashboardParameter> {
	}

	/// <summary>
	/// A group of items. Its items name it as their Group.
	/// </summary>
	public class DashboardItemGroup : DashboardItem {
		readonly DashboardItemGroupInteractivityOptions interactivityOptions = new DashboardItemGroupInteractivityOptions();
		public DashboardItemGroupInteractivityOptions InteractivityOptions { get { return interactivityOptions; } }
	}

	public class DashboardItemGroupInteractivityOptions {
		public bool IsMasterFilter { get; set; }
		public bool IgnoreMasterFilters { get; set; }
	}
}
