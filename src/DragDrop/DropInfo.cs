using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VideoClient.ViewModels;

namespace VideoClient.DragDrop
{
    /// <summary>
    /// Describes a drag over, or a drop on, a target: what is dragged, where it is over the
    /// target, and how the target answers (Effects, DropTargetAdorner).
    /// </summary>
    public class DropInfo
    {
        /// <summary>
        /// Built from a WPF drag event raised on sender, the drop target.
        /// </summary>
        public DropInfo(object sender, DragEventArgs e)
        {
            this.DragEventArgs = e;
            this.VisualTargetOrientation = Orientation.Vertical;
            // A dragged camera is handed on as itself; any other drag (files, text) keeps the
            // IDataObject, which handlers read through DragEventArgs.
            this.Data = e.Data.GetDataPresent(typeof(IPCameraViewModel))
                ? e.Data.GetData(typeof(IPCameraViewModel))
                : e.Data;

            UIElement target = sender as UIElement;
            if (target == null)
            {
                return;
            }

            // Walks up from the element under the pointer to the target. The first item container
            // met is the target item, and its owner the ItemsControl; without one, the innermost
            // ItemsControl under the pointer (the list's empty area).
            ItemsControl itemsControl = null;
            HitTestResult hit = VisualTreeHelper.HitTest(target, e.GetPosition(target));
            for (DependencyObject d = hit != null ? hit.VisualHit : null; d != null; d = VisualTreeHelper.GetParent(d))
            {
                ItemsControl owner = ItemsControl.ItemsControlFromItemContainer(d);
                if (owner != null)
                {
                    this.VisualTargetItem = (UIElement)d;
                    itemsControl = owner;
                    break;
                }

                if (itemsControl == null)
                {
                    itemsControl = d as ItemsControl;
                }

                if (d == target)
                {
                    break;
                }
            }

            this.VisualTarget = (sender as ItemsControl) ?? (UIElement)itemsControl ?? target;

            if (this.VisualTargetItem != null)
            {
                this.VisualTargetOrientation = GetOrientation(VisualTreeHelper.GetParent(this.VisualTargetItem) as Panel);
                this.InsertIndex = itemsControl.ItemContainerGenerator.IndexFromContainer(this.VisualTargetItem);

                // Past the middle of the item the insertion point moves behind it. Example: in a
                // vertical list, 30 px into a 40 px high item 2 gives InsertIndex 3.
                Point position = e.GetPosition(this.VisualTargetItem);
                Size size = this.VisualTargetItem.RenderSize;
                if (this.VisualTargetOrientation == Orientation.Vertical ? position.Y > size.Height / 2 : position.X > size.Width / 2)
                {
                    this.InsertIndex++;
                }
            }
            else if (itemsControl != null)
            {
                ItemsPresenter presenter = itemsControl.GetVisualDescendent<ItemsPresenter>();
                if (presenter != null && VisualTreeHelper.GetChildrenCount(presenter) > 0)
                {
                    this.VisualTargetOrientation = GetOrientation(VisualTreeHelper.GetChild(presenter, 0) as Panel);
                }

                // Not over an item: append after the last one.
                this.InsertIndex = itemsControl.Items.Count;
            }
        }

        /// <summary>
        /// Built from a WinForms drop (MyPanel), which carries only the dropped data.
        /// </summary>
        public DropInfo(object data)
        {
            this.Data = data;
        }

        /// <summary>
        /// The WPF drag event; null for a WinForms drop.
        /// </summary>
        public DragEventArgs DragEventArgs { get; private set; }

        /// <summary>
        /// The dragged IPCameraViewModel, or the drag's IDataObject for any other drag.
        /// </summary>
        public object Data { get; private set; }

        /// <summary>
        /// Set by IDropHandler.OnDragOver; None (the default) refuses the drop.
        /// </summary>
        public DragDropEffects Effects { get; set; }

        /// <summary>
        /// Adorner type (see DropTargetAdorners) to show over the target; null shows none.
        /// </summary>
        public Type DropTargetAdorner { get; set; }

        /// <summary>
        /// The target: the ItemsControl under the pointer, or the sender when there is none.
        /// </summary>
        public UIElement VisualTarget { get; private set; }

        /// <summary>
        /// The item container under the pointer; null when not over an item.
        /// </summary>
        public UIElement VisualTargetItem { get; private set; }

        /// <summary>
        /// Insertion index in the items of the ItemsControl owning VisualTargetItem; Items.Count
        /// means after the last item.
        /// </summary>
        public int InsertIndex { get; private set; }

        /// <summary>
        /// Orientation of the items panel; Vertical unless the panel says otherwise.
        /// </summary>
        public Orientation VisualTargetOrientation { get; private set; }

        private static Orientation GetOrientation(Panel panel)
        {
            if (panel is StackPanel)
            {
                return ((StackPanel)panel).Orientation;
            }
            if (panel is VirtualizingStackPanel)
            {
                return ((VirtualizingStackPanel)panel).Orientation;
            }
            if (panel is WrapPanel)
            {
                return ((WrapPanel)panel).Orientation;
            }
            return Orientation.Vertical;
        }
    }
}
