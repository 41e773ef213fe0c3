/*
 * Shows a wait mask either over a named BusyIndicator or over the active window's content, and
 * takes it off again. Show resolves the target through Target and removes any mask already on it.
 * It then builds a Border holding a TextBlock, attaches it with OverlayAdorner, and records the
 * result in Overlays keyed by target. Loaded and Unloaded keep the static Indicators list in step
 * with the indicators in the visual tree, and name lookup searches that list. Targets found
 * without a name also go into DefaultTargets, so a nameless Hide can clear all of them across
 * windows.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Valnetia.Skin.Helper;

namespace Valnetia.Skin.Windows.Controls
{
    /// <summary>
    /// 忙碌遮罩：盖住内容并显示“加载中”，遮罩期间不能点击下面的界面。
    /// 元素本身按名称（x:Name）登记；不给名称时遮住当前活动窗口的内容
    /// </summary>
    public class BusyIndicator : ContentControl
    {
        /// <summary>
        /// Indicators that are currently loaded; names are matched against this list, and the last
        /// match wins when several share a name.
        /// </summary>
        private static readonly List<BusyIndicator> Indicators = new List<BusyIndicator>();
        /// <summary>
        /// Holds at most one overlay per target, because Show always calls Remove on the target
        /// before storing a new overlay for it.
        /// </summary>
        private static readonly Dictionary<UIElement, OverlayAdorner> Overlays = new Dictionary<UIElement, OverlayAdorner>();
        /// <summary>
        /// Window contents masked by a nameless Show; only a nameless Hide clears this list.
        /// </summary>
        private static readonly List<UIElement> DefaultTargets = new List<UIElement>();

        public BusyIndicator()
        {
            Loaded += (sender, e) =>
            {
                // Loaded can fire again for the same element, so the Contains check keeps the list
                // free of duplicates.
                if (!Indicators.Contains(this))
                {
                    Indicators.Add(this);
                }
            };
            Unloaded += (sender, e) =>
            {
                Indicators.Remove(this);
                // Leaving the tree also detaches any mask shown on this element, so its overlay
                // does not outlive it.
                Remove(this);
            };
        }

        /// <summary>
        /// 显示忙碌遮罩：hostName 为遮罩元素的名称（空则为当前窗口），message 为提示文字（空则为“加载中...”）
        /// </summary>
        public static void Show(string hostName = null, string message = null)
        {
            UiThread.Run(() =>
            {
                var target = Target(hostName);
                // Null when no loaded indicator has that name or the active window has no
                // UIElement content; the call then does nothing.
                if (target == null)
                {
                    return;
                }
                if (hostName == null)
                {
                    if (!DefaultTargets.Contains(target))
                    {
                        DefaultTargets.Add(target);
                    }
                }

                // Removing first makes a second Show replace the mask and message instead of
                // stacking a second mask.
                Remove(target);
                var text = new TextBlock
                {
                    Text = message ?? "加载中...",
                    FontSize = 14,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center
                };
                var mask = new Border
                {
                    Background = new SolidColorBrush(Color.FromArgb(0x99, 0xFF, 0xFF, 0xFF)),
                    Cursor = Cursors.Wait,
                    Child = text
                };
                var overlay = OverlayAdorner.Attach(target, mask);
                // Attach may return null; nothing is then recorded, and a later Hide finds nothing
                // to remove for this target.
                if (overlay != null)
                {
                    Overlays[target] = overlay;
                }
            });
        }

        /// <summary>
        /// 取下忙碌遮罩：hostName 为空时取下所有不带名称显示的遮罩（各窗口的）
        /// </summary>
        public static void Hide(string hostName = null)
        {
            UiThread.Run(() =>
            {
                // A nameless Hide does not look at the current window; it removes every mask
                // recorded by nameless Show calls and then forgets them.
                if (hostName == null)
                {
                    foreach (var defaultHost in DefaultTargets)
                    {
                        Remove(defaultHost);
                    }
                    DefaultTargets.Clear();
                    return;
                }
                var target = Target(hostName);
                if (target != null)
                {
                    Remove(target);
                }
            });
        }

        private static UIElement Target(string hostName)
        {
            if (hostName != null)
            {
                return Indicators.LastOrDefault(i => i.Name == hostName);
            }
            return UiThread.ActiveWindow()?.Content as UIElement;
        }

        private static void Remove(UIElement target)
        {
            OverlayAdorner overlay;
            if (Overlays.TryGetValue(target, out overlay))
            {
                overlay.Detach();
                Overlays.Remove(target);
            }
        }
    }
}
