/*
 * Walks up from an element to the nearest ancestor of a given type, crossing template boundaries,
 * so code inside an item template can reach its ListBoxItem. GetParent tries the logical parent
 * first, then the templated parent, then the visual parent.
 */
using System.Windows;
using System.Windows.Media;

namespace ZalmeFen.Controls.UIControl.SelectListBoxItem
{
    /// <summary>
    /// 穿透 拿ListBoxItem的绑定源数据用
    /// </summary>
    public static class Extension
    {
        /// <summary>
        /// The element itself is never tested. The result is null when the top of the tree is
        /// reached without a match.
        /// </summary>
        public static T FindAncestor<T>(this DependencyObject element) where T : DependencyObject
        {
            if (element == null)
                return null;

            DependencyObject up = GetParent(element);
            if (up == null)
                return null;
            else if (up is T)
                return up as T;
            else
                return FindAncestor<T>(up);
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            if (element is FrameworkElement)
            {
                FrameworkElement fe = element as FrameworkElement;

                if (fe.Parent != null)
                    return fe.Parent;

                if (fe.TemplatedParent != null)
                    return fe.TemplatedParent;
            }

            return VisualTreeHelper.GetParent(element);
        }
    }
}
