/*
 * Runs a QR-code login: one timer fetches a login ticket and redraws its code, and a second timer
 * polls the scan state of that ticket. Both are System.Threading timers whose callbacks run on
 * thread-pool threads, so control and view-model changes go through Dispatcher.Invoke. Loading the
 * page starts the refresh cycle, a fetched ticket arms the poll, a scanned-but-unconfirmed reply
 * stops refreshing, a timeout reply discards the poll and restarts refreshing, and unloading
 * disposes both timers. The ticket field is shared by both callbacks.
 */
using System;
using System.Threading;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Support;
using Valnetia.ViewModels.Login;

namespace Valnetia.Pages.Login
{
    /// <summary>
    /// ScanCodeLoginPage.xaml 的交互逻辑
    /// </summary>
    public partial class ScanCodeLoginPage
    {
        /// <summary>
        /// Owning window, used for each navigation out of this page.
        /// </summary>
        private LoginWindow _loginWindow;

        /// <summary>
        /// Page shown before this one; its type chooses the back target and the caption set on
        /// load, and any other value leaves both untouched.
        /// </summary>
        private object _topObject;

        public object TopObject
        {
            get { return _topObject; }
            set { _topObject = value; }
        }

        //指检查登录定时器
        private Timer checkLoginTimer;

        //指刷新登录二维码定时器
        private Timer refreshCodeTimer;

        //指登录券
        private string ticket;

        public ScanCodeLoginPage(LoginWindow loginWindow)
        {
            InitializeComponent();
            _loginWindow = loginWindow;
        }

