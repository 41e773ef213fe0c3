/*
 * Confirmation content for the "MainDialogHost" dialog host. Cancelling only hides the host, while
 * confirming calls ActualClose on the MainWindow given to the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using Valnetia.Skin.Windows.Controls;

namespace Valnetia.Pages.Common
{
    /// <summary>
    /// DestroyConfirmDialog.xaml 的交互逻辑
    /// </summary>
    public partial class DestroyConfirmDialog : Border
    {
        private MainWindow mainWindow;

        public DestroyConfirmDialog(MainWindow mainWindow)
        {
            InitializeComponent();

            this.mainWindow = mainWindow;
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnExit_OnClick(object sender, RoutedEventArgs e)
        {
            // The host is not hidden before this call; the close goes straight through the stored
            // window reference.
            mainWindow.ActualClose();
        }

        private void DestroyConfirmDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
