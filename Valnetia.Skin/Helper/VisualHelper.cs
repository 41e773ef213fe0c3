/*
 * Depth-first search of the WPF visual tree for the first descendant of a given type.
 */
using System.Windows;
using System.Windows.Media;

namespace Valnetia.Skin.Helper
{
    /// <summary>
    /// 可视树查找
    /// </summary>
    public static class VisualHelper
    {
        /// <summary>
        /// 在可视树中向下查找第一个指定类型的子元素，找不到返回 null
        /// </summary>
        public static T GetChild<T>(this DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
            {
                return null;
            }

            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                // A match is looked for under each child before its later siblings are checked. So
                // a deep match under an earlier child wins over a direct later child, and the
                // parent itself is never tested.
                var found = child as T ?? GetChild<T>(child);
                if (found != null)
                {
                    return found;
                }
            }

            // Also reached when the template has not been applied yet, since unexpanded elements
            // report no visual children.
            return null;
        }
    }
}