        //指返回按钮事件处理器
        private void BtnTopBack_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this._topObject is PasswordLoginPage)
            {
                _loginWindow.RedirectPasswordLoginPage(null);
            }
            else if (this._topObject is CodeLoginPage)
            {
                _loginWindow.RedirectCodeLoginPage(null);
            }
        }

        //指界面加载完成事件处理器
        private void ScanCodeLoginPage_OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            ScanCodeLoginViewModel vm = this.DataContext as ScanCodeLoginViewModel;
            // vm must be a ScanCodeLoginViewModel, or this throws whenever one of the two types
            // matches.
            if (this._topObject is PasswordLoginPage)
            {
                vm.TopName = "密码登录";
            }
            else if (this._topObject is CodeLoginPage)
            {
                vm.TopName = "验证码登录";
            }
            StartRefreshLoginCode();
        }

        //指启动刷新登录二维码计时器
        public void StartRefreshLoginCode()
        {
            //启动刷新登录二维码定时器
            if (refreshCodeTimer == null)
            {
                // Due time 0 fires the first refresh at once, then every 5 * 60 * 1000 = 300000
                // ms, so a new code appears every five minutes.
                refreshCodeTimer = new Timer(RefreshLoginCode, null, 0, 5 * 60 * 1000);
            }
            else
            {
                // Re-arming an existing timer, as after a timeout reply, fetches a new ticket
                // immediately instead of waiting out the old period.
                refreshCodeTimer.Change(0, 5 * 60 * 1000);
            }
            // These lines touch controls, so callers must be on the UI thread; the timeout branch
            // of LoginByCode reaches here through Dispatcher.Invoke.
            ClearMistake();
            this.TxtMsg.Text = "";
            this.TblTxtDesc.Text = "打开易农无忧APP，扫一扫登录";
        }

        //执行刷新登录二维码
        private void RefreshLoginCode(object state)
        {
            this.RefreshData();
        }

        //指刷新数据操作
        public void RefreshData()
        {
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<String> bizVo = GBiz.AuthorityService.ScanLoginCode();
                // A failed fetch shows the error and pauses polling, as there is no new ticket to
                // check; the refresh timer keeps running, so its next period retries.
                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(() => DisplayMistake(bizVo));
                    if (checkLoginTimer != null)
                    {
                        // Change(-1, -1) sets infinite due time and period, pausing the timer
                        // without disposing it.
                        this.checkLoginTimer.Change(-1, -1);
                    }
                    return;
                }

                // Stored before polling is re-armed, so the next poll checks the ticket now on
                // screen.
                this.ticket = bizVo.Data;
                //生成二维码
                this.Dispatcher.Invoke(() => ImgQrCode.Source = BitmapHelper.CreateFromBitmap(SeldaTro.Utils.ZxingUtils.GenerateQRCode(ticket, 240, 240)));
                //启动检查登录定时器
                if (checkLoginTimer == null)
                {
                    // First poll after 2000 ms, then every 3000 ms; later refreshes re-arm this
                    // one timer instead of creating more.
                    checkLoginTimer = new Timer(LoginByCode, null, 2000, 3000);
                }
                else
                {
                    this.checkLoginTimer.Change(2000, 3000);
                }

            });
        }

        //指登录网络请求操作处理器
        private void LoginByCode(object state)
        {
            if (String.IsNullOrWhiteSpace(ticket))
            {
                return;
            }
            // Copied to a local because OnUnloaded or the timeout branch can null the field while
            // this callback runs.
            Timer timer = this.checkLoginTimer;
            if (timer == null)
            {
                return;
            }
            // Pausing before the blocking request stops ticks from overlapping while it is in
            // flight; each branch below decides whether polling resumes. Status 1, a failed
            // request or any status other than 0 to 3 leaves it paused.
            timer.Change(-1, -1);
            BizVo<LoginRespVo> remoteResult = GBiz.AuthorityService.LoginByScan(ticket);
            
            if (remoteResult.Flag)
            {
                LoginRespVo loginRespVo = remoteResult.Data;
                
                //如果扫描登录状态为完成
                if (loginRespVo.ScanLoginStatus == 1)
                {
                    // On a new device, the verify ticket and phone go to the view model before
                    // switching to the verification page.
                    if (loginRespVo.NeedDeviceVerify == 1)
                    {
                        //跳转到新设备登录验证页面
                        this.Dispatcher.Invoke(
                        () =>
                        {
                            ScanCodeLoginViewModel viewModel = this.DataContext as ScanCodeLoginViewModel;

                            viewModel.LoginLoading = false;
                            viewModel.DeviceVerifyTicket = loginRespVo.DeviceVerifyTicket;
                            viewModel.DeviceVerifyPhone = loginRespVo.DeviceVerifyPhone;

                            _loginWindow.RedirectNewDeviceVerifyPage(loginRespVo.DeviceVerifyPhone);
                        });
                    }
                    else
                    {
                        //跳转到首页
                        this.Dispatcher.Invoke(
                            () =>
                            {
                                ScanCodeLoginViewModel viewModel = this.DataContext as ScanCodeLoginViewModel;

                                viewModel.LoginLoading = false;

                                _loginWindow.TransferMainPage();
                            });
                    }
                    
                }
                else if (loginRespVo.ScanLoginStatus == 2)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        // Written only while TxtMsg is empty, which StartRefreshLoginCode ensures,
                        // so repeated status-2 replies do not rewrite it.
                        if (String.IsNullOrEmpty(this.TxtMsg.Text))
                        {
                            this.TxtMsg.Text = "扫码成功";
                            this.TblTxtDesc.Text = "需在手机上完成登录";
                        }
                    });
                    // Once the code is scanned it must not be replaced, or the ticket being
                    // confirmed on the phone would be dropped; nulling lets StartRefreshLoginCode
                    // create a new timer later.
                    if (refreshCodeTimer != null)
                    {
                        //停止刷新登录二维码
                        refreshCodeTimer.Change(-1, -1);
                        refreshCodeTimer.Dispose();
                        refreshCodeTimer = null;

                    }
                    //继续执行检测登录
                    timer = this.checkLoginTimer;
                    if (timer != null)
                    {
                        // Polls every 1000 ms from here, faster than the initial 3000 ms.
                        timer.Change(1000, 1000);
                    }
                }
                //如果扫描登录状态为超时
                else if (loginRespVo.ScanLoginStatus == 3)
                {
                    // The expired ticket's poller is discarded; with the field null, RefreshData
                    // creates a new one for the next ticket.
                    if (this.checkLoginTimer != null)
                    {
                        this.checkLoginTimer.Change(-1, -1);
                        this.checkLoginTimer.Dispose();
                        this.checkLoginTimer = null;
                    }
                    // Restarted on the UI thread because StartRefreshLoginCode writes to text
                    // blocks.
                    this.Dispatcher.Invoke(StartRefreshLoginCode);
                }
                //如果扫描登录状态为未扫码
                else if (loginRespVo.ScanLoginStatus == 0)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                    });
                    timer = this.checkLoginTimer;
                    if (timer != null)
                    {
                        // Not scanned yet, so polling resumes at one-second intervals.
                        timer.Change(1000, 1000);
                    }
                }

            }
            else
            {
                this.Dispatcher.Invoke(
                    () =>
                    {
                        ScanCodeLoginViewModel viewModel = this.DataContext as ScanCodeLoginViewModel;
                        viewModel.LoginLoading = false;
                        // The poll timer stays paused here until RefreshData re-arms it with a new
                        // ticket.
                        this.TxtMsg.Text = "";

                        DisplayMistake(remoteResult);
                    });

            }
        }

        public void ClearMistake()
        {
            // Each property is written only when it differs from the cleared state.
            if (BrdMistake.Visibility != System.Windows.Visibility.Hidden)
            {
                BrdMistake.Visibility = System.Windows.Visibility.Hidden;
            }
            if (!string.IsNullOrWhiteSpace(TxtBlkMistake.Text))
            {
                TxtBlkMistake.Text = string.Empty;
            }
        }

        public void DisplayMistake(BizRemoteVo bizRemoteVo)
        {
            // Errors other than InvalidAuthCode go to the on-page banner, and InvalidAuthCode goes
            // to UIHelper.HandleRemoteResult; callers invoke this on the UI thread.
            if (bizRemoteVo.Code != RemoteCode.InvalidAuthCode)
            {
                BrdMistake.Visibility = System.Windows.Visibility.Visible;
                TxtBlkMistake.Text = bizRemoteVo.Mistake;
            }
            else
            {
                UIHelper.HandleRemoteResult(bizRemoteVo);
            }
        }

        private void ScanCodeLoginPage_OnUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Stopping both timers keeps callbacks from touching the page once it leaves; the
            // nulled fields make LoginByCode return early and let StartRefreshLoginCode and
            // RefreshData create fresh timers if the page loads again.
            if (refreshCodeTimer != null)
            {
                //停止刷新登录二维码
                refreshCodeTimer.Change(-1, -1);
                refreshCodeTimer.Dispose();
                refreshCodeTimer = null;
            }
            if (checkLoginTimer != null)
            {
                checkLoginTimer.Change(-1, -1);
                checkLoginTimer.Dispose();
                checkLoginTimer = null;
            }
        }
    }
}
