/*
 * Recovers the account name for a phone number using an SMS verification code, as one page of the
 * login window. The send-code click checks the phone, calls the authority service on a worker
 * thread and, on success, starts a one-second countdown timer that writes the seconds left into
 * the view model. The beingValidCode flag blocks further sends until the send fails, the countdown
 * reaches zero or a lookup succeeds. The find click sends phone and code, stores the returned data
 * as FindTicket, stops any countdown and redirects to the new-username page. UI changes from
 * worker or timer threads go through Dispatcher.Invoke, and errors appear in the mistake border
 * and text until the user types or the page reloads.
 */
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Support;
using Valnetia.Skin.Windows.Controls;
using Valnetia.ViewModels.Login;
using Valnetia.SDK.Future;

namespace Valnetia.Pages.Login
{
    /// <summary>
    /// FindUsernamePage.xaml 的交互逻辑
    /// </summary>
    public partial class FindUsernamePage
    {
        /// <summary>
        /// Owning window; every navigation from this page goes through its Redirect methods.
        /// </summary>
        private readonly LoginWindow _loginWindow;
        /// <summary>
        /// Created on the first successful send and reused after that through Change; Change(-1,
        /// -1) stops it without disposing it.
        /// </summary>
        private Timer validCodeTimer;
        /// <summary>
        /// Reset to 60 on each successful send and lowered by one per tick.
        /// </summary>
        private int validCodeEffectiveTime = 60; // 验证码失效时间
        /// <summary>
        /// True from the moment a send is requested until the send fails, the countdown ends or a
        /// username is found.
        /// </summary>
        private bool beingValidCode;
        private bool firstInitialized;
        private NoCodeDialog _noCodeDialog;

        public FindUsernamePage(LoginWindow loginWindow)
        {
            InitializeComponent();
            this._loginWindow = loginWindow;
        }

        private void BtnPasswordLogin_Click(object sender, RoutedEventArgs e)
        {
            _loginWindow.RedirectPasswordLoginPage();
        }

        private void BtnCodeLogin_Click(object sender, RoutedEventArgs e)
        {
            _loginWindow.RedirectCodeLoginPage();
        }

        private void BtnSendValidCode_Click(object sender, RoutedEventArgs e)
        {
            // The handlers need the DataContext to be a FindUsernameViewModel; any other type
            // gives null here and the property access below throws.
            var findUsernameViewModel = this.DataContext as FindUsernameViewModel;

            ClearMistake();

            if (string.IsNullOrWhiteSpace(findUsernameViewModel.Phone))
            {
                DisplayMistakeText("手机号不能为空");
                return;
            }
            // While a request or countdown is active, extra clicks do nothing, so only one code is
            // sent per countdown.
            if (!beingValidCode)
            {
                beingValidCode = true;
                // The phone is copied before queuing, so the worker sends the value from the time
                // of the click.
                var phone = findUsernameViewModel.Phone;
                FutureUtils.QueueWorkItem(() =>
                {
                    var sendResult = GBiz.AuthorityService.SendFindUsernameCode(phone);
                    if (!sendResult.Flag)
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            DisplayMistake(sendResult);
                        });
                        // Cleared on failure so the user can try again at once.
                        beingValidCode = false;
                        return;
                    }
                    this.Dispatcher.Invoke(() =>
                    {
                        // Example: the counter starts at 60 and ticks one second apart show 59, 58
                        // and so on down to 0, about a minute later, when sending is allowed
                        // again.
                        validCodeEffectiveTime = 60;
                        findUsernameViewModel.ValidCodeTimeout = validCodeEffectiveTime;
                        findUsernameViewModel.ValidCodeLoading = true;
                        if (validCodeTimer == null)
                        {
                            // The first tick comes one second after the code is sent.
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

        private void BtnFindUsername_Click(object sender, RoutedEventArgs e)
        {
            var findUsernameViewModel = this.DataContext as FindUsernameViewModel;

            if (string.IsNullOrWhiteSpace(findUsernameViewModel.Phone))
            {
                DisplayMistakeText("手机号不能为空");
                return;
            }
            if (string.IsNullOrWhiteSpace(findUsernameViewModel.Code))
            {
                DisplayMistakeText("验证码不能为空");
                return;
            }

            var username = findUsernameViewModel.Phone;
            var validCode = findUsernameViewModel.Code;

            // Set before the remote call and cleared on both the failure and the success path.
            findUsernameViewModel.LoginLoading = true;
            FutureUtils.QueueWorkItem(() =>
            {
                var findUsernameResult = GBiz.AuthorityService.FindUsername(username, validCode);
                if (!findUsernameResult.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        findUsernameViewModel.LoginLoading = false;
                        DisplayMistake(findUsernameResult);
                    });
                    return;
                }
                this.Dispatcher.Invoke(() =>
                {
                    findUsernameViewModel.LoginLoading = false;
                    findUsernameViewModel.FindTicket = findUsernameResult.Data;

                    // A successful lookup ends the countdown early: the counter is zeroed, the
                    // timer stopped and sending allowed again.
                    if (validCodeTimer != null)
                    {
                        validCodeEffectiveTime = 0;
                        validCodeTimer.Change(-1, -1);
                        beingValidCode = false;
                        findUsernameViewModel.ValidCodeLoading = false;
                    }
                    
                    _loginWindow.RedirectFindNewUsernamePage();
                });
            });
        }

        /// <summary>
        /// Runs on a thread-pool thread. It stops the timer first so that ticks cannot overlap,
        /// lowers the counter, shows it through the dispatcher, then re-arms for one more second
        /// unless the counter has reached zero.
        /// </summary>
        private void CalcValidCodeTime(object state)
        {
            validCodeTimer.Change(-1, -1);
            validCodeEffectiveTime--;
            this.Dispatcher.Invoke(() =>
            {
                (this.DataContext as FindUsernameViewModel).ValidCodeTimeout = validCodeEffectiveTime;
            });
            // At zero the timer stays stopped and the send button's loading state is switched off.
            if (validCodeEffectiveTime <= 0)
            {
                validCodeTimer.Change(-1, -1);
                beingValidCode = false;
                this.Dispatcher.Invoke(() =>
                {
                    (this.DataContext as FindUsernameViewModel).ValidCodeLoading = false;
                });
                return;
            }
            validCodeTimer.Change(1000, 1000);
        }

        private void FindUsernamePage_OnLoaded(object sender, RoutedEventArgs e)
        {
            var findUsernameViewModel = this.DataContext as FindUsernameViewModel;
            // Clearing the form on each load means returning to this page starts from empty
            // fields.
            findUsernameViewModel.Phone = null;
            findUsernameViewModel.Code = null;

            if (!firstInitialized)
            {
                firstInitialized = true;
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
            // An invalid-auth-code result goes to the shared UIHelper handler instead of the
            // inline text; every other code shows the server's Mistake message.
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

        private void BtnCantCode_OnClick(object sender, RoutedEventArgs e)
        {
            // The dialog is built once and then shown again in the "LoginDialogHost" host on every
            // click.
            if (_noCodeDialog == null) _noCodeDialog = new NoCodeDialog();
            DialogHost.Show("LoginDialogHost", _noCodeDialog);
        }
    }
}
