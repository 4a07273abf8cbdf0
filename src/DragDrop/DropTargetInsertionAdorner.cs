/*
 * Draws a drag-and-drop insertion marker as a gray line along the edge of the item where the
 * dragged element would land, with a small filled triangle at each end. The pen and triangle
 * geometry are built once in the static constructor, frozen and shared by every instance. OnRender
 * reads the target container, item, index and orientation from DropInfo, which comes from the base
 * class, and then calls DrawTriangle to place the shared triangle at each line end.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace VideoClient.DragDrop
{
    public class DropTargetInsertionAdorner : DropTargetAdorner
    {
        private static Pen m_Pen;
        private static PathGeometry m_Triangle;

        static DropTargetInsertionAdorner()
        {
            m_Pen = new Pen(Brushes.Gray, 2);
            // Frozen Freezables cannot be changed, so one pen can be shared by every adorner.
            m_Pen.Freeze();

            // The triangle's apex is at (3,0) and its base runs from (0,-3) to (0,3), so at
            // rotation 0 it points right. The false argument leaves these edges unstroked, so the
            // triangle is only filled.
            LineSegment seg1 = new LineSegment(new Point(0, -3), false);
            seg1.Freeze();
            LineSegment seg2 = new LineSegment(new Point(0, 3), false);
            seg2.Freeze();

            PathFigure triFigure = new PathFigure { StartPoint = new Point(3, 0) };
            triFigure.Segments.Add(seg1);
            triFigure.Segments.Add(seg2);
            triFigure.Freeze();

            m_Triangle = new PathGeometry();
            m_Triangle.Figures.Add(triFigure);
            m_Triangle.Freeze();
        }

        public DropTargetInsertionAdorner(UIElement adornedElement)
            : base(adornedElement)
        { }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var itemsControl = this.DropInfo.VisualTarget as ItemsControl;

            if (itemsControl != null)
            {
                ItemsControl container;

                if (this.DropInfo.VisualTargetItem != null)
                {
                    // When the pointer is over an item, the marker goes into that item's owning
                    // ItemsControl, which can be a nested control rather than the visual target.
                    container = ItemsControl.ItemsControlFromItemContainer(this.DropInfo.VisualTargetItem) as ItemsControl;
                }
                else
                {
                    container = itemsControl;
                }

                // InsertIndex equals Items.Count when dropping after the last item. Clamping then
                // picks the last container, so 5 items with index 5 gives container 4, and the
                // edge is moved past it below.
                int index = Math.Min(this.DropInfo.InsertIndex, container.Items.Count - 1);

                UIElement item = (UIElement)container.ItemContainerGenerator.ContainerFromIndex(index);

                // ContainerFromIndex gives null for a container that has not been generated, and
                // in that case nothing is drawn.
                if (item != null)
                {
                    Size size = item.RenderSize;
                    // Converts the item's top-left corner into the adorned element's coordinates,
                    // because drawing happens in that space.
                    Point transformedPoint = item.TranslatePoint(new Point(0, 0), this.AdornedElement);

                    Rect itemBounds = new Rect(transformedPoint, size);

                    Point p1, p2;
                    double additionalRotation = 0;

                    if (this.DropInfo.VisualTargetOrientation == Orientation.Vertical)
                    {
                        // Appending after the last item moves the line from the item's top edge to
                        // its bottom edge.
                        if (this.DropInfo.InsertIndex == container.Items.Count)
                        {
                            itemBounds.Y += item.RenderSize.Height;
                        }

                        p1 = new Point(itemBounds.X, itemBounds.Y);
                        p2 = new Point(itemBounds.Right, itemBounds.Y);
                    }
                    else
                    {
                        if (this.DropInfo.InsertIndex == container.Items.Count)
                        {
                            itemBounds.X += item.RenderSize.Width;
                        }

                        p1 = new Point(itemBounds.X, itemBounds.Y);
                        p2 = new Point(itemBounds.X, itemBounds.Bottom);
                        // A horizontal layout gets a vertical line, so both triangles are turned
                        // by an extra 90 degrees.
                        additionalRotation = 90;
                    }

                    drawingContext.DrawLine(m_Pen, p1, p2);
                    this.DrawTriangle(drawingContext, p1, additionalRotation);
                    // The far end is turned 180 degrees more, so both triangles point inward
                    // toward the line.
                    this.DrawTriangle(drawingContext, p2, 180 + additionalRotation);
                }
            }
        }

        private void DrawTriangle(DrawingContext drawingContext, Point origin, double rotation)
        {
            // The translation is pushed first, so the rotation turns around the line end rather
            // than the adorner origin. The two Pops then remove both transforms.
            drawingContext.PushTransform(new TranslateTransform(origin.X, origin.Y));
            drawingContext.PushTransform(new RotateTransform(rotation));

            drawingContext.DrawGeometry(m_Pen.Brush, null, m_Triangle);

            drawingContext.Pop();
            drawingContext.Pop();
        }
    }
}
