/*
 * Filter-element dashboard items load their filter data, turn the child points of the first target
 * axis's root into items, pick an initial selection, and send selection changes to the
 * interactivity controller as axis point tuples. FilterElementData wraps one axis point; a root
 * point stands for "(All)" and selects all of its points. TreeViewData adds tri-state checking,
 * where a parent's state comes from its children. Those items share one TreeViewLocker for lookups
 * and for coordinating cascades.
 */
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.Native;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.DashboardCommon.Viewer;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardCommon.Native.DashboardRestfulService;

namespace DevExpress.DashboardXpf {
    public abstract class FilterElementDashboardItemViewModelXpf<T> : BaseDashboardItemViewModelXpf where T : FilterElementData {
        public const string FilterInfoPropertyName = "FilterInfo";
        /// <summary>
        /// Set only in CreateInteractivityController; OnSelectedItemsChanged and ProcessMouseClick
        /// dereference it, so that method must run first.
        /// </summary>
        InteractivityController interactivityController;
        FilterElementDashboardItemViewModel ViewModel { get { return (FilterElementDashboardItemViewModel)this.ItemViewModel; } }
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public virtual DashboardItemDataInfo FilterInfo { get; set; }
        protected abstract T CreateItem(AxisPoint point);
        
        [DependsOnProperties(FilterInfoPropertyName)]
        public virtual ObservableCollection<T> Items { get; set; }
        /// <summary>
        /// Holds either a List&lt;object&gt; of items (when IsChecked) or a single item, and
        /// OnSelectedItemsChanged handles both shapes.
        /// </summary>
        [DependsOnProperties(FilterInfoPropertyName)]
        public virtual object SelectedItems { get; set; }
        [DependsOnProperties(FilterInfoPropertyName)]
        public abstract bool IsChecked { get; }
        [DependsOnProperties(FilterInfoPropertyName)]
        public virtual bool ShowAllValue { get { return ViewModel.ShowAllValue; } }
        [DependsOnProperties(FilterInfoPropertyName)]
        public virtual bool IsSearchEnabled { get { return ViewModel.EnableSearch; } }
        protected FilterElementDashboardItemViewModelXpf(object parent, string itemName)
            : base(parent, itemName) {
        }

        protected override DashboardItemDataInfo LoadDataCore(XpfItemState state) {
            return XpfDataService.GetFilterInfo(state);
        }

        protected override void OnDataLoaded(DashboardItemDataInfo result) {
            FilterInfo = result;
            // Items is replaced with a new collection on every load, not updated in place.
            ObservableCollection<T> data = CreateDataSource(FilterInfo.MDData);
            Items = data;
            // Multi-select starts with every item selected; single select takes the first item, or
            // null when there are no items.
            object selectedItems = null;
            if(IsChecked)
                selectedItems = new List<object>(data);
            else if(data.Count > 0)
                selectedItems = data.First();
            SelectedItems = selectedItems;
        }

        protected virtual ObservableCollection<T> CreateDataSource(MultiDimensionalData mdData) {
            // Derived classes may add entries to this list, as the combo box does for "(All)".
            AxisPoint rootItem = mdData.GetAxisRoot(TargetAxis[0]);
            var result = new ObservableCollection<T>();
            foreach(AxisPoint point in rootItem.GetAxisPoints()) {
                result.Add(CreateItem(point));
            }
            return result;
        }

        protected override InteractivityControllerBase CreateInteractivityController(DataDashboardItem dataDashboardItem) {
            interactivityController = new InteractivityController(TargetAxis, this, dataDashboardItem);
            return interactivityController;
        }
        public virtual void OnSelectedItemsChanged() {
            // Selection changes made while loading, including the one OnDataLoaded makes, are not
            // sent as filters.
            if(IsLoading)
                return;
            List<AxisPointTuple> tupleList = new List<AxisPointTuple>();
            if(SelectedItems != null) {
                // Each element of the list is cast to T as it is enumerated, so the list must hold
                // only items of that type.
                List<object> selectedItems = SelectedItems as List<object>;
                if(selectedItems != null) {
                    foreach(T item in selectedItems)
                        tupleList.AddRange(item.GetSelection());
                } else {
                    var tuples = ((FilterElementData)SelectedItems).GetSelection();
                    // The null check lets an item return no tuples; the list branch above has no
                    // such check.
                    if(tuples != null)
                        tupleList.AddRange(tuples);
                }
            }
            // An empty selection is still passed on, as an empty tuple list.
            this.interactivityController.InteractivityBehavior.SetFilterElementsTuples(tupleList, true);
        }
        protected override void ProcessMouseClick(IList<AxisPointTuple> axisPointTuples) {
            interactivityController.ProcessMouseClick(axisPointTuples);
        }
    }
    public class FilterElementData : INotifyPropertyChanged {
        readonly AxisPoint axisPoint;
        /// <summary>
        /// A point with no parent is the axis root, which stands for all values.
        /// </summary>
        bool IsRootElement {
            get {
                return axisPoint.Parent == null;
            }
        }
        protected AxisPoint AxisPoint { get { return axisPoint; } }
        public event PropertyChangedEventHandler PropertyChanged;
        public virtual string Caption {
            get {
                if(!IsRootElement)
                    return FilterElementDisplayTextPropertyDescriptor.GetDisplayText(axisPoint);
                else {
                    return "(All)";
                }
            }
        }
        public virtual int ParentID { get { return 0; } }
        public virtual int ID { get { return 0; } }
        public virtual bool? IsChecked { get { return false; } set { } }
        public FilterElementData(AxisPoint axisPoint) {
            this.axisPoint = axisPoint;
        }

