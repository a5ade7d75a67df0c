/*
 * Searches a WPF visual tree depth-first for the first descendant whose runtime type equals a
 * given type and, when a name is given, whose Name matches.
 */
using System.Windows;
using System.Windows.Media;

namespace Braledor.Manager.Views.AnalyzePage
{
    public static class UIChildFinder
    {
        /// <summary>
        /// Children are visited in index order, and each subtree is searched fully before the next
        /// sibling. The type test uses exact equality, so subclasses of childType never match.
        /// Returns null when reference is null or nothing matches.
        /// </summary>
        public static DependencyObject FindChild(this DependencyObject reference, string childName, System.Type childType)
        {
            DependencyObject foundChild = null;

            if (reference != null)
            {
                int childrenCount = VisualTreeHelper.GetChildrenCount(reference);

                for (int i = 0; i < childrenCount; i++)
                {
                    var child = VisualTreeHelper.GetChild(reference, i);
                    if (child.GetType() != childType)
                    {
                        // A child of another type is not a candidate, but its descendants are
                        // searched.
                        foundChild = FindChild(child, childName, childType);
                        if (foundChild != null) break;
                    }

                    else if (!string.IsNullOrEmpty(childName))
                    {
                        var frameworkElement = child as FrameworkElement;

                        //If the child's name is set for search
                        if (frameworkElement != null && frameworkElement.Name == childName)
                        {
                            foundChild = child;
                            break;
                        }
                        else
                        {
                            // A child of the right type but the wrong name is skipped, and its own
                            // descendants are searched.
                            foundChild = FindChild(child, childName, childType);
                            if (foundChild != null) break;
                        }
                    }
                    else
                    {
                        // With no name given, the first child of the exact type is returned.
                        foundChild = child;
                        break;
                    }
                }
            }
            return foundChild;
        }
    }
}
