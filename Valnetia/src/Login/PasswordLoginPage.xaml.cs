/*
 * Runs the password sign-in page. It checks the typed account and password, encodes the password
 * with AESUtils, and calls GBiz.AuthorityService.Login on a worker queued through FutureUtils;
 * every UI change is sent back through the Dispatcher. A failed reply shows an error. A successful
 * reply either redirects to new-device verification, shows a register-first message, or remembers
 * the account and moves LoginWindow to the main page. The other buttons only ask LoginWindow to
 * swap to sibling pages. The first Loaded prefills the username from remembered accounts, and
 * every Loaded clears the password and the error banner.
 */
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Support;
using Valnetia.ViewModels.Login;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Valnetia.SDK.Future;
using SeldaTro.Utils;
using Valnetia.SDK.Inject.Annotation;
using SeldaTro.Model.Lite;

namespace Valnetia.Pages.Login
{
    /// <summary>
    /// PasswordLoginPage.xaml 的交互逻辑
    /// </summary>
    [InjectControl]
    public partial class PasswordLoginPage
    {
        /// <summary>
        /// Defaults to false. BtnLogin_Click sets it to true before queuing the login call and back
        /// to false once the call returns; as a dependency property it can be bound and raises
        /// change notifications.
        /// </summary>
        public static readonly DependencyProperty LoginLoadingProperty =
            DependencyProperty.Register("LoginLoading", typeof(bool), typeof(PasswordLoginPage), new PropertyMetadata(false));

        /// <summary>
        /// Makes the remembered-account lookup happen once per page instance, even though Loaded
        /// fires again each time the page is shown.
        /// </summary>
        private bool firstInitialized;

        /// <summary>
        /// Navigation host for every button handler; each handler dereferences it, so it must be
        /// assigned before the page is used.
        /// </summary>
        public LoginWindow LoginWindow { get; set; }
        
        public bool LoginLoading
        {
            get { return (bool)GetValue(LoginLoadingProperty); }
            set { SetValue(LoginLoadingProperty, value); }
        }

        public PasswordLoginPage()
        {
            InitializeComponent();
        }

        private void BtnRedirectValidationCodePage_Click(object sender, RoutedEventArgs e)
        {
            var username = (this.DataContext as PasswordLoginViewModel).Username;
            string mobile = null;
            if(!string.IsNullOrWhiteSpace(username))
            {
                if(username.Contains("@"))
                {
                    // Input that starts with '@' yields an empty string here, and that empty
                    // string is passed on unchanged.
                    mobile = username.Split('@')[0];
                }
                else
                {
                    mobile = username;
                }
                if(mobile.Length > 11)
                {
                    mobile = mobile.Substring(0, 11);
                }
            }
            LoginWindow.RedirectCodeLoginPage(mobile);
        }

        private void BtnFindPassword_Click(object sender, RoutedEventArgs e)
        {
            LoginWindow.RedirectFindPasswordPage(true);
        }

        private void BtnRegisterUser_Click(object sender, RoutedEventArgs e)
        {
            LoginWindow.RedirectRegisterPage(true);
        }

        private void BtnScanCodeLogin_Click(object sender, RoutedEventArgs e)
        {
            LoginWindow.RedirectScanCodeLoginPage();
        }

