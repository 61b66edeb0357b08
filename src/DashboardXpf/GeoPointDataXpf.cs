/*
 * Wraps a GeoPointData built from a map item view model, its data source and a row index. It
 * passes through that point's coordinates, tooltip lists, display text and value as read-only
 * properties, and adds settable appearance properties for drawing the point on a map. The Hovered
 * and Selected setters call UpdateAppearance only when the flag actually changes. UpdateAppearance
 * recomputes the background brush and the point size.
 */
using DevExpress.DashboardCommon.Viewer;
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.Mvvm;

namespace DevExpress.DashboardXpf {
	public class GeoPointDataXpf : ViewModelBase {
		readonly GeoPointData point;
		/// <summary>
		/// These brushes are static, so every point shares the same instances.
		/// </summary>
		static SolidColorBrush ThemedPointBorderBrush = new SolidColorBrush(Colors.Black);
		static SolidColorBrush ThemedPointBackgroundBrush = new SolidColorBrush(Colors.Red);
		static SolidColorBrush ThemedPointSelectionBackgroundBrush = new SolidColorBrush(Colors.Blue);
		static FontWeight ThemedDisplayTextFontWeight = FontWeights.Bold;
		static int ThemedDisplayTextFontSize = 12;
		bool hovered;
		bool selected;
		public virtual int ClusteredCount {
			get { return this.point.ClusteredCount; }
		}
		public virtual object Latitude {
			get { return this.point.Latitude; }
		}
		public virtual object LatitudeSelection {
			get { return this.point.LatitudeSelection; }
		}
		public virtual object Longitude {
			get { return this.point.Longitude; }
		}
		public virtual object LongitudeSelection {
			get { return this.point.LongitudeSelection; }
		}
		public virtual IList<string> MainTooltip {
			get { return point.MainTooltip; }
		}
		public virtual IList<string> TooltipDimensions {
			get { return this.point.TooltipDimensions; }
		}
		public virtual IList<object> TooltipMeasures {
			get { return this.point.TooltipMeasures; }
		}
		public virtual string DisplayText {
			get { return point.DisplayText; }
		}
		public virtual object Value {
			get { return point.Value; }
		}
		public virtual SolidColorBrush PointBorderBrush { get; set; }
		public virtual SolidColorBrush PointBackgroundBrush { get; set; }
		public virtual SolidColorBrush DisplayTextForeground { get; set; }
		public virtual FontWeight DisplayTextFontWeight { get; set; }
		public virtual int DisplayTextFontSize { get; set; }
		public virtual int PointSize { get; set; }
		/// <summary>
		/// Setting the same value again does nothing, so the appearance is not recomputed.
		/// </summary>
		public bool Hovered {
			get { return hovered; }
			set {
				if(hovered != value) {
					hovered = value;
					UpdateAppearance();
				}
			}
		}
		public bool Selected {
			get { return selected; }
			set {
				if(selected != value) {
					selected = value;
					UpdateAppearance();
				}
			}
		}
		public GeoPointDataXpf(GeoPointMapDashboardItemViewModel viewModel, GeoPointMapMultiDimensionalDataSource data, int index) {
			this.point = new GeoPointData(viewModel, data, index);
			PointBorderBrush = ThemedPointBorderBrush;
			DisplayTextForeground = new SolidColorBrush(Colors.Black);
			PointSize = 12;
			DisplayTextFontWeight = ThemedDisplayTextFontWeight;
			DisplayTextFontSize = ThemedDisplayTextFontSize;
			// PointBackgroundBrush is assigned only by UpdateAppearance, so this call is needed to
			// give a new point a background. Both flags start false, which gives the red brush and
			// size 12.
			UpdateAppearance();
		}
		void UpdateAppearance() {
			// Either flag selects the selection brush. For example, a point that is hovered but
			// not selected gets the blue brush and keeps size 12.
			PointBackgroundBrush = Hovered || Selected ? ThemedPointSelectionBackgroundBrush : ThemedPointBackgroundBrush;
			// This overwrites the PointSize set in the constructor. Only Selected enlarges the
			// point, from 12 to 16.
			PointSize = Selected ? 16 : 12;
		}
	}
}
