/*
 * Keeps a lookup from axis points to their tree items and one lock that lets a single item's check
 * change spread through the tree without nested cascades doing the same. Every item must be
 * registered with FillHash before GetHashItem looks it up. The lock records one owner and an Up or
 * Down mode.
 */
using System.Collections.Generic;
using DevExpress.DashboardCommon.ViewerData;

namespace DevExpress.DashboardWpf.Internal {
    public class TreeViewLocker {
        DashboardXpf.TreeViewData lockedItem;
        LockMode mode;
        readonly Dictionary<AxisPoint, DashboardXpf.TreeViewData> hash =
            new Dictionary<AxisPoint, DashboardXpf.TreeViewData>();        
        public void FillHash(AxisPoint point, DashboardXpf.TreeViewData item) {
            // Dictionary.Add throws on a duplicate point, so each point can be registered only
            // once until Clear.
            hash.Add(point, item);
        }
        public DashboardXpf.TreeViewData GetHashItem(AxisPoint point) {
            // The indexer throws KeyNotFoundException for a point that was never registered.
            return hash[point];
        }
        public void LockItem(DashboardXpf.TreeViewData item, LockMode mode) {
            // Only the first caller takes the lock; calls made while it is held change neither the
            // owner nor the mode.
            if (!this.IsLocked()) {
                this.lockedItem = item;
                this.mode = mode;
            }
        }
        public void ChangeLockMode(DashboardXpf.TreeViewData item, LockMode mode) {
            // Only the owner can switch the mode or release the lock.
            if(this.lockedItem == item)
                this.mode = mode;
        }
        public void UnLockItem(DashboardXpf.TreeViewData item) {
            if (this.lockedItem == item)
                this.lockedItem = null;
        }
        public bool IsLockedUp() {
            return this.IsLocked() && this.mode == LockMode.Up;
        }
        public bool IsLockedDown() {
            return this.IsLocked() && this.mode == LockMode.Down;
        }
        public bool IsLocked() {
            return this.lockedItem != null;
        }
        public void Clear() {
            this.hash.Clear();
            this.lockedItem = null;
        }
    }
}
