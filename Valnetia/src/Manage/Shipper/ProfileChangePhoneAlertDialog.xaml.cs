/*
 * Dialog that keeps a ProfileSafePage passed to its constructor and offers two buttons. Each
 * button hides the "MainDialogHost" dialog, calls UI.RefreshOtherLoginHandled, and then logs out
 * through UI.MainForm. The two handlers differ only in the integer they pass to Logout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Valnetia.Support;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Pages.Profile;

namespace Valnetia.Pages.Manage.Shipper
{
    public partial class ProfileChangePhoneAlertDialog
    {
        private ProfileSafePage profileSafePage;

        public ProfileChangePhoneAlertDialog(ProfileSafePage profileSafePage)
        {
            this.InitializeComponent();
            this.profileSafePage = profileSafePage;
        }

        private void BtnFindUsername_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
            UI.RefreshOtherLoginHandled();
            UI.MainForm.Logout(2);
        }

        private void BtnReLogin_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
            UI.RefreshOtherLoginHandled();
            UI.MainForm.Logout(0);
        }
    }
}
