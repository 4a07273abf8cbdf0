using System;


namespace VideoClient.DragDrop
{
    /// <summary>
    /// Contains available drop target adorners.
    /// </summary>
    public class DropTargetAdorners
    {
        /// <summary>
        /// Gets a type for a highlight drop target adorner.
        /// </summary>
        /// <value>The highlight.</value>
        public static Type Highlight
        {
            // Both properties return a Type rather than an adorner object, so reading them creates
            // nothing.
            get { return typeof (DropTargetHighlightAdorner); }
        }

        /// <summary>
        /// Gets a type for an insert drop target adorner.
        /// </summary>
        /// <value>The insert.</value>
        public static Type Insert
        {
            get { return typeof (DropTargetInsertionAdorner); }
        }
    }
}
