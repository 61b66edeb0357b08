using DevExpress.DashboardCommon.ViewerData;
using DevExpress.Xpf.Charts;
using System.Windows.Markup;
using DevExpress.DashboardXpf.Internal;
using System.Windows.Media;
using System.ComponentModel;

namespace DevExpress.DashboardXpf {
	public class PiePointItem : KpiInteractivityElementBase, IPiePointItem {
		public PiePointItem(KpiItemViewModelXpf owner, AxisPoint axisPoint) : base(owner, axisPoint) {
		}
		public object Argument { get; set; }
		public PieItem Pie { get; set; }
		[DependsOn("Presentation")]
		public Color PointColor { get { return Presentation.PointColor; } }
		public virtual SeriesPointPresentationData Presentation { get; set; }
		/// <summary>
		/// Moves the change subscription from the old presentation to the new one, so a replaced
		/// presentation no longer raises updates; null on either side is skipped.
		/// </summary>
		protected void OnPresentationChanged(SeriesPointPresentationData oldValue) {
			if(oldValue != null)
				oldValue.PropertyChanged -= OnPresentationPropertyChanged;
			if(Presentation != null)
				Presentation.PropertyChanged += OnPresentationPropertyChanged;
		}
		/// <summary>
		/// Any presentation property change is reported as a PointColor change, since that is the
		/// only property derived from it.
		/// </summary>
		void OnPresentationPropertyChanged(object sender, PropertyChangedEventArgs e) {
			UpdatePresentation();
		}
		void UpdatePresentation() {
			RaisePropertyChanged(() => PointColor);
		}
	}
}
