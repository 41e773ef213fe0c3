/*
 * Handles the two buttons of a small dialog. Each click only closes whatever the dialog host named
 * "MainDialogHost" is showing and does nothing else.
 */
using Valnetia.Skin.Windows.Controls;
using System.Windows;

namespace Valnetia.Pages.Manage.Account
{
    public partial class AccountCheckOneDialog
    {
        public AccountCheckOneDialog()
        {
            InitializeComponent();
        }
        private void BtnDeleteFarmer_Click(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
