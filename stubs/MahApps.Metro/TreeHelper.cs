// Stand-in for MahApps.Metro TreeHelper: the extension methods that walk up and down the WPF element trees.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace MahApps.Metro.Controls
{
    public static class TreeHelper
    {
        /// <summary>The nearest ancestor of type T (visual parents, or logical ones for content elements), or null.</summary>
        public static T TryFindParent<T>(this DependencyObject child) where T : DependencyObject
        {
            var parent = GetParentObject(child);
            while (parent != null && !(parent is T))
            {
                parent = GetParentObject(parent);
            }
            return parent as T;
        }

        /// <summary>The children of an element: its logical children, or its visual children when forced or
        /// when it is not a framework element.</summary>
        public static IEnumerable<DependencyObject> GetChildObjects(this DependencyObject parent, bool forceUsingTheVisualTreeHelper)
        {
            if (parent == null) yield break;

            if (!forceUsingTheVisualTreeHelper && (parent is FrameworkElement || parent is FrameworkContentElement))
            {
                foreach (var child in LogicalTreeHelper.GetChildren(parent))
                {
                    if (child is DependencyObject dependencyObject) yield return dependencyObject;
                }
            }
            else if (parent is Visual || parent is Visual3D)
            {
                int count = VisualTreeHelper.GetChildrenCount(parent);
                for (int i = 0; i < count; i++)
                {
                    yield return VisualTreeHelper.GetChild(parent, i);
                }
            }
        }

        /// <summary>
        /// Private here, while MahApps exposes GetParentObject as a public extension method, so
        /// code outside this class can't call it.
        /// </summary>
        private static DependencyObject GetParentObject(DependencyObject child)
        {
            if (child is Visual || child is Visual3D)
            {
                return VisualTreeHelper.GetParent(child) ?? LogicalTreeHelper.GetParent(child);
            }
            if (child is ContentElement contentElement)
            {
                return ContentOperations.GetParent(contentElement) ?? LogicalTreeHelper.GetParent(child);
            }
            return null;
        }
    }
}
