/*
 * Drop-target adorner that outlines the item currently under a drag with a gray, slightly rounded
 * 2-pixel border, reading the target from the base class's DropInfo.
 */
using System.Windows;
using System.Windows.Media;

namespace VideoClient.DragDrop
{
    public class DropTargetHighlightAdorner : DropTargetAdorner
    {
        //Adorns the item when it is a drop target
        public DropTargetHighlightAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // Nothing is drawn while the drag is not over an item.
            if (this.DropInfo.VisualTargetItem != null)
            {
                // The rectangle starts at the target item's top-left corner, translated into the
                // adorned element's coordinates, and takes the size of the item's visual bounds.
                Rect rect = new Rect(this.DropInfo.VisualTargetItem.TranslatePoint(new Point(), AdornedElement),
                    VisualTreeHelper.GetDescendantBounds(this.DropInfo.VisualTargetItem).Size);

                drawingContext.DrawRoundedRectangle(
                    brush: null,
                    pen: new Pen(Brushes.Gray, 2),
                    rectangle: rect,
                    radiusX: 2,
                    radiusY: 2);
            }
        }
    }
}
