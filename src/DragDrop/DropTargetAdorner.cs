using System.Windows;
using System.Windows.Documents;

namespace VideoClient.DragDrop
{
    /// <summary>
    /// Base of the adorners drawn over a drop target. Created from DropInfo.DropTargetAdorner
    /// (a Type) with the target element; the creator sets DropInfo and adds it to the element's
    /// AdornerLayer.
    /// </summary>
    public abstract class DropTargetAdorner : Adorner
    {
        public DropTargetAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            // The adorner lies over the target, so it must not take the drag's hit tests.
            this.IsHitTestVisible = false;
        }

        /// <summary>
        /// The drag the adorner draws for; read in OnRender.
        /// </summary>
        public DropInfo DropInfo { get; set; }
    }
}
