/*
 * Shows a countdown after a username lookup succeeds, then returns to the password login page. On
 * load it sets the view model's CloseTime to 3 and starts a one-second timer. Each tick lowers the
 * count and pushes it to the view model on the UI thread. When the count reaches zero, the page
 * redirects through the login window. The login button redirects at once.
 */
using System.Windows;
using System.Windows.Controls;
using Valnetia.ViewModels.Login;
using Valnetia.SDK.Future;
using System.Threading;

namespace Valnetia.Pages.Login
{
    /// <summary>
    /// FindUsernameSuccessPage.xaml 的交互逻辑
    /// </summary>
    public partial class FindUsernameSuccessPage
    {
        private LoginWindow loginWindow;
        private Timer closeTimer;
        private int closeEffectiveTime = 0;

        public FindUsernameSuccessPage(LoginWindow loginWindow)
        {
            InitializeComponent();
            this.loginWindow = loginWindow;
        }

        private void BtnLogin_Click(object sender, RoutedEventArgs e)
        {
            loginWindow.RedirectPasswordLoginPage();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            var viewModel = this.DataContext as FindUsernameSuccessViewModel;
            // Each load restarts the countdown at 3 and reuses an existing timer, so showing the
            // page again begins a fresh countdown.
            closeEffectiveTime = 3;
            viewModel.CloseTime = closeEffectiveTime;
            if (closeTimer == null)
            {
                closeTimer = new Timer(CalcValidCodeTime, null, 1000, 1000);
            }
            else
            {
                closeTimer.Change(1000, 1000);
            }
        }

        private void CalcValidCodeTime(object state)
        {
            // The callback runs on a thread-pool thread, so the timer is paused first to keep
            // ticks from overlapping.
            closeTimer.Change(-1, -1);
            closeEffectiveTime--;
            this.Dispatcher.Invoke(() =>
            {
                (this.DataContext as FindUsernameSuccessViewModel).CloseTime = closeEffectiveTime;
            });
            // For example, from 3 the third tick reaches 0 and redirects, and the timer stays
            // paused.
            if (closeEffectiveTime <= 0)
            {
                closeTimer.Change(-1, -1);
                this.Dispatcher.Invoke(() =>
                {
                    loginWindow.RedirectPasswordLoginPage();
                });
                return;
            }
            closeTimer.Change(1000, 1000);
        }
    }
}
