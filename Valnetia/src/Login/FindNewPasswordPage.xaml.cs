/*
 * Handles the last step of password recovery. The user enters and confirms a new password, which
 * is checked locally, encrypted and sent with the recovery ticket held by the preceding
 * FindPasswordPage's view model. The remote call runs on a queued work item and its outcome
 * returns to the UI. A failure shows in the mistake banner; a success clears the earlier page's
 * phone and code and switches the window to the success content.
 */
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.SDK.Future;
using Valnetia.Support;
using Valnetia.ViewModels.Login;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Valnetia.Pages.Login
{
    /// <summary>
    /// FindNewPasswordPage.xaml 的交互逻辑
    /// </summary>
    public partial class FindNewPasswordPage : Border
    {
        private LoginWindow _loginWindow;
        /// <summary>
        /// Earlier recovery page whose view model supplies the ticket and is cleared after success.
        /// </summary>
        private FindPasswordPage _findPasswordPage;

        public FindNewPasswordPage(LoginWindow loginWindow, FindPasswordPage findPasswordPage)
        {
            InitializeComponent();
            this._loginWindow = loginWindow;
            _findPasswordPage = findPasswordPage;
        }

        private void FindNewPasswordPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Both boxes and the banner are reset on every load, so returning here starts empty.
            PboxPassword.Password = null;
            PboxConfirmPassword.Password = null;
            ClearMistake();
        }

        /// <summary>
        /// 1.设置完成
        /// </summary>
        private void BtnCompleted_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = this.DataContext as FindNewPasswordViewModel;
            string password = PboxPassword.Password;
            string confirmPassword = PboxConfirmPassword.Password;
            // Checks run in order: empty password, empty confirmation, then mismatch; the first
            // failure is shown and nothing is sent.
            if (string.IsNullOrWhiteSpace(password))
            {
                DisplayMistakeText("密码不能为空");
                return;
            }
            if (string.IsNullOrWhiteSpace(confirmPassword))
            {
                DisplayMistakeText("确认密码不能为空");
                return;
            }

            if (password != confirmPassword)
            {
                DisplayMistakeText("两次密码输入不一致");
                return;
            }
            //加密处理
            password = DESUtils.EncryptDES(password, "YOUR_KEY");
            confirmPassword = DESUtils.EncryptDES(confirmPassword, "YOUR_KEY");
            FindPasswordViewModel findPasswordViewModel = _findPasswordPage.DataContext as FindPasswordViewModel;
            string ticket = findPasswordViewModel.FindTicket;
            // A missing ticket stops the submission before any loading state is set.
            if (String.IsNullOrWhiteSpace(ticket))
            {
                DisplayMistakeText("注册票证为空，请返回上一页");
                return;
            }
            viewModel.LoginLoading = true;
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo result = GBiz.AuthorityService.FindNewPassword(ticket, password, confirmPassword);
                // Loading is cleared before the result is checked, so it ends on both success and
                // failure.
                this.Dispatcher.Invoke(() => viewModel.LoginLoading = false);
                if (!result.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        DisplayMistake(result);
                    });
                }
                else
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        findPasswordViewModel.Phone = null;
                        findPasswordViewModel.ValidCode = null;
                        _loginWindow.ChangeFindPasswordSuccessContent();
                    });
                }
            }, WorkItemPriority.Highest);
        }

        /// <summary>
        /// 返回上一页
        /// </summary>
        private void BtnTopBack_Click(object sender, RoutedEventArgs e)
        {
            _loginWindow.RedirectFindPasswordPage(false);
        }

        private void PboxPassword_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only the first password box clears the banner on a key press.
            ClearMistake();
        }

        /// <summary>
        /// 清理错误提示
        /// </summary>
        public void ClearMistake()
        {
            //错误
            if (BrdMistake.Visibility != Visibility.Hidden)
            {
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
                // Codes other than InvalidAuthCode go to the banner; InvalidAuthCode goes to the
                // shared UIHelper handler.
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
    }
}