        /// <summary>
        /// A regular item selects only its own point; the root selects one tuple per point it
        /// returns from GetAxisPoints.
        /// </summary>
        public virtual IList<AxisPointTuple> GetSelection() {
            if(!IsRootElement) {
                return new List<AxisPointTuple> { new AxisPointTuple(axisPoint) };
            }
            return axisPoint.GetAxisPoints().Select(p => new AxisPointTuple(p)).ToList();
        }
        protected void RaisePropertyChanged(string propertyName) {
            // Do invokes the handler only when at least one subscriber is attached.
            PropertyChanged.Do(x => x(this, new PropertyChangedEventArgs(propertyName)));
        }
    }
    public class TreeViewData : FilterElementData {
        /// <summary>
        /// Stored state, read directly only for leaves; starts checked.
        /// </summary>
        bool? isChecked = true;
        public event EventHandler<EventArgs> CheckedChanged;
        /// <summary>
        /// Shared by every item in the tree, and used to find child and parent items by axis point.
        /// </summary>
        readonly DevExpress.DashboardWpf.Internal.TreeViewLocker locker;
        public override string Caption {
            get {
                if(this.AxisPoint.Parent != null)
                    return this.AxisPoint.DisplayText;
                else {
                    return "(All)";
                }
            }            
        }
        /// <summary>
        /// The root gets -2 and every other item its point's Index; ParentID is -1 for the root and
        /// the parent point's Index otherwise.
        /// </summary>
        public override int ID {
            get {
                if(this.AxisPoint.Parent == null)
                    return -2;
                else
                    return this.AxisPoint.Index;
            }            
        }
        public override int ParentID {
            get { return AxisPoint.Parent != null ? AxisPoint.Parent.Index : -1; }            
        }
        /// <summary>
        /// A parent is true when all children are true, null when any child is null or some are
        /// true, and false otherwise: with three children and two checked, it returns null.
        /// </summary>
        public override bool? IsChecked {
            get {
                if(this.AxisPoint.ChildItems.Count == 0)
                    return this.isChecked;
                int checkedCount = 0;
                bool hasNull = false;
                foreach(AxisPoint point in this.AxisPoint.ChildItems) {
                    TreeViewData item = locker.GetHashItem(point);
                    if(item.IsChecked == true) {
                        checkedCount++;
                    }
                    if(item.IsChecked == null)
                        hasNull = true;
                }
                if(checkedCount == this.AxisPoint.ChildItems.Count)
                    return true;
                else
                    if(hasNull || checkedCount > 0)
                        return null;
                    else
                        return false;
            }
            set {
                // This compares the value the getter returns, which for a parent is derived from
                // its children and can differ from the stored field.
                if(this.IsChecked == value)
                    return;
                // Stored even for a parent, whose getter ignores it while it has children.
                this.isChecked = value;
                // Only the item where the change starts takes the lock, in Up mode; children set
                // during the cascade find it already held.
                locker.LockItem(this, DashboardWpf.Internal.LockMode.Up);
                if(isChecked != null) {
                    // Pushes the value down to each child while the starting item is still in Up
                    // mode; a nested set made after it switches to Down does not go down.
                    if(!locker.IsLockedDown()) {
                        foreach(AxisPoint point in this.AxisPoint.ChildItems) {
                            TreeViewData item = locker.GetHashItem(point);
                            item.IsChecked = value;
                        }
                    }
                    locker.ChangeLockMode(this, DashboardWpf.Internal.LockMode.Down);
                    this.RaisePropertyChanged("IsChecked");
                    // Only the starting item, now in Down mode, walks up and raises IsChecked on
                    // each ancestor so their derived states refresh; children set during the
                    // cascade skip this, because the mode is still Up at that point.
                    if(!locker.IsLockedUp()) {
                        TreeViewData current = this;
                        while(current != null) {
                            current = current.AxisPoint.Parent != null ? locker.GetHashItem(current.AxisPoint.Parent) : null;
                            if(current != null)
                                current.RaisePropertyChanged("IsChecked");
                        }
                    }
                }
                // Only the starting item's release frees the lock, so CheckedChanged fires once
                // for the whole cascade, from that item.
                locker.UnLockItem(this);
                if(!locker.IsLocked() && CheckedChanged != null)
                    CheckedChanged(this, EventArgs.Empty);
            }
        }
        public TreeViewData(AxisPoint axisPoint, DashboardWpf.Internal.TreeViewLocker locker)
            : base(axisPoint) {
            this.locker = locker;
        }
        /// <summary>
        /// A checked item adds its points only when it is the root or its parent is not fully
        /// checked, so each branch is reported once, by its topmost fully checked item.
        /// </summary>
        public override IList<AxisPointTuple> GetSelection() {
            bool fullItem;
            if(AxisPoint.Parent != null) {
                var parentIsFull = locker.GetHashItem(AxisPoint.Parent).IsChecked;
                fullItem = !(parentIsFull == true);
            } else
                fullItem = true;
            // Unchecked and partly checked (null) items return an empty list.
            if(IsChecked == true) {
                if(fullItem) {
                    return new List<AxisPointTuple>(AxisPoint.GetAxisPoints().Select(p => new AxisPointTuple(p)));
                }
            }
            return new List<AxisPointTuple>();
        }
    }
}
