/*
 * Sends a registration code to the entered phone with a 60-second resend countdown. It then
 * submits the phone and code to GBiz.AuthorityService.Register and, on success, stores the
 * returned ticket and passes this page to LoginWindow.RedirectRegisterPasswordPage. Service calls
 * run on FutureUtils workers, and UI updates go through Dispatcher.Invoke. The countdown uses a
 * System.Threading.Timer that each tick stops and then restarts. beingValidCode blocks new code
 * requests while a send is pending or the countdown runs. A successful registration stops the
 * countdown early.
 */
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Support;
using Valnetia.ViewModels.Login;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Valnetia.SDK.Future;

namespace Valnetia.Pages.Login
{
    /// <summary>
    /// RegisterUserPage.xaml 的交互逻辑
    /// </summary>
    public partial class RegisterUserPage
    {
        private readonly LoginWindow _loginWindow;
        /// <summary>
        /// Created on the first successful send and reused afterwards through Change; Change(-1,
        /// -1) suspends it.
        /// </summary>
        private Timer validCodeTimer;
        /// <summary>
        /// Seconds left before another code may be requested. It is reset to 60 on each successful
        /// send and drops by one per tick.
        /// </summary>
        private int validCodeEffectiveTime = 60;
        /// <summary>
        /// True from a send click until the send fails, the countdown reaches zero, or registration
        /// succeeds; while true, BtnSendCode_Click does nothing.
        /// </summary>
        private bool beingValidCode;

        public RegisterUserPage(LoginWindow loginWindow)
        {
            this.InitializeComponent();
            this._loginWindow = loginWindow;
        }

        private void BtnPasswordLogin_Click(object sender, RoutedEventArgs e)
        {
            this._loginWindow.RedirectPasswordLoginPage(null);
        }

        private void BtnCodeLogin_Click(object sender, RoutedEventArgs e)
        {
            this._loginWindow.RedirectCodeLoginPage(null);
        }

        /// <summary>
        /// Checks for a blank phone, then a blank code. RegisterLoading stays true until the
        /// service replies, and both reply branches clear it.
        /// </summary>
        private void BtnRegister_Click(object sender, RoutedEventArgs e)
        {
            var registerUserViewModel = this.DataContext as RegisterUserViewModel;
            var phone = registerUserViewModel.Phone;
            var validCode = registerUserViewModel.ValidCode;
            if (string.IsNullOrWhiteSpace(phone))
            {
                this.DisplayMistakeText("手机号不能为空");
                return;
            }
            if (string.IsNullOrWhiteSpace(validCode))
            {
                this.DisplayMistakeText("验证码不能为空");
                return;
            }
            registerUserViewModel.RegisterLoading = true;
            FutureUtils.QueueWorkItem(() => 
            {
                var bizVo = GBiz.AuthorityService.Register(phone, validCode);
                if(!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(new System.Action(() =>
                    {
                        registerUserViewModel.RegisterLoading = false;
                        this.DisplayMistake(bizVo);
                    }));
                    return;
                }
                this.Dispatcher.Invoke(new System.Action(() =>
                {
                    if(this.validCodeTimer != null)
                    {
                        // Stopping the countdown and clearing both flags means that returning to
                        // this page allows a new code request at once.
                        this.validCodeTimer.Change(-1, -1);
                    }
                    this.beingValidCode = false;
                    registerUserViewModel.ValidCodeLoading = false;
                    registerUserViewModel.RegisterLoading = false;
                    // RegisterPasswordPage reads this ticket from this page's view model when this
                    // page is its TopObject.
                    registerUserViewModel.RegisterTicket = bizVo.Data;
                    this._loginWindow.RedirectRegisterPasswordPage(this);
                }));
            }, WorkItemPriority.Normal);
        }

        /// <summary>
        /// Only the code is cleared on each load; the phone number is kept.
        /// </summary>
        private void RegisterUserPage_Loaded(object sender, RoutedEventArgs e)
        {
            (this.DataContext as RegisterUserViewModel).ValidCode = null;
            this.ClearMistake();
        }

