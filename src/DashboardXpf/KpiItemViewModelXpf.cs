/*
 * Base view model for KPI-style items shown as a set of interactive elements. Each element reports
 * mouse and keyboard input here. Clicks and double clicks become axis point tuples for the
 * inherited interactivity handling. Hover highlighting is tracked in a list so it can be reset.
 * Loaded data is kept in DataInfo, subclasses turn it into ItemsSource through GetDataSource, and
 * the card arranger lays out from the item's content description.
 */
namespace DevExpress.DashboardXpf {
	using System;
	using System.Collections;
	using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
	using System.Windows.Input;
	using DevExpress.DashboardCommon;
	using DevExpress.DashboardCommon.Native;
	using DevExpress.DashboardCommon.Native.DashboardRestfulService;
	using DevExpress.DashboardCommon.ViewModel;
	using DevExpress.DashboardCommon.ViewerData;
	using DevExpress.DashboardXpf.Internal;
    public abstract class KpiItemViewModelXpf : BaseDashboardItemViewModelXpf, IKpiItemViewModel {
        /// <summary>
        /// Elements now highlighted, kept so each mouse move or leave can switch them all off
        /// first.
        /// </summary>
        private readonly List<IKpiInteractivityElement> highlighted = new List<IKpiInteractivityElement>();
		/// <summary>
		/// The arranger comes from a virtual call in the constructor, so an override runs before
		/// the subclass constructor body.
		/// </summary>
		protected KpiItemViewModelXpf(object parent, string itemName) : base(parent, itemName) {
            Arranger = CreateCardContentArranger();
		}
		public virtual DashboardItemDataInfo DataInfo { get; set; }
		public virtual IEnumerable ItemsSource { get; set; }
		protected DevExpress.DashboardCommon.ContentArrangementMode ArrangementMode { get { return ItemViewModel.ContentDescription.ArrangementMode; } }
		protected int LineCount { get { return ItemViewModel.ContentDescription.LineCount; } }
		/// <summary>
		/// Arrangement mode and line count are read from the current ItemViewModel's content
		/// description on every call.
		/// </summary>
		void IKpiItemViewModel.Update(System.Drawing.Size size, int itemsCount) {
			Arranger.Update(size, itemsCount, ArrangementMode, LineCount, ShowCaption);
		}
		ICardContentArranger IKpiItemViewModel.Arranger { get { return Arranger; } }
		public CardContentArrangerXpf Arranger { get; protected set; }
		public void OnKeyDown(KeyEventArgs args) {
            ProcessKeyDown(args);
		}
		public void OnKeyUp(KeyEventArgs args) {
            ProcessKeyUp(args);
		}
		public void OnMouseDoubleClick(IKpiInteractivityElement sender, EventToCommandEventArgs args) {
            var axisPointTuple = GetAxisPointTuple(sender, args);
            if(axisPointTuple == null)
                return;
            ProcessMouseDoubleClick(args.Cast<MouseButtonEventArgs>(), axisPointTuple);
		}
		public void OnMouseLeave(IKpiInteractivityElement sender, EventToCommandEventArgs args) {
            highlighted.ForEach(x => x.IsHighlighted = false);
            highlighted.Clear();
		}
		/// <summary>
		/// Highlighting is cleared even when interactivity is disabled, so no element stays
		/// highlighted afterwards.
		/// </summary>
		public void OnMouseMove(IKpiInteractivityElement sender, EventToCommandEventArgs args) {
            highlighted.ForEach(x => x.IsHighlighted = false);
            highlighted.Clear();
		    if (!IsInteractivityEnabled)
		        return;
			OnMouseMoveOverride(sender, args);
		}
		public void OnMouseUp(IKpiInteractivityElement sender, EventToCommandEventArgs args) {
            var axisPointTuple = GetAxisPointTuple(sender, args);
            if(axisPointTuple == null)
                return;
            ProcessMouseClick(new List<AxisPointTuple> { axisPointTuple });
		}
        /// <summary>
        /// Uses only the element's own axis point. An override that returns null makes both click
        /// handlers ignore the event.
        /// </summary>
        protected virtual AxisPointTuple GetAxisPointTuple(IKpiInteractivityElement sender, EventToCommandEventArgs args) {
            return new AxisPointTuple(sender.AxisPoint);
        }
        protected override DashboardItemDataInfo LoadDataCore(XpfItemState state) {
			return XpfDataService.GetDashboardItemData(state);
		}
		/// <summary>
		/// Rebuilds ItemsSource from the current DataInfo; the old value is not used.
		/// </summary>
		protected void OnDataInfoChanged(DashboardItemDataInfo oldValue) {
			ItemsSource = GetDataSource(DataInfo);
		}
		protected abstract IEnumerable GetDataSource(DashboardItemDataInfo dataInfo);
        protected override void OnDataLoaded(DashboardItemDataInfo result) {
            DataInfo = result;
		}
		protected virtual void OnMouseMoveOverride(IKpiInteractivityElement sender, EventToCommandEventArgs args) {
            SetHighlighted(sender, true);
		}

        protected void SetHighlighted(IKpiInteractivityElement sender, bool isHighlighted) {
            sender.IsHighlighted = isHighlighted;
            if(isHighlighted)
                highlighted.Add(sender);
            else
                highlighted.Remove(sender);
        }
        /// <summary>
        /// Compares each element with the first axis point of every tuple. Selecting two tuples
        /// marks exactly the elements whose AxisPoint equals one of those two points and unmarks
        /// all others.
        /// </summary>
        protected override void SetSelection(List<AxisPointTuple> values) {
            base.SetSelection(values);
            var axisPoints = values.Select(p => p.AxisPoints[0]).ToList();
            foreach(IKpiInteractivityElement item in ItemsSource)
                item.IsSelected = axisPoints.Contains(item.AxisPoint);
        }

        protected virtual CardContentArrangerXpf CreateCardContentArranger() {
            return new CardContentArrangerXpf();
        }
	}
}
