/*
 * View model for an image dashboard item that maps the common image settings to WPF alignment,
 * stretch and image source values.
 */
using System;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.DashboardCommon.Native;
namespace DevExpress.DashboardXpf {
	public class ImageItemViewModelXpf : BaseDashboardItemViewModelXpf {
		public ImageItemViewModelXpf(object parent, string itemName)
			: base(parent, itemName) {
		}
		public override DashboardLayoutItem CreateLayoutItem() {
			return new ImageDashboardLayoutItem();
		}
		public override DashboardItemType ItemType {
			get { return DashboardItemType.Image; }
		}
		public System.Windows.HorizontalAlignment HorizontalAlignment {
			get { return ViewModel.HorizontalAlignment.ToHorizontalAlignment(); }
		}
		public object Image {
			// If there is no base64 data, the URL string is returned. Otherwise the decoded bytes
			// are returned, so binding targets must accept either a string or a byte array.
			get { return string.IsNullOrEmpty(ViewModel.ImageViewModel.SourceBase64String) ? ViewModel.ImageViewModel.Url : (object)Convert.FromBase64String(ViewModel.ImageViewModel.SourceBase64String); }
		}
		public Stretch Stretch {
			get { return ViewModel.SizeMode.ToStretch(); }
		}
		public StretchDirection StretchDirection {
			// Squeeze mode only lets the image shrink, never grow. Every other mode allows both
			// directions.
			get { return ViewModel.SizeMode == ImageSizeMode.Squeeze ? StretchDirection.DownOnly : StretchDirection.Both; }
		}
		public System.Windows.VerticalAlignment VerticalAlignment {
			get { return ViewModel.VerticalAlignment.ToVerticalAlignment(); }
		}
		ImageDashboardItemViewModel ViewModel { get { return (ImageDashboardItemViewModel)ItemViewModel; } }
	}
}
