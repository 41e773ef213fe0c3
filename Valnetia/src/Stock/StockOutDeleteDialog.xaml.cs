/*
 * Confirms deletion of the stock-out order whose Id comes from the DataContext, running the delete
 * service call as a background work item and sending results back to the UI thread. On failure the
 * remote result is shown and the dialog stays open. On success the dialog is hidden, a success
 * message appears and the detail page passed to the constructor is refreshed.
 */
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.Stock;
using System.Windows;
using System.Windows.Controls;

namespace Valnetia.Pages.Stock
{
    /// <summary>
    /// StockOutDeleteDialog.xaml 的交互逻辑
    /// </summary>
    public partial class StockOutDeleteDialog : Border
    {
        private StockOutDetailPage stockOutDetailPage;

        public StockOutDeleteDialog(StockOutDetailPage stockOutDetailPage)
        {
            InitializeComponent();
            this.stockOutDetailPage = stockOutDetailPage;
        }

        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            // The DataContext must be a StockOutOrderDescViewModel. It is read here on the UI
            // thread, before queuing, because WPF elements cannot be accessed from the worker
            // thread.
            var stockInOrderDescViewModel = (this.DataContext as StockOutOrderDescViewModel);

            FutureUtils.QueueWorkItem(() =>
            {
                BizVo remoteResult = GBiz.StockOutOrderService.DeleteStockOutOrder(stockInOrderDescViewModel.Id);

                if (!remoteResult.Flag)
                {
                    // UI work such as showing the error has to go through Dispatcher.Invoke
                    // because this code runs on the worker thread.
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult((BizRemoteVo)remoteResult));
                    return;
                }

                // 放渲染
                this.Dispatcher.Invoke(() =>
                {
                    // The dialog is hidden before the refresh so the updated list shows once the
                    // host closes.
                    DialogHost.Hide("MainDialogHost");
                    Growl.Success("删除成功");
                    this.stockOutDetailPage.RefreshData();
                });
            }, priority: WorkItemPriority.Normal);
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            // Closing discards the dialog without calling the service.
            DialogHost.Hide("MainDialogHost");
        }
    }
}
