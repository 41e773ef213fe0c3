/*
 * Posts short coloured notices that remove themselves after a number of seconds. Every public
 * overload funnels into Show, which picks the target panel. That is a Panel found by the token
 * name in any open window, or else a per-window StackPanel laid over the active window's content
 * with OverlayAdorner and cached in Panels. Each notice has its own DispatcherTimer. When it
 * fires, the notice is removed, and ReleaseEmpty detaches and forgets a cached window panel once
 * its last notice is gone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Valnetia.Skin.Helper;

namespace Valnetia.Skin.Windows.Controls
{
    /// <summary>
    /// 消息提示：在窗口右上角显示一条成功或错误消息，几秒后自动消失
    /// </summary>
    public static class Growl
    {
        /// <summary>
        /// Display time in seconds for the overloads that take none.
        /// </summary>
        private const int DefaultWaitTime = 3;
        /// <summary>
        /// One cached panel and its adorner per window, created on first use and dropped when the
        /// panel empties.
        /// </summary>
        private static readonly Dictionary<Window, Tuple<StackPanel, OverlayAdorner>> Panels = new Dictionary<Window, Tuple<StackPanel, OverlayAdorner>>();

        #region 成功

        public static void Success(string message)
        {
            Show(null, message, true, DefaultWaitTime);
        }

        /// <summary>
        /// waitTime：显示的秒数
        /// </summary>
        public static void Success(string message, int waitTime)
        {
            Show(null, message, true, waitTime);
        }

        /// <summary>
        /// token：接收消息的面板名称（x:Name），找不到时显示在当前窗口
        /// </summary>
        public static void Success(string token, string message)
        {
            Show(token, message, true, DefaultWaitTime);
        }

        #endregion

        #region 错误

        public static void Error(string message)
        {
            Show(null, message, false, DefaultWaitTime);
        }

        /// <summary>
        /// waitTime：显示的秒数
        /// </summary>
        public static void Error(string message, int waitTime)
        {
            Show(null, message, false, waitTime);
        }

        /// <summary>
        /// token：接收消息的面板名称（x:Name），找不到时显示在当前窗口
        /// </summary>
        public static void Error(string token, string message)
        {
            Show(token, message, false, DefaultWaitTime);
        }

        #endregion

        private static void Show(string token, string message, bool success, int waitTime)
        {
            UiThread.Run(() =>
            {
                // A named panel wins; a null, empty or unknown token falls back to the active
                // window.
                var panel = TokenPanel(token) ?? WindowPanel(UiThread.ActiveWindow());
                if (panel == null)
                {
                    return;
                }

                var notice = new Border
                {
                    Background = new SolidColorBrush(success ? Color.FromRgb(0x4C, 0xAF, 0x50) : Color.FromRgb(0xE5, 0x39, 0x35)),
                    CornerRadius = new CornerRadius(4),
                    Padding = new Thickness(12, 8, 12, 8),
                    Margin = new Thickness(0, 8, 8, 0),
                    MaxWidth = 360,
                    Child = new TextBlock { Text = message, Foreground = Brushes.White, TextWrapping = TextWrapping.Wrap }
                };
                // Notices are added at the end, so in the top-aligned StackPanel the newest
                // appears lowest.
                panel.Children.Add(notice);

                // Each notice has its own timer, so overlapping notices expire independently.
                var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(waitTime) };
                timer.Tick += (sender, e) =>
                {
                    // Stopping first makes the tick run only once.
                    timer.Stop();
                    panel.Children.Remove(notice);
                    // For a panel found by token, ReleaseEmpty finds no entry in Panels and leaves
                    // that panel alone.
                    ReleaseEmpty(panel);
                };
                timer.Start();
            });
        }

        private static Panel TokenPanel(string token)
        {
            if (string.IsNullOrEmpty(token) || Application.Current == null)
            {
                return null;
            }
            // Searches windows in Application.Current.Windows order and returns the first whose
            // FindName yields a Panel.
            return Application.Current.Windows.OfType<Window>().Select(w => w.FindName(token) as Panel).FirstOrDefault(p => p != null);
        }

        private static Panel WindowPanel(Window window)
        {
            var content = window?.Content as UIElement;
            if (content == null)
            {
                return null;
            }

            Tuple<StackPanel, OverlayAdorner> entry;
            if (!Panels.TryGetValue(window, out entry))
            {
                var panel = new StackPanel { HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Top };
                var overlay = OverlayAdorner.Attach(content, panel);
                // When Attach returns null nothing is cached and the notice is not shown.
                if (overlay == null)
                {
                    return null;
                }
                entry = Tuple.Create(panel, overlay);
                Panels[window] = entry;
            }
            return entry.Item1;
        }

        private static void ReleaseEmpty(Panel panel)
        {
            var entry = Panels.FirstOrDefault(p => p.Value.Item1 == panel);
            // A Key of null means FirstOrDefault returned the default pair, that is, the panel is
            // not one of the cached window panels.
            if (entry.Key != null && panel.Children.Count == 0)
            {
                entry.Value.Item2.Detach();
                Panels.Remove(entry.Key);
            }
        }
    }
}
