/*
 * Drives a phone-and-code login page. It sends a login code, then runs a one-second countdown that
 * blocks resending until it reaches zero. It submits the phone and code to the authority service
 * and, from the result, moves the window to registration, new-device verification or the main
 * page. Each remote call runs on a queued work item, and each UI or view-model change goes back
 * through the Dispatcher. On first load it fills the phone from the first remembered account, and
 * the mistake banner is cleared on key presses and before each code request.
 */
using SeldaTro.Model.Lite;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.Support;
using Valnetia.ViewModels.Login;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace Valnetia.Pages.Login
{
    /// <summary>
    /// CodeLoginPage.xaml 的交互逻辑
    /// </summary>
    [InjectControl]
    public partial class CodeLoginPage : Border
    {
        /// <summary>
        /// Owning window that performs every page switch requested here.
        /// </summary>
        private LoginWindow _loginWindow;

        /// <summary>
        /// Seconds left in the countdown; reset to 60 on each successful send and decremented once
        /// per tick in CalcValidCodeTime.
        /// </summary>
        private int validCodeEffectiveTime = 60;
        /// <summary>
        /// Created on the first successful send and reused afterwards through Change, so the page
        /// holds at most one timer.
        /// </summary>
        private System.Threading.Timer validCodeTimer;

        /// <summary>
        /// Set when a send starts and cleared only when the send fails or the countdown reaches
        /// zero, so clicks in between do nothing.
        /// </summary>
        private bool beingValidCode = false;
        /// <summary>
        /// Limits the remembered-account lookup to the first Loaded event, even if the page is
        /// loaded again.
        /// </summary>
        private bool firstInitialized = false;

        public CodeLoginPage(LoginWindow loginWindow)
        {
            InitializeComponent();
            this._loginWindow = loginWindow;
        }

        /// <summary>
        /// 1.密码登录
        /// </summary>
        private void BtnPasswordLogin_Click(object sender, RoutedEventArgs e)
        {
            CodeLoginViewModel codeLoginViewModel = this.DataContext as CodeLoginViewModel;
            // Hands the typed phone to the password page so it starts with the same number.
            _loginWindow.RedirectPasswordLoginPage(codeLoginViewModel.Phone);
        }

        /// <summary>
        /// 2.找回账号跳转页
        /// </summary>
        private void BtnFindUsername_Click(object sender, RoutedEventArgs e)
        {
            _loginWindow.RedirectFindUsernamePage(true);
        }

        /// <summary>
        /// 3.扫码登录
        /// </summary>
        private void BtnScanCodeLogin_Click(object sender, RoutedEventArgs e)
        {
            _loginWindow.RedirectScanCodeLoginPage();
        }

        /// <summary>
        /// 4.生成验证码
        /// </summary>
        private void BtnSendValidCode_Click(object sender, RoutedEventArgs e)
        {
            CodeLoginViewModel codeLoginViewModel = this.DataContext as CodeLoginViewModel;
            ClearMistake();
            if (String.IsNullOrWhiteSpace(codeLoginViewModel.Phone))
            {
                DisplayMistakeText("手机号不能为空");
                return;
            }
            // The flag is raised before the request is queued, so a second click while the send is
            // in flight or counting down skips this block.
            if (!beingValidCode)
            {
                // The phone is copied on the UI thread so the background call uses the value at
                // click time.
                string phone = codeLoginViewModel.Phone;
                beingValidCode = true;
                FutureUtils.QueueWorkItem(() =>
                {
                    var result = GBiz.AuthorityService.SendLoginValidCode(phone);
                    if (!result.Flag)
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            DisplayMistake(result);
                        });
                        // Clearing the flag on failure allows an immediate retry; on success it
                        // stays set until the countdown ends.
                        beingValidCode = false;
                        return;
                    }
                    //启动倒计时
                    this.Dispatcher.Invoke(() =>
                    {
                        // Timeout and loading state are set together on the UI thread; for
                        // example, after a send the bound timeout shows 60 and drops by one each
                        // second.
                        validCodeEffectiveTime = 60;
                        codeLoginViewModel.ValidCodeTimeout = validCodeEffectiveTime;
                        codeLoginViewModel.ValidCodeLoading = true;
                        if (validCodeTimer == null)
                        {
                            // The first tick fires one second after the send, and
                            // CalcValidCodeTime reschedules each one after that.
                            validCodeTimer = new System.Threading.Timer(new TimerCallback(CalcValidCodeTime), null, 1000, 1000);
                        }
                        else
                        {
                            // Restarts the stopped timer on the same one-second schedule.
                            validCodeTimer.Change(1000, 1000);
                        }
                    });
                }, WorkItemPriority.Highest);
            }
        }

        /// <summary>
        /// 5.验证码登录
        /// </summary>
        private void BtnCodeLogin_Click(object sender, RoutedEventArgs e)
        {
            CodeLoginViewModel codeLoginViewModel = this.DataContext as CodeLoginViewModel;
            if (String.IsNullOrWhiteSpace(codeLoginViewModel.Phone))
            {
                DisplayMistakeText("手机号不能为空");
                return;
            }
            if (String.IsNullOrWhiteSpace(codeLoginViewModel.Code))
            {
                DisplayMistakeText("验证码不能为空");
                return;
            }
            // Inputs are copied here because the work item runs off the UI thread.
            string username = codeLoginViewModel.Phone;
            string loginCode = codeLoginViewModel.Code;
            ((CodeLoginViewModel)this.DataContext).LoginLoading = true;
            FutureUtils.QueueWorkItem(() =>
            {
                var codeLoginResult = GBiz.AuthorityService.LoginByCode(username, loginCode);
                if (!codeLoginResult.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        codeLoginViewModel.LoginLoading = false;
                        DisplayMistake(codeLoginResult);
                    });
                    return;
                }
                LoginRespVo loginRespVo = codeLoginResult.Data;
                //需要注册账户
                if (loginRespVo.NeedRegister == 1)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        codeLoginViewModel.LoginLoading = false;
                        codeLoginViewModel.Ticket = loginRespVo.RegisterTicket;
                        _loginWindow.RedirectRegisterPasswordPage(this);
                    });
                    return;
                }
                //系统设备重新验证
                if (loginRespVo.NeedDeviceVerify == 1)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        codeLoginViewModel.LoginLoading = false;
                        codeLoginViewModel.DeviceVerifyTicket = loginRespVo.DeviceVerifyTicket;
                        codeLoginViewModel.DeviceVerifyPhone = loginRespVo.DeviceVerifyPhone;
                        _loginWindow.RedirectNewDeviceVerifyPage(loginRespVo.DeviceVerifyPhone);
                    });
                    return;
                }
                //正常跳转
                this.Dispatcher.Invoke(() =>
                {
                    codeLoginViewModel.LoginLoading = false;
                    // The account is remembered only on a plain success, and a later first load
                    // reads it back to fill the phone.
                    GBiz.AuthorityService.RememberAccount(username);
                    _loginWindow.TransferMainPage();
                });
            }, WorkItemPriority.Highest);
        }

        /// <summary>
        /// 倒计时计算
        /// </summary>
        private void CalcValidCodeTime(Object state)
        {
            // Pauses the timer at the start of each tick so callbacks cannot overlap while the
            // count and UI update; the else branch re-arms it.
            validCodeTimer.Change(Timeout.Infinite, Timeout.Infinite);
            validCodeEffectiveTime--;
            //更新界面
            this.Dispatcher.Invoke(() =>
            {
                CodeLoginViewModel codeLoginViewModel = this.DataContext as CodeLoginViewModel;
                codeLoginViewModel.ValidCodeTimeout = validCodeEffectiveTime;
            });
            // For example, starting from 60, the sixtieth tick brings the count to 0, leaves the
            // timer stopped, clears loading and allows a new send.
            if (validCodeEffectiveTime <= 0)
            {
                //重置计时器
                validCodeTimer.Change(Timeout.Infinite, Timeout.Infinite);
                beingValidCode = false;
                this.Dispatcher.Invoke(() =>
                {
                    CodeLoginViewModel codeLoginViewModel = this.DataContext as CodeLoginViewModel;
                    codeLoginViewModel.ValidCodeLoading = false;
                });
            }
            else
            {
                validCodeTimer.Change(1000, 1000);
            }
        }

        private void CodeLoginParts_OnLoaded(object sender, RoutedEventArgs e)
        {
            CodeLoginViewModel codeLoginViewModel = this.DataContext as CodeLoginViewModel;
            // The code is cleared on every load, so an old code is not resubmitted after returning
            // to this page.
            codeLoginViewModel.Code = null;
            if (!firstInitialized)
            {
                firstInitialized = true;
                FutureUtils.QueueWorkItem(() =>
                {
                    List<RememberNameLite> rememberNameLiteList = GBiz.AuthorityService.GetRememberAccounts();
                    if (rememberNameLiteList != null && rememberNameLiteList.Count > 0)
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            // Only the first remembered account is used.
                            RememberNameLite rememberNameLite = rememberNameLiteList.FirstOrDefault();
                            string account = null;
                            if (!String.IsNullOrWhiteSpace(rememberNameLite.AccountName))
                            {
                                // For example, "abc@d" yields "abc", the part before the first @,
                                // and a name longer than 11 characters keeps only its first 11.
                                if (rememberNameLite.AccountName.Contains("@"))
                                {
                                    account = rememberNameLite.AccountName.Split('@')[0];
                                }
                                else
                                {
                                    account = rememberNameLite.AccountName;
                                }
                                if (account.Length > 11)
                                {
                                    account = account.Substring(0, 11);
                                }
                            }
                            // If the first account's name is blank, the phone is set to null.
                            codeLoginViewModel.Phone = account;
                        });
                    }
                }, WorkItemPriority.Highest);
            }
        }

        /// <summary>
        /// 清理错误提示
        /// </summary>
        public void ClearMistake()
        {
            //错误
            if (BrdMistake.Visibility != Visibility.Hidden)
            {
                // Each of the two properties is written only when it differs from the cleared
                // state.
                BrdMistake.Visibility = Visibility.Hidden;
            }
            if (!String.IsNullOrWhiteSpace(TxtBlkMistake.Text))
            {
                TxtBlkMistake.Text = string.Empty;
            }
        }

        /// <summary>
        /// 提示信息
        /// </summary>
        public void DisplayMistake(BizRemoteVo bizRemoteVo)
        {
            //错误
            if (bizRemoteVo.Code != RemoteCode.InvalidAuthCode)
            {
                // Any code other than InvalidAuthCode shows the server message in the page banner;
                // InvalidAuthCode goes to the shared UIHelper handler instead.
                BrdMistake.Visibility = Visibility.Visible;
                TxtBlkMistake.Text = bizRemoteVo.Mistake;
            }
            else
            {
                UIHelper.HandleRemoteResult(bizRemoteVo);
            }
        }

        /// <summary>
        /// 文本提示
        /// </summary>
        public void DisplayMistakeText(string mistake)
        {
            BrdMistake.Visibility = Visibility.Visible;
            TxtBlkMistake.Text = mistake;
        }

        private void TxtCode_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Typing in either field hides any error being shown.
            ClearMistake();
        }

        private void TxbUsername_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            ClearMistake();
        }
    }
}
