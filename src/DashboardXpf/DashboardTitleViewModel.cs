/*
 * Adapts a common dashboard title model for WPF binding. It exposes the title text, an alignment
 * and an image, and it holds master-filter values that it pulls from the owning dashboard view
 * model. MasterFilterValues changes only when UpdateFilterValues is called, and the filter icon's
 * visibility is derived from it. The values are collapsed before they are stored: a single filter
 * with a single value becomes that value's string, any other non-empty set stays a list, and an
 * empty set becomes null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Service;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;

namespace DevExpress.DashboardXpf {
	public class DashboardTitleViewModelXpf : BindableBase {
		private readonly BaseDashboardViewModelXpf _dashboardViewModel;
		private readonly DevExpress.DashboardCommon.ViewModel.DashboardTitleViewModel _title;

		public DashboardTitleViewModelXpf(BaseDashboardViewModelXpf dashboardViewModel, DevExpress.DashboardCommon.ViewModel.DashboardTitleViewModel title) {
			_dashboardViewModel = dashboardViewModel;
			_title = title;
		}

		/// <summary>
		/// Prefers the base64 source and decodes it to a byte array, falling back to the URL only
		/// when the base64 string is null or empty; a malformed string makes FromBase64String
		/// throw.
		/// </summary>
		public object Image {
			get {
				if(ImageViewModel == null)
					return null;
				return String.IsNullOrEmpty(ImageViewModel.SourceBase64String)
					? (object)ImageViewModel.Url
					: Convert.FromBase64String(ImageViewModel.SourceBase64String);
			}
		}

		[DependsOnProperties("MasterFilterValues")]
		public virtual bool IsFilterIconVisible {
			// True only when GetActualMasterFilterValues kept the list, so a collapsed single
			// string or null hides the icon.
			get { return MasterFilterValues is IList<TitleMasterFilterValue>; }
		}

		public virtual object MasterFilterValues { get; set; }

		public string Title {
			get { return _title.Text; }
		}

		public HorizontalAlignment TitleAlignment {
			get {
				// Only Center maps to Center; every other title alignment falls back to Left.
				switch(_title.LayoutModel.Alignment) {
					case DashboardTitleAlignment.Center:
						return HorizontalAlignment.Center;
				}
				return HorizontalAlignment.Left;
			}
		}

		DashboardImageViewModel ImageViewModel {
			get { return _title.LayoutModel.ImageViewModel; }
		}

		public void UpdateFilterValues() {
			MasterFilterValues = GetActualMasterFilterValues();
		}

		object GetActualMasterFilterValues() {
			IList<TitleMasterFilterValue> filters = _dashboardViewModel.GetMasterFilterValues();
			// Example: one filter holding the single value "USA" yields the string "USA", while
			// one filter with two values, or two filters, yield the whole list.
			if(filters.Count == 1 && filters[0].Values.Count == 1)
				return filters[0].Values[0];
			return filters.Any() ? (object)filters : null;
		}
	}

	public class TitleMasterFilterValue {
		public TitleMasterFilterValue(DevExpress.DashboardCommon.Printing.DimensionFilterValues filterValue) {
			Name = filterValue.Name;
			// Values are formatted to display strings once, here, so consumers of the title see
			// only text.
			Values = filterValue.Values.Select(val => val.FormatValue()).ToList();
		}

		public string Name { get; private set; }
		public IList<string> Values { get; private set; }
	}
}
