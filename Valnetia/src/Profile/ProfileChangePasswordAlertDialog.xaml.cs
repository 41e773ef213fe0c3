/*
 * Dialog content shown after a password change. Both buttons take the same three steps in the same
 * order: hide the MainDialogHost dialog, call UI.RefreshOtherLoginHandled, then log the main form
 * out.
 */
using System.Windows;
using System.Windows.Controls;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;

namespace Valnetia.Pages.Profile
{
    /// <summary>
    /// ProfileChangePasswordAlertDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ProfileChangePasswordAlertDialog : Border
    {
        public ProfileChangePasswordAlertDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 返回企业用户名登录
        /// </summary>
        private void BtnFindUsername_OnClick(object sender, RoutedEventArgs e)
        {
            // This handler differs from BtnReLogin_OnClick only in passing 1 rather than 0 to
            // Logout.
            DialogHost.Hide("MainDialogHost");
            UI.RefreshOtherLoginHandled();
            UI.MainForm.Logout(1);
        }

        /// <summary>
        /// 重新登录
        /// </summary>
        private void BtnReLogin_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
            UI.RefreshOtherLoginHandled();
            UI.MainForm.Logout(0);
        }
    }
}
