using System.Windows;
using System.Windows.Media;

namespace BrateTo.Common
{
    /// <summary>
    /// Visual tree walks used by controls that look for the control or element they sit in.
    /// </summary>
    public static class VisualTreeExtensions
    {
        /// <summary>
        /// The nearest visual ancestor of type T, or null when there is none (for example before
        /// the element is placed in the tree).
        /// </summary>
        public static T GetParentByType<T>(this DependencyObject obj) where T : DependencyObject
        {
            DependencyObject parent = VisualTreeHelper.GetParent(obj);
            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            return parent as T;
        }

        /// <summary>
        /// The nearest visual ancestor whose Name is name, or null when there is none.
        /// </summary>
        public static DependencyObject GetParentByName(this DependencyObject obj, string name)
        {
            DependencyObject parent = VisualTreeHelper.GetParent(obj);
            while (parent != null)
            {
                FrameworkElement element = parent as FrameworkElement;
                if (element != null && element.Name == name)
                {
                    return parent;
                }
                parent = VisualTreeHelper.GetParent(parent);
            }
            return null;
        }
    }
}