        /// <summary>
        /// The error is cleared first so an earlier message does not linger. A blank phone is
        /// rejected, and while beingValidCode is set the click is ignored.
        /// </summary>
        private void BtnSendCode_Click(object sender, RoutedEventArgs e)
        {
            var registerUserViewModel = this.DataContext as RegisterUserViewModel;
            this.ClearMistake();
            if (string.IsNullOrWhiteSpace(registerUserViewModel.Phone))
            {
                this.DisplayMistakeText("手机号不能为空");
                return;
            }
            if (!this.beingValidCode)
            {
                this.beingValidCode = true;
                var phone = registerUserViewModel.Phone;
                FutureUtils.QueueWorkItem(() => 
                {
                    var bizVo = GBiz.AuthorityService.SendRegisterCode(phone);
                    if (!bizVo.Flag)
                    {
                        this.Dispatcher.Invoke(new System.Action(() => 
                        {
                            this.DisplayMistake(bizVo);
                        }));
                        // Resetting the flag after a failed send lets the user retry at once.
                        this.beingValidCode = false;
                        return;
                    }
                    // Restarts the count at 60 for this send before the first tick.
                    this.validCodeEffectiveTime = 60;
                    this.Dispatcher.Invoke(new System.Action(() =>
                    {
                        registerUserViewModel.ValidCodeTimeout = this.validCodeEffectiveTime;
                        registerUserViewModel.ValidCodeLoading = true;
                        if (this.validCodeTimer == null)
                        {
                            // First tick after 1000 ms, then once per second.
                            this.validCodeTimer = new Timer(new TimerCallback(CalcValidCodeTime), null, 1000, 1000);
                        }
                        else
                        {
                            this.validCodeTimer.Change(1000, 1000);
                        }
                    }));
                }, WorkItemPriority.Normal);
            }
        }

        /// <summary>
        /// Timer callback on a thread-pool thread. The timer is suspended first so a slow
        /// Dispatcher.Invoke cannot overlap the next tick. The count is then decremented and pushed
        /// to ValidCodeTimeout. Starting at 60, the sixtieth tick reaches 0, clears beingValidCode
        /// and ValidCodeLoading, and leaves the timer stopped.
        /// </summary>
        private void CalcValidCodeTime(object state)
        {
            this.validCodeTimer.Change(-1, -1);
            this.validCodeEffectiveTime--;
            this.Dispatcher.Invoke(new System.Action(() => 
            {
                (this.DataContext as RegisterUserViewModel).ValidCodeTimeout = this.validCodeEffectiveTime;
            }));
            if(this.validCodeEffectiveTime <= 0)
            {
                this.validCodeTimer.Change(-1, -1);
                this.beingValidCode = false;
                this.Dispatcher.Invoke(new System.Action(() =>
                {
                    (this.DataContext as RegisterUserViewModel).ValidCodeLoading = false; 
                }));
                return;
            }
            // Re-arms the timer for the next second, since the start of this tick suspended it.
            this.validCodeTimer.Change(1000, 1000);
        }

        /// <summary>
        /// The checks skip writes when the banner is already hidden and the text already blank.
        /// </summary>
        public void ClearMistake()
        {
            if (this.BrdMistake.Visibility != Visibility.Hidden)
            {
                this.BrdMistake.Visibility = Visibility.Hidden;
            }
            if (!string.IsNullOrWhiteSpace(this.TxtBlkMistake.Text))
            {
                this.TxtBlkMistake.Text = string.Empty;
            }
        }

        /// <summary>
        /// Every code except RemoteCode.InvalidAuthCode shows the server's Mistake text;
        /// InvalidAuthCode goes to UIHelper.HandleRemoteResult.
        /// </summary>
        public void DisplayMistake(BizRemoteVo bizRemoteVo)
        {
            if (bizRemoteVo.Code != RemoteCode.InvalidAuthCode)
            {
                this.BrdMistake.Visibility = Visibility.Visible;
                this.TxtBlkMistake.Text = bizRemoteVo.Mistake;
                return;
            }
            UIHelper.HandleRemoteResult(bizRemoteVo);
        }

        public void DisplayMistakeText(string mistake)
        {
            this.BrdMistake.Visibility = Visibility.Visible;
            this.TxtBlkMistake.Text = mistake;
        }

        /// <summary>
        /// Typing in the code box or the phone box clears a shown error.
        /// </summary>
        private void TxtCode_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            this.ClearMistake();
        }

        private void TxbUsername_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            this.ClearMistake();
        }
    }
}
