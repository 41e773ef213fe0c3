/*
 * Dialog body that asks whether to stop an Excel export. Its cancel button tells the owning sale
 * order page to stop downloading and then closes the main dialog host; its close button only
 * closes the dialog.
 */
using System.Windows;
using System.Windows.Controls;
using Valnetia.Skin.Windows.Controls;

namespace Valnetia.Pages.PurchaseSale.Sale
{
    /// <summary>
    /// SaleExportExcelCancelConfirmDialog.xaml 的互操作逻辑
    /// </summary>
    public partial class SaleExportExcelCancelConfirmDialog : Border
    {
        
        private readonly SaleOrderMainPage _saleOrderMainPage;

        public SaleExportExcelCancelConfirmDialog(SaleOrderMainPage own) {
            _saleOrderMainPage = own;
            InitializeComponent();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // The download is told to stop before the dialog is hidden.
            _saleOrderMainPage.CancelExcelDownloading();
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e) {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
