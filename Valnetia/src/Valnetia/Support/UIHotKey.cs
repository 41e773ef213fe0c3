/*
 * Registers F1 as a system-wide hotkey on the main window's native handle. It also hooks that
 * window's message processing so a WM_HOTKEY for F1 restores and activates the window. RegisterF1
 * does nothing until UI.MainForm is set and has a native handle, because MainFormHandle returns
 * zero before then. The hook is added once per handle and remembered in hookedSource.
 * Unregistering uses the same handle and hotkey ids as registration.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Valnetia.Support
{
    /// <summary>
    /// 全局热键：F1 在任何程序中都把主窗体调到最前
    /// </summary>
    public static class UIHotKey
    {
        private const int WM_HOTKEY = 0x0312;
        /// <summary>
        /// Ids chosen by the application for RegisterHotKey. WM_HOTKEY carries the id in wParam,
        /// which WndProc compares with HOTKEY_F1.
        /// </summary>
        private const int HOTKEY_F1 = 0x7001;
        private const int HOTKEY_F12 = 0x7002;
        private const uint VK_F1 = 0x70;

        /// <summary>
        /// The window source that WndProc was added to. Comparing its Handle lets RegisterF1 add a
        /// new hook only when the main window's handle has changed.
        /// </summary>
        private static HwndSource hookedSource;

        [DllImport("user32.dll")]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

        [DllImport("user32.dll")]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        /// <summary>
        /// 注册F1（已注册的先注销再注册）
        /// </summary>
        public static void RegisterF1()
        {
            var handle = MainFormHandle();
            if (handle == IntPtr.Zero)
            {
                return;
            }
            // Calling RegisterF1 again for the same handle skips AddHook, so WndProc is not
            // attached twice to one source.
            if (hookedSource == null || hookedSource.Handle != handle)
            {
                hookedSource = HwndSource.FromHwnd(handle);
                hookedSource?.AddHook(WndProc);
            }
            // Removes any earlier registration of this id, then registers F1 with no modifier keys
            // (fsModifiers 0).
            UnregisterHotKey(handle, HOTKEY_F1);
            RegisterHotKey(handle, HOTKEY_F1, 0, VK_F1);
        }

        /// <summary>
        /// 注销F1
        /// </summary>
        public static void UnRegisterF1()
        {
            UnregisterHotKey(MainFormHandle(), HOTKEY_F1);
        }

        /// <summary>
        /// 注销F12
        /// </summary>
        public static void UnRegisterF12()
        {
            UnregisterHotKey(MainFormHandle(), HOTKEY_F12);
        }

        private static IntPtr MainFormHandle()
        {
            // WindowInteropHelper.Handle is zero until the window's native window exists.
            return UI.MainForm == null ? IntPtr.Zero : new WindowInteropHelper(UI.MainForm).Handle;
        }

        private static IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Only the F1 id is acted on, and only while a main window exists. Other messages
            // leave handled false and pass on.
            if (msg == WM_HOTKEY && wParam.ToInt32() == HOTKEY_F1 && UI.MainForm != null)
            {
                if (UI.MainForm.WindowState == WindowState.Minimized)
                {
                    // A minimized window is restored first, so Activate brings a visible window to
                    // the front.
                    UI.MainForm.WindowState = WindowState.Normal;
                }
                UI.MainForm.Activate();
                handled = true;
            }
            return IntPtr.Zero;
        }
    }
}
