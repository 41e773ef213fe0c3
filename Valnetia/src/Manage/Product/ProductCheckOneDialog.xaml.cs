/*
 * Code-behind for a dialog whose two buttons do the same thing: each hides the dialog currently
 * shown on the host named MainDialogHost, and neither does anything else.
 */
using System.Windows;
using System.Windows.Controls;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;

namespace Valnetia.Pages.Manage.Product
{
    /// <summary>
    ///     ProductCheckOneDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ProductCheckOneDialog
    {
        public ProductCheckOneDialog() {
            InitializeComponent();
        }

        private void BtnDeleteFarmer_Click(object sender, RoutedEventArgs e) {
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e) {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
