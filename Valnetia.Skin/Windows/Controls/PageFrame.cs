/*
 * Resolves a page path against the pack application base and gathers the query string and caller
 * parameters. If the path is unchanged it only notifies the current page again; otherwise it runs
 * a cancelable switch to a cached or newly loaded page. State shared between calls is the current
 * address and a case-insensitive cache keyed by path, so a page object keeps its state across
 * visits. A new source is stored only after the cancel checks pass.
 */
using System;
using System.Collections.Generic;
using System.IO.Packaging;
using System.Windows;
using System.Windows.Controls;

namespace Valnetia.Skin.Windows.Controls
{
    /// <summary>
    /// 页面框：按程序内的路径（如 /Pages/MyApp/MyAppGuidePage.xaml）载入页面作为内容（每个路径的页面只载入一次），
    /// 导航前后触发 Navigating / Navigated，并通知实现了 IPage 的页面
    /// </summary>
    public class PageFrame : ContentControl
    {
        private static readonly Uri AppBase = new Uri(PackUriHelper.UriSchemePack + "://application:,,,/");

        private Uri source;

        /// <summary>
        /// 载入过的页面，每个路径一个，再次转到时沿用
        /// </summary>
        private readonly Dictionary<string, object> pages = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// 将要离开当前页，可取消
        /// </summary>
        public event EventHandler<NavigatingCancelEventArgs> Navigating;

        /// <summary>
        /// 已导航到页面
        /// </summary>
        public event EventHandler<NavigationEventArgs> Navigated;

        /// <summary>
        /// 转到页面，路径中可带查询串（?a=1&amp;b=2）与片段（#name）
        /// </summary>
        public void GoToPage(string path)
        {
            GoToPage(path, null);
        }

        /// <summary>
        /// 转到页面并带上参数（与路径中的查询串合并，同名以传入的为准）
        /// </summary>
        public void GoToPage(string path, Dictionary<string, string> parameters)
        {
            var uri = new Uri(AppBase, path);
            var values = new Dictionary<string, string>();
            // Splits the query: "?id=5&x" gives id="5" and x=""; a repeated key keeps its last
            // value, and caller parameters then overwrite, so {id:"7"} turns id into "7".
            foreach (var pair in uri.Query.TrimStart('?').Split(new[] {'&'}, StringSplitOptions.RemoveEmptyEntries))
            {
                var index = pair.IndexOf('=');
                var key = Uri.UnescapeDataString(index < 0 ? pair : pair.Substring(0, index));
                values[key] = index < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(index + 1));
            }
            if (parameters != null)
            {
                foreach (var pair in parameters)
                {
                    values[pair.Key] = pair.Value;
                }
            }
            // "#top" gives "top"; a bare "#" or no fragment gives null.
            var fragment = uri.Fragment.Length > 1 ? Uri.UnescapeDataString(uri.Fragment.Substring(1)) : null;

            var current = Content as IPage;
            var args = new NavigationEventArgs(uri, values);
            // Same path, whatever the query: no reload and no cancel step, only the new parameters
            // and fragment are passed on.
            if (source != null && string.Equals(source.AbsolutePath, uri.AbsolutePath, StringComparison.OrdinalIgnoreCase))
            {
                source = uri;
                current?.OnSelfNavigated(args);
                Navigated?.Invoke(this, args);
                if (fragment != null)
                {
                    current?.OnFragmentNavigation(new FragmentNavigationEventArgs(fragment));
                }
                return;
            }

            var cancelArgs = new NavigatingCancelEventArgs(source);
            Navigating?.Invoke(this, cancelArgs);
            // The page being left is asked only if no event handler has already cancelled.
            if (!cancelArgs.Cancel)
            {
                current?.OnNavigatingFrom(cancelArgs);
            }
            if (cancelArgs.Cancel)
            {
                return;
            }

            object page;
            if (!pages.TryGetValue(uri.AbsolutePath, out page))
            {
                // Loading happens before the old page is told it is being left, so a load failure
                // throws with Content unchanged.
                page = Application.LoadComponent(new Uri(uri.AbsolutePath, UriKind.Relative));
                pages[uri.AbsolutePath] = page;
            }
            current?.OnNavigatedFrom(args);
            Content = page;
            source = uri;
            // Navigated fires before the new page's OnNavigatedTo, and the fragment is handled
            // last.
            Navigated?.Invoke(this, args);

            var target = page as IPage;
            target?.OnNavigatedTo(args);
            if (fragment != null)
            {
                target?.OnFragmentNavigation(new FragmentNavigationEventArgs(fragment));
            }
        }
    }
}
