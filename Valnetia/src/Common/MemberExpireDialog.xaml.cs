/*
 * Membership-expiry notice shown in the "MainDialogHost" dialog host. The cancel and close buttons
 * only hide the host, while the buy button hides it and then calls ShowOpenMember on the
 * MainWindow passed to the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using Valnetia.Skin.Windows.Controls;

namespace Valnetia.Pages.Common
{
    /// <summary>
    /// MemberExpireDialog.xaml 的交互逻辑
    /// </summary>
    public partial class MemberExpireDialog : Border
    {
        private MainWindow mainWindow;

        public MemberExpireDialog(MainWindow mainWindow)
        {
            InitializeComponent();

            this.mainWindow = mainWindow;
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnBuy_Click(object sender, RoutedEventArgs e)
        {
            // The host is hidden first, so this dialog is gone before ShowOpenMember runs.
            DialogHost.Hide("MainDialogHost");
            mainWindow.ShowOpenMember();
        }
    }
}
