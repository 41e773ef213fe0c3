/*
 * Confirmation shown before a stock-in order is cancelled; the info dialog passed in carries out
 * the cancellation.
 */
using System.Windows;
using System.Windows.Controls;
using Valnetia.Skin.Windows.Controls;

namespace Valnetia.Pages.Stock
{
    /// <summary>
    /// StockInCancelConfirmDialog.xaml 的交互逻辑：撤销入库单前确认
    /// </summary>
    public partial class StockInCancelConfirmDialog : Border
    {
        private readonly StockInOrderInfoDialog stockInOrderInfoDialog;

        public StockInCancelConfirmDialog(StockInOrderInfoDialog stockInOrderInfoDialog)
        {
            InitializeComponent();
            this.stockInOrderInfoDialog = stockInOrderInfoDialog;
        }

        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // The host is hidden first, then CancelStockInOrder runs on the info dialog given to
            // the constructor; Close only hides the host.
            DialogHost.Hide("MainDialogHost");

            this.stockInOrderInfoDialog.CancelStockInOrder();
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
