/*
 * Attached-property wiring that makes an element a drop target. Setting IsDropTarget hooks four
 * drag events. Each event builds a DropInfo and calls the element itself as an IDropHandler, so
 * the element must implement that interface. While a drag is over the element, the handler picks
 * Effects and an adorner type, and one static adorner is created, swapped or refreshed to match.
 * DragLeave and Drop remove that adorner.
 */
using System;
using System.Windows;
using System.Windows.Documents;

namespace VideoClient.DragDrop
{
    /// <summary>
    /// 拖放目标: IsDropTarget makes an element that implements IDropHandler a drop target. Its
    /// OnDragOver sets the effect and the adorner shown while the drag is over it, and its OnDrop
    /// receives the dropped data.
    /// </summary>
    public static class DropTarget
    {
        public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.RegisterAttached(
            "IsDropTarget", typeof(bool), typeof(DropTarget), new PropertyMetadata(false, OnIsDropTargetChanged));

        /// <summary>
        /// Only one drag runs at a time, so one adorner serves every target.
        /// </summary>
        private static DropTargetAdorner adorner;

        public static bool GetIsDropTarget(UIElement element)
        {
            return (bool)element.GetValue(IsDropTargetProperty);
        }

        public static void SetIsDropTarget(UIElement element, bool value)
        {
            element.SetValue(IsDropTargetProperty, value);
        }

        /// <summary>
        /// Detaching first keeps the handlers from being added twice when the value is set true
        /// again; setting false leaves them detached.
        /// </summary>
        private static void OnIsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = (UIElement)d;
            element.AllowDrop = (bool)e.NewValue;
            element.DragEnter -= Element_DragOver;
            element.DragOver -= Element_DragOver;
            element.DragLeave -= Element_DragLeave;
            element.Drop -= Element_Drop;
            if ((bool)e.NewValue)
            {
                element.DragEnter += Element_DragOver;
                element.DragOver += Element_DragOver;
                element.DragLeave += Element_DragLeave;
                element.Drop += Element_Drop;
            }
        }

        /// <summary>
        /// Serves both DragEnter and DragOver, so the adorner appears on entry and follows the
        /// pointer; Effects stays None, refusing the drop, unless the handler sets it.
        /// </summary>
        private static void Element_DragOver(object sender, DragEventArgs e)
        {
            DropInfo dropInfo = new DropInfo(sender, e);
            ((IDropHandler)sender).OnDragOver(dropInfo);
            ShowAdorner((UIElement)sender, dropInfo);
            e.Effects = dropInfo.Effects;
            // Handled stops the bubbling event here, so an outer drop target does not answer the
            // same drag.
            e.Handled = true;
        }

        private static void Element_DragLeave(object sender, DragEventArgs e)
        {
            HideAdorner();
            e.Handled = true;
        }

        private static void Element_Drop(object sender, DragEventArgs e)
        {
            // The adorner goes first, so it is removed even if OnDrop throws.
            HideAdorner();
            ((IDropHandler)sender).OnDrop(new DropInfo(sender, e));
            e.Handled = true;
        }

        private static void ShowAdorner(UIElement element, DropInfo dropInfo)
        {
            // An existing adorner is dropped when the drag reaches another element or another type
            // is asked for; a null type therefore hides it.
            if (adorner != null && (adorner.AdornedElement != element || adorner.GetType() != dropInfo.DropTargetAdorner))
            {
                HideAdorner();
            }
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(element);
            // The requested type must have a constructor taking the element, as
            // DropTargetAdorner's does.
            if (adorner == null && dropInfo.DropTargetAdorner != null && layer != null)
            {
                adorner = (DropTargetAdorner)Activator.CreateInstance(dropInfo.DropTargetAdorner, element);
                layer.Add(adorner);
            }
            if (adorner != null)
            {
                adorner.DropInfo = dropInfo;
                adorner.InvalidateVisual();
            }
        }

        private static void HideAdorner()
        {
            if (adorner != null)
            {
                // The field is cleared even when no layer is found.
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(adorner.AdornedElement);
                if (layer != null)
                {
                    layer.Remove(adorner);
                }
                adorner = null;
            }
        }
    }
}
