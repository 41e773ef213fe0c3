/*
 * Shows dialogs stacked over a host's content. Each dialog sits in its own mask Border inside one
 * shared dialogLayer Grid, and that layer is attached over the host with OverlayAdorner while it
 * has children. The static Show and Hide calls find a loaded host by name in Hosts, or prefer one
 * in the main window, and then call Open, Close or Remove. Every change to the stack goes through
 * EnableTopOnly, so only the top mask is enabled and the host's content is disabled while any
 * dialog is open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Valnetia.Skin.Helper;

namespace Valnetia.Skin.Windows.Controls
{
    /// <summary>
    /// 对话框宿主：显示时按名称（x:Name）登记，对话框以半透明遮罩盖在它的内容之上，可层叠
    /// </summary>
    public class DialogHost : ContentControl
    {
        /// <summary>
        /// Loaded hosts; Find returns the last one with a matching name.
        /// </summary>
        private static readonly List<DialogHost> Hosts = new List<DialogHost>();

        /// <summary>
        /// Each child is a mask Border whose Child is a Grid frame holding one dialog, and the last
        /// child is the top dialog; MaskOf, Close and Remove depend on this shape.
        /// </summary>
        private readonly Grid dialogLayer = new Grid();
        /// <summary>
        /// Null while no dialogs are shown and after the host is unloaded.
        /// </summary>
        private OverlayAdorner overlay;

        /// <summary>
        /// 对话框显示出来后触发
        /// </summary>
        public event RoutedEventHandler OnDialogLoaded;

        public DialogHost()
        {
            Loaded += (sender, e) =>
            {
                if (!Hosts.Contains(this))
                {
                    Hosts.Add(this);
                }
                // Reattaches the layer when dialogs are still in it from before an unload, because
                // Unloaded detaches the overlay but keeps the dialogs.
                if (overlay == null && dialogLayer.Children.Count > 0)
                {
                    overlay = OverlayAdorner.Attach(this, dialogLayer);
                }
            };
            Unloaded += (sender, e) =>
            {
                Hosts.Remove(this);
                overlay?.Detach();
                overlay = null;
            };
        }

        #region 静态调用

        /// <summary>
        /// 在主窗口的宿主上显示对话框
        /// </summary>
        public static void Show(object content)
        {
            Show(content, false);
        }

        /// <summary>
        /// 在主窗口的宿主上显示对话框，closeOnClickAway 为 true 时点遮罩即关闭
        /// </summary>
        public static void Show(object content, bool closeOnClickAway)
        {
            UiThread.Run(() =>
            {
                var mainWindow = Application.Current?.MainWindow;
                // Prefers the last host inside the main window and falls back to the last loaded
                // host anywhere; with no hosts nothing is shown.
                var host = Hosts.LastOrDefault(h => Window.GetWindow(h) == mainWindow) ?? Hosts.LastOrDefault();
                host?.Open(content, closeOnClickAway);
            });
        }

        /// <summary>
        /// 在指定名称的宿主上显示对话框
        /// </summary>
        public static void Show(string hostName, object content)
        {
            UiThread.Run(() => Find(hostName)?.Open(content, false));
        }

        /// <summary>
        /// 关闭指定宿主最上面的一个对话框
        /// </summary>
        public static void Hide(string hostName)
        {
            UiThread.Run(() => Find(hostName)?.Close(false));
        }

        /// <summary>
        /// 关闭指定宿主上的这一个对话框（不论它上面是否还有别的对话框）
        /// </summary>
        public static void Hide(string hostName, UIElement dialog)
        {
            UiThread.Run(() =>
            {
                var host = Find(hostName);
                // Null when the host is not found or that dialog is not shown on it.
                var mask = host?.MaskOf(dialog);
                if (mask != null)
                {
                    host.Remove(mask);
                }
            });
        }

        /// <summary>
        /// 关闭指定宿主上的全部对话框
        /// </summary>
        public static void HideAll(string hostName)
        {
            UiThread.Run(() => Find(hostName)?.Close(true));
        }

        private static DialogHost Find(string hostName)
        {
            return Hosts.LastOrDefault(h => h.Name == hostName);
        }

        #endregion

        private void Open(object content, bool closeOnClickAway)
        {
            // Non-element content is wrapped in a new ContentControl on every call, so MaskOf
            // never finds it again, and opening it twice shows two dialogs.
            var dialog = content as UIElement ?? new ContentControl { Content = content };
            var shown = MaskOf(dialog);
            // A UIElement can have only one visual parent, so a dialog that is already shown is
            // removed first; reopening it moves it to the top.
            if (shown != null)
            {
                Remove(shown);
            }

            var frame = new Grid { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            frame.Children.Add(dialog);
            var mask = new Border { Background = new SolidColorBrush(Color.FromArgb(0x80, 0, 0, 0)), Child = frame };
            if (closeOnClickAway)
            {
                mask.MouseLeftButtonDown += (sender, e) =>
                {
                    // Clicks inside the dialog bubble up to the mask too, so only a click whose
                    // original source is the mask itself closes it.
                    if (e.OriginalSource == mask)
                    {
                        Remove(mask);
                    }
                };
            }

            dialogLayer.Children.Add(mask);
            EnableTopOnly();
            if (overlay == null)
            {
                overlay = OverlayAdorner.Attach(this, dialogLayer);
            }

            // 焦点移进对话框，免得按键还落在下面打开它的按钮上
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => frame.MoveFocus(new TraversalRequest(FocusNavigationDirection.First))));
            // Raised synchronously, before the deferred focus move has run.
            OnDialogLoaded?.Invoke(this, new RoutedEventArgs());
        }

        private void Close(bool all)
        {
            while (dialogLayer.Children.Count > 0)
            {
                // Always takes the last child, which is the top dialog; with all false the loop
                // stops after one.
                Remove((Border) dialogLayer.Children[dialogLayer.Children.Count - 1]);
                if (!all)
                {
                    break;
                }
            }
        }

        private Border MaskOf(UIElement dialog)
        {
            return dialogLayer.Children.OfType<Border>().FirstOrDefault(m => ((Grid) m.Child).Children.Contains(dialog));
        }

        /// <summary>
        /// 只有最上面的对话框接受输入；没有对话框时，下面的内容才接受输入
        /// </summary>
        private void EnableTopOnly()
        {
            var count = dialogLayer.Children.Count;
            for (var i = 0; i < count; i++)
            {
                // With three masks, only index 2 is enabled, and indexes 0 and 1 are disabled.
                dialogLayer.Children[i].IsEnabled = i == count - 1;
            }
            if (Content is UIElement beneath)
            {
                // The host's own content accepts input only when no dialog is left.
                beneath.IsEnabled = count == 0;
            }
        }

        private void Remove(Border mask)
        {
            ((Grid) mask.Child).Children.Clear();
            dialogLayer.Children.Remove(mask);
            EnableTopOnly();
            // The overlay is detached once the last dialog is gone and attached again by the next
            // Open.
            if (dialogLayer.Children.Count == 0 && overlay != null)
            {
                overlay.Detach();
                overlay = null;
            }
        }
    }
}
