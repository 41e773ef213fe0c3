/*
 * Shows the registration-success page and counts down from 3 seconds, after which LoginWindow
 * returns to the password sign-in page. The login button makes the same move at once and disposes
 * the timer. The timer callback runs on a thread-pool thread: it stops the timer, updates
 * CloseTime through the Dispatcher, and restarts the timer for the next second. Through
 * ChangeCloseTimer the callback ends quietly if the button has already disposed or cleared the
 * timer.
 */
using Valnetia.ViewModels.Login;
using Valnetia.SDK.Inject.Annotation;
using System.Windows;
using System.Threading;

namespace Valnetia.Pages.Login
{
    /// <summary>
    /// RegisterUserSuccessPage.xaml 的交互逻辑
    /// </summary>
    [InjectControl]
    public partial class RegisterUserSuccessPage
    {
        /// <summary>
        /// Null until the first Loaded, and set back to null by the login button.
        /// </summary>
        private Timer closeTimer;
        /// <summary>
        /// Seconds left before the automatic redirect.
        /// </summary>
        private int closeEffectiveTime;
        private LoginWindow loginWindow;

        public RegisterUserSuccessPage(LoginWindow loginWindow)
        {
            this.InitializeComponent();
            this.loginWindow = loginWindow;
        }

        /// <summary>
        /// The timer is stopped, disposed and nulled before navigating, so a tick already under way
        /// finds no timer and a later Loaded builds a fresh one.
        /// </summary>
        private void BtnLogin_Click(object sender, RoutedEventArgs e)
        {
            if(this.closeTimer != null)
            {
                this.closeTimer.Change(-1, -1);
                this.closeTimer.Dispose();
                this.closeTimer = null;
            }
            this.loginWindow.RedirectPasswordLoginPage(null);
        }

        /// <summary>
        /// Each load resets the count to 3 and reuses an existing timer by re-arming it for
        /// one-second ticks.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            var registerUserSuccessViewModel = this.DataContext as RegisterUserSuccessViewModel;
            this.closeEffectiveTime = 3;
            registerUserSuccessViewModel.CloseTime = this.closeEffectiveTime;
            if (this.closeTimer == null)
            {
                this.closeTimer = new Timer(new TimerCallback(CalcValidCodeTime), null, 1000, 1000);
            }
            else
            {
                this.closeTimer.Change(1000, 1000);
            }
        }

        /// <summary>
        /// Returns false when the timer is gone or already disposed. The field is read once into a
        /// local so that a concurrent null from BtnLogin_Click cannot land between the check and
        /// the call.
        /// </summary>
        private bool ChangeCloseTimer(int dueTime, int period)
        {
            Timer timer = this.closeTimer;
            if (timer == null)
            {
                return false;
            }
            try
            {
                return timer.Change(dueTime, period);
            }
            catch (System.ObjectDisposedException)
            {
                return false;
            }
        }

        /// <summary>
        /// Starting from 3, the ticks show 2, then 1, then 0, and the third tick redirects, about
        /// three seconds after loading.
        /// </summary>
        private void CalcValidCodeTime(object state)
        {
            // Stops when the button has already disposed or cleared the timer.
            if (!this.ChangeCloseTimer(-1, -1))
            {
                return;
            }
            this.closeEffectiveTime--;
            this.Dispatcher.Invoke(new System.Action(() =>
            {
                (this.DataContext as RegisterUserSuccessViewModel).CloseTime = this.closeEffectiveTime;
            }));
            if (this.closeEffectiveTime <= 0)
            {
                this.ChangeCloseTimer(-1, -1);
                this.Dispatcher.Invoke(new System.Action(() =>
                {
                    this.loginWindow.RedirectPasswordLoginPage(null);
                }));
                return;
            }
            // Re-arms the timer for the next second after this tick's update.
            this.ChangeCloseTimer(1000, 1000);
        }
    }
}
