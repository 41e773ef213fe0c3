/*
 * Opens pages in PageFrame controls. The url-only overloads always target the main window's
 * MainPageFrame, so UI.MainForm must be set first. The frameName overload walks up from a given
 * element until some ancestor's name scope resolves frameName to a PageFrame, and throws if none
 * does. TranslateParentPage maps a child page path to the menu entry that should stay selected.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Valnetia.Skin.Windows.Controls;

namespace Valnetia.Support
{
    /// <summary>
    /// 页面跳转
    /// </summary>
    public static class UIPage
    {
        /// <summary>
        /// 子页面与它在菜单中的上级页面（子页面显示时菜单停在上级页面）
        /// </summary>
        private static readonly Dictionary<string, string> ParentPages = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            {"/Pages/MyApp/Track/TrackStartPrintRoutePage.xaml", "/Pages/MyApp/Track/TrackStartPrintPage.xaml"}
        };

        /// <summary>
        /// 在主窗体的页面框中打开页面
        /// </summary>
        public static void GoToPage(string url)
        {
            GoToPage(url, null);
        }

        /// <summary>
        /// 在主窗体的页面框中打开页面，并带上参数
        /// </summary>
        public static void GoToPage(string url, Dictionary<string, string> parameters)
        {
            UI.MainForm.MainPageFrame.GoToPage(url, parameters);
        }

        /// <summary>
        /// 在 page 所在的、名为 frameName 的页面框中打开页面（从 page 往上找到含有这个页面框的页面）
        /// </summary>
        public static void GoToPage(string frameName, DependencyObject page, string url, Dictionary<string, string> parameters = null)
        {
            // Each step takes the logical parent and falls back to the visual parent. This way
            // elements with no logical parent can still reach the page that hosts the frame.
            for (var current = page; current != null; current = Parent(current))
            {
                // FindName searches the name scope of the current ancestor. A
                // non-FrameworkElement, or a name that resolves to something other than a
                // PageFrame, gives null, and the walk continues upward.
                var frame = (current as FrameworkElement)?.FindName(frameName) as PageFrame;
                if (frame != null)
                {
                    frame.GoToPage(url, parameters);
                    return;
                }
            }
            throw new InvalidOperationException("找不到页面框：" + frameName);
        }

        /// <summary>
        /// 页面路径换成菜单中的页面路径：子页面换成它的上级页面，其余不变
        /// </summary>
        public static string TranslateParentPage(string pagePath)
        {
            string parentPage;
            // The lookup ignores case, so a lower-case form of the TrackStartPrintRoutePage path
            // maps to the TrackStartPrintPage path. Any other path, including one with different
            // slashes, comes back unchanged.
            return ParentPages.TryGetValue(pagePath, out parentPage) ? parentPage : pagePath;
        }

        private static DependencyObject Parent(DependencyObject current)
        {
            // The visual parent is asked only for Visual elements, so content elements that have
            // no logical parent end the walk with null.
            return LogicalTreeHelper.GetParent(current) ?? (current is Visual ? VisualTreeHelper.GetParent(current) : null);
        }
    }
}
