/*
 * Shows a countdown from 3 seconds after a password change and then returns to the password login
 * page, or returns at once when the login button is clicked. The countdown runs on a
 * System.Threading.Timer whose callback runs on a thread-pool thread and writes CloseTime through
 * Dispatcher.Invoke. Inside the callback the timer is reached only through ChangeCloseTimer, which
 * treats a null or disposed timer as stopped, so a tick that races with the button's Dispose ends
 * quietly instead of throwing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.Support;
using Valnetia.ViewModels.Login;

namespace Valnetia.Pages.Login
{
    [InjectControl]
    public partial class FindPasswordSuccessPage
    {
        private Timer closeTimer;

        private int closeEffectiveTime = 0;

        private LoginWindow loginWindow;

        public FindPasswordSuccessPage(LoginWindow loginWindow)
        {
            InitializeComponent();
            this.loginWindow = loginWindow;
        }

        private void BtnLogin_Click(object sender, RoutedEventArgs e)
        {
            // The timer is stopped, disposed and nulled before redirecting, so a pending tick
            // cannot redirect a second time.
            if (closeTimer != null)
            {
                closeTimer.Change(-1, -1);
                closeTimer.Dispose();
                closeTimer = null;
            }
            loginWindow.RedirectPasswordLoginPage(null);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            FindPasswordSuccessViewModel findPasswordSuccessViewModel = (DataContext as FindPasswordSuccessViewModel);
            // Each load restarts the countdown at 3 and reuses the existing timer when there is
            // one.
            closeEffectiveTime = 3;
            findPasswordSuccessViewModel.CloseTime = closeEffectiveTime;

            if (closeTimer == null)
            {
                closeTimer = new Timer(CalcValidCodeTime, null, 1000, 1000);
            }
            else
            {
                closeTimer.Change(1000, 1000);
            }
        }

        /// <summary>
        /// Returns false when the timer is null or already disposed, letting the tick callback tell
        /// that the countdown was cancelled.
        /// </summary>
        private bool ChangeCloseTimer(int dueTime, int period)
        {
            Timer timer = closeTimer;
            if (timer == null)
            {
                return false;
            }
            try
            {
                return timer.Change(dueTime, period);
            }
            catch (ObjectDisposedException)
            {
                return false;
            }
        }

        /// <summary>
        /// A tick pauses the timer, decrements the count and shows it, then redirects at zero or
        /// re-arms for one second. From 3 the ticks show 2, 1 and 0, and the third tick redirects,
        /// about three seconds after load.
        /// </summary>
        private void CalcValidCodeTime(object state)
        {
            // A false result means the button already cancelled the timer, so this tick does
            // nothing.
            if (!ChangeCloseTimer(-1, -1))
            {
                return;
            }
            closeEffectiveTime--;
            Dispatcher.Invoke(new Action(() =>
            {
                FindPasswordSuccessViewModel findPasswordSuccessViewModel = DataContext as FindPasswordSuccessViewModel;
                findPasswordSuccessViewModel.CloseTime = closeEffectiveTime;
            }));
            if (closeEffectiveTime <= 0)
            {
                ChangeCloseTimer(-1, -1);
                Dispatcher.Invoke(new Action(() =>
                {
                    loginWindow.RedirectPasswordLoginPage(null);
                }));
                return;
            }
            ChangeCloseTimer(1000, 1000);
        }
    }
}
