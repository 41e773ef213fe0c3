/*
 * Collects and confirms a new password, then submits it with a registration ticket taken from
 * whichever page opened it. TopObject carries that previous page: a CodeLoginPage supplies the
 * phone and Ticket from its CodeLoginViewModel, and a RegisterUserPage supplies Phone and
 * RegisterTicket. Any other value supplies no ticket, so submission stops at the ticket check. The
 * passwords are encrypted with DESUtils and sent through GBiz.AuthorityService.RegisterPassword on
 * a FutureUtils worker; on success LoginWindow moves to the registration-success page. Back
 * navigation also chooses its target from TopObject's type.
 */
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.Support;
using Valnetia.ViewModels.Login;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Valnetia.SDK.Future;

namespace Valnetia.Pages.Login
{
    /// <summary>
    /// RegisterPasswordPage.xaml 的交互逻辑
    /// </summary>
    public partial class RegisterPasswordPage
    {
        /// <summary>
        /// Navigation host supplied through the constructor.
        /// </summary>
        private LoginWindow _loginWindow;

        /// <summary>
        /// The opener page, set by the caller before the page is shown; Loaded, BtnCompleted_Click
        /// and BtnTopBack_Click all branch on its runtime type.
        /// </summary>
        private object _topObject;
        public object TopObject
        {
            set { _topObject = value; }
            get { return _topObject; }
        }

        public RegisterPasswordPage(LoginWindow loginWindow)
        {
            this.InitializeComponent();
            this._loginWindow = loginWindow;
        }

        /// <summary>
        /// Clears both password boxes and copies the phone number from the opener's view model. If
        /// the opener is neither known type, Phone keeps whatever value it already had.
        /// </summary>
        private void RegisterPasswordPage_Loaded(object sender, RoutedEventArgs e)
        {
            var registerPasswordVm = this.DataContext as RegisterPasswordViewModel;
            this.PboxPassword.Password = null;
            this.PboxConfirmPassword.Password = null;
            if (_topObject is CodeLoginPage)
            {
                CodeLoginPage codeLoginPage = _topObject as CodeLoginPage;
                CodeLoginViewModel codeLoginVm = codeLoginPage.DataContext as CodeLoginViewModel;
                registerPasswordVm.Phone = codeLoginVm.Phone;
            }
            else if (_topObject is RegisterUserPage)
            {
                RegisterUserPage registerUserPage = _topObject as RegisterUserPage;
                RegisterUserViewModel registerUserVm = registerUserPage.DataContext as RegisterUserViewModel;
                registerPasswordVm.Phone = registerUserVm.Phone;
            }
            this.ClearMistake();
        }

        /// <summary>
        /// Checks run in order: blank password, blank confirmation, then mismatch. The first
        /// failure is shown and nothing is sent.
        /// </summary>
        private void BtnCompleted_Click(object sender, RoutedEventArgs e)
        {
            var registerPasswordVm = this.DataContext as RegisterPasswordViewModel;
            var password = this.PboxPassword.Password;
            var confirmPassword = this.PboxConfirmPassword.Password;
            if (string.IsNullOrWhiteSpace(password))
            {
                this.DisplayMistakeText("密码不能为空");
                return;
            }
            if (string.IsNullOrWhiteSpace(confirmPassword))
            {
                this.DisplayMistakeText("确认密码不能为空");
                return;
            }
            if (password != confirmPassword)
            {
                this.DisplayMistakeText("两次密码输入不一致");
                return;
            }
            // Both values are encrypted only after the equality check, so the comparison above
            // works on the typed text.
            password = DESUtils.EncryptDES(password, "CHANGEME");
            confirmPassword = DESUtils.EncryptDES(confirmPassword, "CHANGEME");
            
            string ticket = null;
            if (_topObject is CodeLoginPage)
            {
                CodeLoginPage codeLoginPage = _topObject as CodeLoginPage;
                CodeLoginViewModel codeLoginVm = codeLoginPage.DataContext as CodeLoginViewModel;
                ticket = codeLoginVm.Ticket;
            }
            else if (_topObject is RegisterUserPage)
            {
                RegisterUserPage registerUserPage = _topObject as RegisterUserPage;
                RegisterUserViewModel registerUserVm = registerUserPage.DataContext as RegisterUserViewModel;
                ticket = registerUserVm.RegisterTicket;
            }
            // The ticket is null when TopObject is neither known page, and blank when the opener's
            // view model holds no ticket; either way the user is told to go back.
            if (string.IsNullOrWhiteSpace(ticket))
            {
                this.DisplayMistakeText("注册票证为空，请返回上一页");
                return;
            }
            registerPasswordVm.LoginLoading = true;
            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.AuthorityService.RegisterPassword(ticket, password, confirmPassword);
                // The busy flag lives on RegisterPasswordViewModel and is cleared before the
                // result is inspected, so it drops on both outcomes.
                this.Dispatcher.Invoke(() => registerPasswordVm.LoginLoading = false);
                if(!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(new System.Action(() => 
                    {
                        this.DisplayMistake(bizVo);
                    }));
                    return;
                }
                // The boxes are cleared before navigating, so a later visit starts empty even
                // before Loaded runs.
                this.Dispatcher.Invoke(new System.Action(() =>
                {
                    PboxPassword.Password = null;
                    PboxConfirmPassword.Password = null;
                    _loginWindow.RedirectRegisterUserSuccessPage();
                }));
            }, WorkItemPriority.Normal);
        }

        /// <summary>
        /// Returns to the opener. A CodeLoginPage gets the phone number back to prefill, and a
        /// RegisterUserPage is reached with false. A null or other TopObject makes the button do
        /// nothing.
        /// </summary>
        private void BtnTopBack_Click(object sender, RoutedEventArgs e)
        {
            var registerVm = this.DataContext as RegisterPasswordViewModel;
            if (_topObject != null)
            {
                if (_topObject is CodeLoginPage)
                {
                    _loginWindow.RedirectCodeLoginPage(registerVm.Phone);
                }
                else if (_topObject is RegisterUserPage)
                {
                    _loginWindow.RedirectRegisterPage(false);
                }
            }
        }

        /// <summary>
        /// Typing in the password box clears a shown error.
        /// </summary>
        private void PboxPassword_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            this.ClearMistake();
        }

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
    }
}
