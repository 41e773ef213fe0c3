/*
 * Alert content whose two buttons each hide the "MainDialogHost" host, then call
 * UI.ResetDialogState with the OtherChangePhoneAlertDialogHandler name, then call
 * UI.MainForm.Logout.
 */
using System.Windows;
using System.Windows.Controls;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;

namespace Valnetia.Pages.Common
{
    /// <summary>
    /// OtherChangePhoneAlertDialog.xaml 的交互逻辑
    /// </summary>
    public partial class OtherChangePhoneAlertDialog : Border
    {
        public OtherChangePhoneAlertDialog()
        {
            InitializeComponent();
        }

        private void BtnFindUsername_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
            // The two buttons differ only in the value passed to Logout: 2 here and 0 for relogin.
            UI.ResetDialogState("Valnetia.Support.DialogHandler.OtherChangePhoneAlertDialogHandler");
            UI.MainForm.Logout(2);
        }

        private void BtnReLogin_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
            UI.ResetDialogState("Valnetia.Support.DialogHandler.OtherChangePhoneAlertDialogHandler");
            UI.MainForm.Logout(0);
        }
    }
}
