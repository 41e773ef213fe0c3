/*
 * Helpers for running code on the WPF dispatcher thread and finding the window currently in front.
 */
using System;
using System.Windows;

namespace Valnetia.Skin.Helper
{
    /// <summary>
    /// 在界面线程上执行：已在界面线程则立即执行，否则排入界面线程
    /// </summary>
    internal static class UiThread
    {
        public static void Run(Action action)
        {
            var dispatcher = Application.Current?.Dispatcher;
            // Without an Application (for example in tests), or on the UI thread already, the
            // action runs synchronously before Run returns.
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                // Queued asynchronously: Run returns before the action runs, and its exceptions
                // are raised later on the UI thread.
                dispatcher.BeginInvoke(action);
            }
        }

        /// <summary>
        /// 当前活动窗口，没有则为主窗口
        /// </summary>
        public static Window ActiveWindow()
        {
            var app = Application.Current;
            if (app == null)
            {
                return null;
            }

            // Returns the first active window in the order of Application.Windows.
            foreach (Window window in app.Windows)
            {
                if (window.IsActive)
                {
                    return window;
                }
            }

            // When no window is active, the main window is returned, which may itself be null.
            return app.MainWindow;
        }
    }
}
