/*
 * Helpers for searching a WPF visual tree by element type, built only on VisualTreeHelper. The
 * ancestor searches climb parent by parent from the start element's parent. The descendant search
 * walks children lazily, depth-first, parent before its children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace VideoClient.DragDrop
{
    public static class VisualTreeExtensions
    {
        /// <summary>
        /// Matches any class assignable to T, subclasses included; the start element itself is
        /// never tested, and null comes back when no ancestor matches.
        /// </summary>
        public static T GetVisualAncestor<T>(this DependencyObject d) where T : class
        {
            for (DependencyObject p = VisualTreeHelper.GetParent(d); p != null; p = VisualTreeHelper.GetParent(p))
            {
                var t = p as T;
                if (t != null)
                    return t;
            }
            return default(T);
        }

        public static DependencyObject GetVisualAncestor(this DependencyObject d, Type type)
        {
            for (DependencyObject p = VisualTreeHelper.GetParent(d); p != null; p = VisualTreeHelper.GetParent(p))
            {
                // Exact runtime type comparison, so subclasses of type are skipped.
                if (p.GetType() == type)
                    return p;
            }
            return null;
        }

        public static T GetVisualDescendent<T>(this DependencyObject d) where T : DependencyObject
        {
            // Enumeration is lazy, so the walk stops at the first pre-order match.
            return GetVisualDescendents<T>(d).FirstOrDefault();
        }

        public static IEnumerable<T> GetVisualDescendents<T>(this DependencyObject d) where T : DependencyObject
        {
            var count = VisualTreeHelper.GetChildrenCount(d);
            for (int n = 0; n < count; ++n)
            {
                var child = VisualTreeHelper.GetChild(d, n);
                if (child is T)
                    yield return (T)child;
                // Recursion also enters matched children, so nested matches follow their enclosing
                // match.
                foreach (var match in GetVisualDescendents<T>(child))
                    yield return match;
            }
        }
    }
}
