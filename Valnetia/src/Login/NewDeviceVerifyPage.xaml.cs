/*
 * Verifies a new device with an SMS code during login, as one page of the login window. The page
 * is opened on top of a password, code or scan-code login page held in TopObject, and that page's
 * view model supplies the phone number and the device-verify ticket. The send-code click calls the
 * authority service on a worker thread and starts a one-second countdown that blocks resending
 * until it ends or the send fails. The verify click sends ticket, phone and code; on success it
 * remembers the phone as the account and moves the window to the main page. Back returns to
 * whichever kind of page TopObject holds, and every UI change from another thread goes through
 * Dispatcher.Invoke.
 */
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Support;
using Valnetia.ViewModels.Login;
using Valnetia.SDK.Future;
using System.Threading;

namespace Valnetia.Pages.Login
{
    /// <summary>
    /// NewDeviceVerifyPage.xaml 的交互逻辑
    /// </summary>
    public partial class NewDeviceVerifyPage
    {
        private readonly LoginWindow _loginWindow;
        /// <summary>
        /// The page that led here; its type decides where the phone and ticket come from and where
        /// Back goes. A null value or any other type leaves them unset.
        /// </summary>
        private object _topObject;
        public object TopObject { get { return _topObject; } set { _topObject = value; } }

        /// <summary>
        /// Created on the first successful send and reused through Change; Change(-1, -1) stops it.
        /// </summary>
        private Timer validCodeTimer;
        /// <summary>
        /// Reset to 60 on each successful send and lowered by one per tick.
        /// </summary>
        private int validCodeEffectiveTime = 60; // 验证码失效时间
        /// <summary>
        /// Set when a send is requested; cleared when the send fails or the countdown reaches zero,
        /// and while set, send clicks are ignored.
        /// </summary>
        private bool beingValidCode;
        private bool firstInitialized;

        public NewDeviceVerifyPage(LoginWindow loginWindow)
        {
            InitializeComponent();
            this._loginWindow = loginWindow;
        }

        private void BtnFindUsername_Click(object sender, RoutedEventArgs e)
        {
            _loginWindow.RedirectFindUsernamePage(false);
        }

