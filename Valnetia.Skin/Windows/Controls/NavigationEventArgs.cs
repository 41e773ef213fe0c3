/*
 * Holds the argument types for PageFrame navigation: the page address with its parameters after
 * arrival, a cancelable notice carrying the address being left, and a fragment name. Each has an
 * internal constructor, so only this assembly creates them, and outside code can only read their
 * values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Valnetia.Skin.Windows.Controls
{
    /// <summary>
    /// 导航完成的参数：页面地址与导航参数
    /// </summary>
    public class NavigationEventArgs : EventArgs
    {
        internal NavigationEventArgs(Uri source, Dictionary<string, string> parameters)
        {
            Source = source;
            Parameters = parameters;
        }

        /// <summary>
        /// 页面地址（pack://application:,,,/Pages/...，AbsolutePath 为页面路径）
        /// </summary>
        public Uri Source { get; private set; }

        /// <summary>
        /// 导航参数：地址中的查询串与调用时传入的参数，从不为 null
        /// </summary>
        public Dictionary<string, string> Parameters { get; private set; }
    }

    /// <summary>
    /// 将要导航的参数，可取消
    /// </summary>
    public class NavigatingCancelEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Cancel starts false; a Navigating handler or the page being left can set it to stop the
        /// switch.
        /// </summary>
        internal NavigatingCancelEventArgs(Uri oldSource)
        {
            OldSource = oldSource;
        }

        /// <summary>
        /// 当前页的地址，还没有页面时为 null
        /// </summary>
        public Uri OldSource { get; private set; }
    }

    /// <summary>
    /// 片段导航的参数
    /// </summary>
    public class FragmentNavigationEventArgs : EventArgs
    {
        /// <summary>
        /// Already unescaped, without the leading #.
        /// </summary>
        internal FragmentNavigationEventArgs(string fragment)
        {
            Fragment = fragment;
        }

        /// <summary>
        /// 地址中 # 之后的片段名
        /// </summary>
        public string Fragment { get; private set; }
    }
}
