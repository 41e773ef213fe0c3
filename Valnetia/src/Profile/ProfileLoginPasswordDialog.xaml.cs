/*
 * Lets the signed-in user set a new login password after requesting a verification code.
 * Requesting a code calls a remote service on a worker thread. On success it starts a one-second
 * timer that counts the view model's CodeTimeout down from 60, while the get-code button is
 * swapped for a countdown area. Confirming checks that the code and both passwords are non-blank,
 * AES-encodes the passwords and submits them off the UI thread; on success it shows a reusable
 * alert with the change time. Loading the dialog clears the inputs and stops any running
 * countdown, and every UI change goes back through the Dispatcher.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.Skin.Windows.Controls;
using Valnetia.SDK.Future;
using Valnetia.Support;
using Valnetia.ViewModels.Profile;
using NLog;

namespace Valnetia.Pages.Profile
{
    /// <summary>
    /// ProfileLoginPasswordDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ProfileLoginPasswordDialog : Border
    {

        /// <summary>
        /// Created on the first successful change and reused for later ones.
        /// </summary>
        private ProfileChangePasswordAlertDialog _profileChangePasswordAlertDialog;
        private readonly ProfileSafePage profileSafePage;
        /// <summary>
        /// Non-null only while a countdown runs; both the tick callback and the Loaded handler can
        /// clear it.
        /// </summary>
        private Timer codeTimer;
        /// <summary>
        /// Set while a code request is in flight so repeated clicks send no second request; reset
        /// once the service returns, whether it succeeded or not.
        /// </summary>
        private bool beingValidCode = false;


        public ProfileLoginPasswordDialog(ProfileSafePage profileSafePage)
        {
            InitializeComponent();
            this.profileSafePage = profileSafePage;
        }

        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            ProfileLoginPasswordViewModel vm = DataContext as ProfileLoginPasswordViewModel;
            string validCode = vm.ValidCode;
            string password = PwdBoxPassword.Password;
            string confirmPassword = PwdBoxConfirmPassword.Password;

            if (string.IsNullOrWhiteSpace(validCode))
            {
                Growl.Error("验证码不能为空");
                return;
            }

            if (string.IsNullOrWhiteSpace(password))
            {
                Growl.Error("新密码不能为空");
                return;
            }

            if (string.IsNullOrWhiteSpace(confirmPassword))
            {
                Growl.Error("确认密码不能为空");
                return;
            }

            // Both entries are encoded and sent as they are; the dialog itself does not compare
            // them.
            string encryptPassword = AESUtils.EncodeAES(password);
            string encryptConfirmPassword = AESUtils.EncodeAES(confirmPassword);

            BusyIndicator.Show();
            // 开启线程
            FutureUtils.QueueWorkItem(() =>
            {
                // Runs on the worker thread; the busy indicator is hidden before the result is
                // checked, so it clears on failure and on success alike.
                BizVo<ProfileEditPasswordRespVO> bizVo = GBiz.PurchaserService.EditPassword(validCode, encryptPassword, encryptConfirmPassword);
                Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });
                if (!bizVo.Flag)
                {
                    // On failure the result goes to the shared handler on the UI thread and no
                    // alert is shown.
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                    return;
                }

                ProfileEditPasswordRespVO profileEditPasswordRespVo = bizVo.Data;

                Dispatcher.Invoke(() =>
                {
                    if (_profileChangePasswordAlertDialog == null)
                    {
                        _profileChangePasswordAlertDialog = new ProfileChangePasswordAlertDialog();
                    }
                    (_profileChangePasswordAlertDialog.DataContext as ProfileChangePasswordAlertViewModel).ChangeTime = profileEditPasswordRespVo.ChangeTime;
                    DialogHost.Show(_profileChangePasswordAlertDialog);
                });
            });
        }

        private void BtnGetValidCode_OnClick(object sender, RoutedEventArgs e)
        {
            ProfileLoginPasswordViewModel vm = this.DataContext as ProfileLoginPasswordViewModel;
            if (!beingValidCode)
            {
                beingValidCode = true;
                // 开启线程
                FutureUtils.QueueWorkItem(() =>
                {
                    BizVo bizVo = GBiz.AuthorityService.SendEditPasswordCode(LocalSession.Username);
                    beingValidCode = false;
                    if (!bizVo.Flag)
                    {
                        Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                        return;
                    }
                    Dispatcher.Invoke(() =>
                    {
                        // Only starts a countdown when none is running; a second code sent during
                        // one leaves the timer as it is.
                        if (codeTimer == null)
                        {
                            vm.CodeTimeout = 60;
                            // First tick after 1000 ms, then one every 1000 ms, so the counter
                            // goes from 60 to 0 about a minute later.
                            codeTimer = new Timer(CalcCodeLostTime, null, 1000, 1000);
                            BtnGetValidCode.Visibility = Visibility.Hidden;
                            GrdValidCodeTimeZone.Visibility = Visibility.Visible;
                        }
                    });
                });
            }
        }

        /// <summary>
        /// Thread-pool callback that pauses the timer for the length of each tick so ticks cannot
        /// overlap, decrements the counter on the UI thread, then either ends the countdown or
        /// rearms the timer.
        /// </summary>
        private void CalcCodeLostTime(object state)
        {
            // Local copy, so a reset of the field by the Loaded handler cannot null it in the
            // middle of a tick.
            Timer timer = codeTimer;
            if (timer == null)
            {
                return;
            }
            try
            {
                // If the Loaded handler already disposed the timer, the tick ends quietly.
                timer.Change(-1, -1);
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            // Dispatcher.Invoke is synchronous, so the value read after it is the decremented one;
            // for example, 1 becomes 0 and ends the countdown.
            int codeTimeout = 0;
            Dispatcher.Invoke(() =>
            {
                ProfileLoginPasswordViewModel vm = DataContext as ProfileLoginPasswordViewModel;
                vm.CodeTimeout = vm.CodeTimeout - 1;
                codeTimeout = vm.CodeTimeout;
            });
            if (codeTimeout <= 0)
            {
                timer.Dispose();
                // Clears the field only if it still holds this timer; otherwise the Loaded handler
                // already reset the field and the UI, and they are left as it set them.
                if (Interlocked.CompareExchange(ref codeTimer, null, timer) != timer)
                {
                    return;
                }
                Dispatcher.Invoke(() =>
                {
                    GrdValidCodeTimeZone.Visibility = Visibility.Hidden;
                    BtnGetValidCode.Visibility = Visibility.Visible;
                });
            }
            else if (codeTimer == timer)
            {
                // Rearms only while this timer is still current; a disposal that races in between
                // is swallowed.
                try
                {
                    timer.Change(1000, 1000); //1000ms后启动，间隔值1000ms
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        /// <summary>
        /// Runs on every load, so a reopened dialog starts with empty fields and the get-code
        /// button showing.
        /// </summary>
        private void ProfileLoginPasswordDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            ProfileLoginPasswordViewModel vm = DataContext as ProfileLoginPasswordViewModel;
            vm.Username = LocalSession.Username;
            vm.ValidCode = null;
            PwdBoxPassword.Password = null;
            PwdBoxConfirmPassword.Password = null;

            if (codeTimer != null)
            {
                // Stops further ticks before disposal; a tick already running then finds the timer
                // disposed or the field changed, and stops.
                codeTimer.Change(-1, -1);
                if (codeTimer != null)
                {
                    codeTimer.Dispose();
                    codeTimer = null;
                }
                GrdValidCodeTimeZone.Visibility = Visibility.Hidden;
                BtnGetValidCode.Visibility = Visibility.Visible;
            }
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            // Closes the dialog host named by this identifier.
            DialogHost.Hide("MainDialogHost");
        }
    }
}
