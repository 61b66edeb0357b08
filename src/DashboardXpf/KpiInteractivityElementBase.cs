/*
 * Base for one KPI element, such as a card, that keeps its owning item view model and axis point
 * and forwards keyboard and mouse events to that owner. Mouse handlers pass the element itself, so
 * the owner knows which element raised the event; key handlers pass only the event arguments.
 */
using System.Windows.Input;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
namespace DevExpress.DashboardXpf {
	public abstract class KpiInteractivityElementBase : BindableBase, IKpiInteractivityElement {
		protected KpiInteractivityElementBase(KpiItemViewModelXpf owner, AxisPoint axisPoint) {
			Owner = owner;
			AxisPoint = axisPoint;
		}
		public KpiItemViewModelXpf Owner { get; private set; }
		public AxisPoint AxisPoint { get; private set; }
		public virtual bool IsHighlighted { get; set; }
		public virtual bool IsSelected { get; set; }
		public void KeyDown(KeyEventArgs args) {
			Owner.OnKeyDown(args);
		}
		public void KeyUp(KeyEventArgs args) {
			Owner.OnKeyUp(args);
		}
		public void MouseDoubleClick(EventToCommandEventArgs args) {
			Owner.OnMouseDoubleClick(this, args);
		}
		public void MouseDown(EventToCommandEventArgs args) { }
		public void MouseLeave(EventToCommandEventArgs args) {
			Owner.OnMouseLeave(this, args);
		}
		public void MouseMove(EventToCommandEventArgs args) {
			Owner.OnMouseMove(this, args);
		}
		public void MouseUp(EventToCommandEventArgs args) {
			Owner.OnMouseUp(this, args);
		}
	}
}
