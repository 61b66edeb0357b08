/*
 * Shows one image for a bound image dashboard item. After data loads, the image is one of three
 * things: the default image decoded from base64, a byte array taken from the data, or a string
 * made by inserting the data value into a URI pattern. Alignment and size mode from the item view
 * model are translated into WPF layout values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Native.DashboardRestfulService;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
namespace DevExpress.DashboardXpf {
	public class BoundImageItemViewModelXpf : BaseDashboardItemViewModelXpf {
		public HorizontalAlignment HorizontalAlignment { get { return ViewModel.HorizontalAlignment.ToHorizontalAlignment(); } }
		public virtual object Image { get; set; }
		public override DashboardItemType ItemType { get { return DashboardItemType.BoundImage; } }
		public Stretch Stretch { get { return ViewModel.SizeMode.ToStretch(); } }
		public StretchDirection StretchDirection {
			// Squeeze mode may only shrink the image; every other size mode allows both enlarging
			// and shrinking.
			get { return ViewModel.SizeMode != ImageSizeMode.Squeeze ? StretchDirection.Both : StretchDirection.DownOnly; }
		}
		public VerticalAlignment VerticalAlignment { get { return ViewModel.VerticalAlignment.ToVerticalAlignment(); } }
		/// <summary>
		/// Casts ItemViewModel on each access, so a view model of another type makes every property
		/// here throw.
		/// </summary>
		BoundImageDashboardItemViewModel ViewModel { get { return (BoundImageDashboardItemViewModel)ItemViewModel; } }
        public BoundImageItemViewModelXpf(object parent, string itemName) : base(parent, itemName) { }
        public override DashboardLayoutItem CreateLayoutItem() {
			return new BoundImageDashboardLayoutItem();
		}
		protected override DashboardItemDataInfo LoadDataCore(XpfItemState state) {
			return XpfDataService.GetDashboardItemData(state);
		}
		protected override void OnDataLoaded(DashboardItemDataInfo result) {
			Image = GetImage(result.MDData);
		}
		object GetImage(MultiDimensionalData mdData) {
			// With no image dimension bound, the default base64 image is used and the data is
			// ignored. For string binding, a null pattern falls back to "{0}", so the raw value is
			// used. For example, pattern "photos/{0}.jpg" with value "7" gives "photos/7.jpg".
			if (string.IsNullOrEmpty(ViewModel.ImageDimensionId))
				return Convert.FromBase64String(ViewModel.DefaultImageBase64String);
			if (ViewModel.DataBindingMode == ImageDataBindingMode.Binary)
				return GetImageValue<byte[]>(mdData, ViewModel);
			return string.Format(ViewModel.UriPattern ?? "{0}", GetImageValue<string>(mdData, ViewModel));
		}

		/// <summary>
		/// Takes the value of the first axis point for the image dimension. Null or empty data, no
		/// points, or a value of another type all yield null.
		/// </summary>
		T GetImageValue<T>(MultiDimensionalData data, BoundImageDashboardItemViewModel viewModel) where T : class {
			T image = default(T);
			if (data != null && !data.IsEmpty) {
				IList<AxisPoint> axisPoints = data.GetAxisPointsByDimensionId(viewModel.ImageDimensionId);
				if (axisPoints.Count > 0)
					image = axisPoints.First().Value as T;
            }
			return image;
		}
	}
}
