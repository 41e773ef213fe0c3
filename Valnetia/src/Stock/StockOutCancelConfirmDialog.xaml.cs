/*
 * A confirmation panel shown in the shared "MainDialogHost". Confirming hides the host and then
 * calls CancelStockOutOrder on the order info dialog passed to the constructor. Closing only hides
 * the host.
 */
using Valnetia.Skin.Windows.Controls;
using System.Windows;
using System.Windows.Controls;

namespace Valnetia.Pages.Stock
{
    /// <summary>
    /// StockOutCancelConfirmDialog.xaml 的交互逻辑
    /// </summary>
    public partial class StockOutCancelConfirmDialog : Border
    {
        private readonly StockOutOrderInfoDialog stockOutOrderInfoDialog;

        public StockOutCancelConfirmDialog(StockOutOrderInfoDialog stockOutOrderInfoDialog)
        {
            InitializeComponent();
            this.stockOutOrderInfoDialog = stockOutOrderInfoDialog;
        }

        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");

            this.stockOutOrderInfoDialog.CancelStockOutOrder();
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
