/*
 * Security settings panel that fills its view model from the current session each time it loads,
 * and opens dialogs for changing the login password or the phone number. Each dialog is created on
 * first use, given this page, and reused on later clicks. ReLoginView logs out through the main
 * form.
 */
using System.Windows;
using System.Windows.Controls;
using NLog;
using SeldaTro.Model.Entity;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.Profile;

namespace Valnetia.Pages.Profile
{
    /// <summary>
    /// ProfileSafePage.xaml 的交互逻辑
    /// </summary>
    public partial class ProfileSafePage : Border
    {
        private ProfileLoginPasswordDialog profileLoginPasswordDialog;
        private ProfileChangePhoneDialog profileChangePhoneDialog;

        public ProfileSafePage()
        {
            InitializeComponent();
        }

        #region UI 事件

        private void BtnSetPassword_OnClick(object sender, RoutedEventArgs e)
        {
            // Built once and kept, so each later click shows the same dialog instance again.
            if (profileLoginPasswordDialog == null)
            {
                profileLoginPasswordDialog = new ProfileLoginPasswordDialog(this);
            }
            DialogHost.Show(profileLoginPasswordDialog);
        }

        private void BtnEditPhone_OnClick(object sender, RoutedEventArgs e)
        {
            if (profileChangePhoneDialog == null)
            {
                profileChangePhoneDialog = new ProfileChangePhoneDialog(this);
            }
            DialogHost.Show(profileChangePhoneDialog);
        }
        #endregion

        /// <summary>
        /// 刷新数据
        /// </summary>
        public void RefreshData()
        {
            // The DataContext must already be a ProfileSafeViewModel; the phone comes from the
            // authenticated user and goes through CommonUtils.HidePhone before it is shown.
            var viewModel = this.DataContext as ProfileSafeViewModel;
            viewModel.Username = LocalSession.Username;
            viewModel.MemberType = LocalSession.MemberType;
            viewModel.Phone = CommonUtils.HidePhone(LocalSession.AuthUser.PurchaserUsername);
        }

        #region UI 事件

        private void ProfileSafePage_OnLoaded(object sender, RoutedEventArgs e)
        {
            this.RefreshData();
        }

        #endregion

        public void ReLoginView()
        {
            UI.MainForm.Logout();
        }
    }
}