        /// <summary>
        /// Validation runs in order (blank username, then blank password), and the first failure is
        /// shown and stops the login. Only after both checks pass does the busy flag go up and the
        /// remote call start.
        /// </summary>
        private void BtnLogin_Click(object sender, RoutedEventArgs e)
        {
            var passwordLoginVm = this.DataContext as PasswordLoginViewModel;
            if (string.IsNullOrWhiteSpace(passwordLoginVm.Username))
            {
                this.DisplayMistakeText("手机不能为空");
                return;
            }
            if(string.IsNullOrWhiteSpace(this.PboxPassword.Password))
            {
                this.DisplayMistakeText("密码不能为空");
                return;
            }
            string username = passwordLoginVm.Username;
            // The worker lambda captures only the encoded form, since the PasswordBox is read here
            // on the UI thread.
            string password = AESUtils.EncodeAES(this.PboxPassword.Password);
            this.LoginLoading = true; 
            FutureUtils.QueueWorkItem(() =>
            {
                var loginRespVo = GBiz.AuthorityService.Login(username, password);
                // The busy flag is cleared before the result is inspected, so it drops on every
                // branch below. Invoke blocks the worker until the UI thread has run it.
                this.Dispatcher.Invoke(() => this.LoginLoading = false);
                if(!loginRespVo.Flag)
                {
                    this.Dispatcher.Invoke(new System.Action(() => this.DisplayMistake(loginRespVo)));
                    return;
                }
                var loginVo = loginRespVo.Data;
                // The device-verification ticket and phone are stored on the view model before
                // redirecting, and the phone is also passed to the verification page.
                if(loginVo.NeedDeviceVerify == 1)
                {
                    this.Dispatcher.Invoke(new System.Action(() =>
                    {
                        passwordLoginVm.DeviceVerifyTicket = loginVo.DeviceVerifyTicket;
                        passwordLoginVm.DeviceVerifyPhone = loginVo.DeviceVerifyPhone;
                        this.LoginWindow.RedirectNewDeviceVerifyPage(loginVo.DeviceVerifyPhone);
                    }));
                    return;
                }
                if (loginVo.NeedRegister == 1)
                {
                    this.Dispatcher.Invoke(new System.Action(() => this.DisplayMistakeText("当前账号还未注册，请先注册")));
                    return;
                }
                // BeginInvoke queues the final step without making the worker wait. The account is
                // remembered only on a full success, with no verification or registration needed.
                this.Dispatcher.BeginInvoke(new System.Action(() => 
                {
                    GBiz.AuthorityService.RememberAccount(username);
                    this.LoginWindow.TransferMainPage();
                }));
            }, WorkItemPriority.Normal);
        }

        private void PasswordLoginParts_Loaded(object sender, RoutedEventArgs e)
        {
            var passwordLoginViewModel = this.DataContext as PasswordLoginViewModel;
            if (!this.firstInitialized)
            {
                this.firstInitialized = true;
                FutureUtils.QueueWorkItem(() =>
                {
                    var rememberAccounts = GBiz.AuthorityService.GetRememberAccounts();
                    if (rememberAccounts != null && rememberAccounts.Count > 0)
                    {
                        // The list is known to be non-empty here, so the first remembered entry is
                        // used.
                        var username = rememberAccounts.FirstOrDefault();
                        this.Dispatcher.Invoke(new System.Action(() =>
                        {
                            passwordLoginViewModel.Username = username.AccountName;
                            // Placing SelectionStart at the text length puts the caret after the
                            // prefilled name.
                            this.TxbUsername.SelectionStart = this.TxbUsername.Text.Length;
                        }));
                    }
                }, WorkItemPriority.Normal);
            }
            // These run on every Loaded, so returning to the page never shows an old password or
            // error.
            this.PboxPassword.Password = null;
            this.TxbUsername.Focus();
            this.ClearMistake();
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
        /// Every code except RemoteCode.InvalidAuthCode shows the server's Mistake text in the
        /// banner; InvalidAuthCode is handed to UIHelper.HandleRemoteResult instead.
        /// </summary>
        public void DisplayMistake(BizRemoteVo bizRemoteVo)
        {
            if(bizRemoteVo.Code != RemoteCode.InvalidAuthCode)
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
        /// Any key pressed in the username box clears a shown error.
        /// </summary>
        private void TxbUsername_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            this.ClearMistake();
        }

        /// <summary>
        /// The password box clears the error the same way.
        /// </summary>
        private void PboxPassword_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            this.ClearMistake();
        }
    }
}