        private void BtnSendValidCode_Click(object sender, RoutedEventArgs e)
        {
            // The DataContext must be a NewDeviceVerifyViewModel; with any other type this is null
            // and the next line throws.
            var codeLoginViewModel = this.DataContext as NewDeviceVerifyViewModel;

            ClearMistake();

            if (string.IsNullOrWhiteSpace(codeLoginViewModel.Phone))
            {
                DisplayMistakeText("手机号不能为空");
                return;
            }
            if (!beingValidCode)
            {
                beingValidCode = true;
                // Copied before queuing so the worker uses the number from the time of the click.
                var phone = codeLoginViewModel.Phone;
                FutureUtils.QueueWorkItem(() =>
                {
                    var sendResult = GBiz.AuthorityService.SendDeviceVerifyValidCode(phone);
                    if (!sendResult.Flag)
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            DisplayMistake(sendResult);
                        });
                        // Cleared on failure so the user can ask for a code again straight away.
                        beingValidCode = false;
                        return;
                    }
                    this.Dispatcher.Invoke(() =>
                    {
                        // Example: starting from 60, ticks one second apart show 59, 58 and so on
                        // to 0, about a minute later.
                        validCodeEffectiveTime = 60;
                        codeLoginViewModel.ValidCodeTimeout = validCodeEffectiveTime;
                        codeLoginViewModel.ValidCodeLoading = true;
                        if (validCodeTimer == null)
                        {
                            // The first tick fires one second after a successful send.
                            validCodeTimer = new Timer(CalcValidCodeTime, null, 1000, 1000);
                        }
                        else
                        {
                            validCodeTimer.Change(1000, 1000);
                        }
                    });
                });
            }
        }

        private void BtnCodeLogin_Click(object sender, RoutedEventArgs e)
        {
            var codeLoginViewModel = this.DataContext as NewDeviceVerifyViewModel;

            if (string.IsNullOrWhiteSpace(codeLoginViewModel.Phone))
            {
                DisplayMistakeText("手机号不能为空");
                return;
            }
            if (string.IsNullOrWhiteSpace(codeLoginViewModel.Code))
            {
                DisplayMistakeText("验证码不能为空");
                return;
            }

            var phone = codeLoginViewModel.Phone;
            var validCode = codeLoginViewModel.Code;
            // The ticket stays null when TopObject is none of the three page types or its view
            // model is missing, and null is then what LoginDeviceVerifyCode receives.
            string ticket = null;
            // The page types are tested in the order password, code, scan-code, and the first
            // match supplies DeviceVerifyTicket.
            var passwordLoginPage = _topObject as PasswordLoginPage;
            if (passwordLoginPage != null)
            {
                var passwordLoginViewModel = passwordLoginPage.DataContext as PasswordLoginViewModel;
                ticket = passwordLoginViewModel?.DeviceVerifyTicket;
            }
            else
            {
                var codeLoginPage = _topObject as CodeLoginPage;
                if (codeLoginPage != null)
                {
                    var passwordLoginViewModel = codeLoginPage.DataContext as CodeLoginViewModel;
                    ticket = passwordLoginViewModel?.DeviceVerifyTicket;
                }
                else
                {
                    var scanCodeLoginPage = _topObject as ScanCodeLoginPage;
                    if (scanCodeLoginPage != null)
                    {
                        var scanCodeLoginViewModel = scanCodeLoginPage.DataContext as ScanCodeLoginViewModel;
                        ticket = scanCodeLoginViewModel?.DeviceVerifyTicket;
                    }
                }
            }

            // Set before the remote call and cleared on both result paths.
            codeLoginViewModel.LoginLoading = true;
            FutureUtils.QueueWorkItem(() =>
            {
                var codeLoginResult = GBiz.AuthorityService.LoginDeviceVerifyCode(ticket, phone, validCode);
                if (!codeLoginResult.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        codeLoginViewModel.LoginLoading = false;
                        DisplayMistake(codeLoginResult);
                    });
                    return;
                }
                this.Dispatcher.Invoke(() =>
                {
                    codeLoginViewModel.LoginLoading = false;
                    // The phone is remembered as the account only after a successful verification,
                    // and before the window switches to the main page.
                    GBiz.AuthorityService.RememberAccount(phone);
                    _loginWindow.TransferMainPage();
                });
            });
        }

        /// <summary>
        /// Runs on a thread-pool thread. It stops the timer so that ticks do not overlap, lowers
        /// the counter, shows it through the dispatcher, and re-arms for another second unless the
        /// counter has reached zero.
        /// </summary>
        private void CalcValidCodeTime(object state)
        {
            validCodeTimer.Change(-1, -1);
            validCodeEffectiveTime--;
            this.Dispatcher.Invoke(() =>
            {
                (this.DataContext as NewDeviceVerifyViewModel).ValidCodeTimeout = validCodeEffectiveTime;
            });
            // At zero the timer stays stopped, sending is allowed again and the loading state is
            // switched off.
            if (validCodeEffectiveTime <= 0)
            {
                validCodeTimer.Change(-1, -1);
                beingValidCode = false;
                this.Dispatcher.Invoke(() =>
                {
                    (this.DataContext as NewDeviceVerifyViewModel).ValidCodeLoading = false;
                });
                return;
            }
            validCodeTimer.Change(1000, 1000);
        }

        private void NewDeviceVerifyPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            var codeLoginViewModel = this.DataContext as NewDeviceVerifyViewModel;
            // On each load the code is cleared and the phone is refilled from the originating
            // page's DeviceVerifyPhone, so the form shows the number of the latest attempt.
            codeLoginViewModel.Code = null;
            // The same password, code, scan-code order as the verify click; with no match the
            // Phone value is left unchanged.
            var passwordLoginPage = _topObject as PasswordLoginPage;
            if (passwordLoginPage != null)
            {
                var passwordLoginViewModel = passwordLoginPage.DataContext as PasswordLoginViewModel;
                codeLoginViewModel.Phone = passwordLoginViewModel?.DeviceVerifyPhone;
            }
            else
            {
                var codeLoginPage = _topObject as CodeLoginPage;
                if (codeLoginPage != null)
                {
                    var passwordLoginViewModel = codeLoginPage.DataContext as CodeLoginViewModel;
                    codeLoginViewModel.Phone = passwordLoginViewModel?.DeviceVerifyPhone;
                }
                else
                {
                    var scanCodeLoginPage = _topObject as ScanCodeLoginPage;
                    if (scanCodeLoginPage != null)
                    {
                        var scanCodeLoginViewModel = scanCodeLoginPage.DataContext as ScanCodeLoginViewModel;
                        codeLoginViewModel.Phone = scanCodeLoginViewModel?.DeviceVerifyPhone;
                    }
                }
            }
            ClearMistake();
        }

        public void ClearMistake()
        {
            // Each property is written only when it differs from the target value.
            if (BrdMistake.Visibility != Visibility.Hidden)
            {
                BrdMistake.Visibility = Visibility.Hidden;
            }
            if (!string.IsNullOrWhiteSpace(TxtBlkMistake.Text))
            {
                TxtBlkMistake.Text = string.Empty;
            }
        }

        public void DisplayMistake(BizRemoteVo bizRemoteVo)
        {
            // Invalid-auth-code results go to the shared UIHelper handler; every other code shows
            // the server's Mistake text inline.
            if (bizRemoteVo.Code != RemoteCode.InvalidAuthCode)
            {
                BrdMistake.Visibility = Visibility.Visible;
                TxtBlkMistake.Text = bizRemoteVo.Mistake;
            }
            else
            {
                UIHelper.HandleRemoteResult(bizRemoteVo);
            }
        }

        public void DisplayMistakeText(string mistake)
        {
            BrdMistake.Visibility = Visibility.Visible;
            TxtBlkMistake.Text = mistake;
        }

        /// <summary>
        /// Any key pressed in an input box hides the current error.
        /// </summary>
        private void TxtCode_OnPreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            ClearMistake();
        }

        private void TxbUsername_OnPreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            ClearMistake();
        }

        private void BtnTopBack_Click(object sender, RoutedEventArgs e)
        {
            var codeLoginViewModel = this.DataContext as NewDeviceVerifyViewModel;
            // Back passes the current phone to the password and code pages, but not to the
            // scan-code page; with no match nothing happens.
            if (_topObject is PasswordLoginPage)
            {
                _loginWindow.RedirectPasswordLoginPage(codeLoginViewModel.Phone);
            }
            else if (_topObject is CodeLoginPage)
            {
                _loginWindow.RedirectCodeLoginPage(codeLoginViewModel.Phone);
            }
            else if (_topObject is ScanCodeLoginPage)
            {
                _loginWindow.RedirectScanCodeLoginPage();
            }
        }
    }
}
