/*
 * Dialog body that deletes a sale order or a single order item through the exchange sale order
 * service. LoadOrder must run first to fill the view model held in DataContext. The delete button
 * then calls the service on a high-priority background work item. Success shows a toast, reports
 * true, refreshes the owner and closes the main dialog host. Failure shows the remote result and
 * reports false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Support;
using Valnetia.Pages.Manage.Account;
using Valnetia.Pages.PurchaseSale.Remain;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.PurchaseSale.Sale;

namespace Valnetia.Pages.PurchaseSale.Sale
{
    /// <summary>
    /// SaleOrderDeleteDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SaleOrderDeleteDialog : Border
    {
        private readonly object own;

        /// <summary>
        /// Optional callback that receives the order id, the item id and whether the deletion
        /// succeeded. It is always invoked on the UI thread.
        /// </summary>
        public Action<string, string, bool> OnPostDeleteAction;

        public SaleOrderDeleteDialog(object own)
        {
            this.own = own;
            InitializeComponent();
        }

        public void LoadOrder(string orderId, string orderItemId)
        {
            var saleOrderDeleteViewModel = DataContext as SaleOrderDeleteViewModel;
            saleOrderDeleteViewModel.OrderId = orderId;
            saleOrderDeleteViewModel.OrderItemId = orderItemId;
        }

        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            var saleOrderDeleteViewModel = DataContext as SaleOrderDeleteViewModel;


            // The service calls run off the UI thread, so every UI update below goes through
            // Dispatcher.Invoke.
            FutureUtils.QueueWorkItem(() =>
            {
                // A null, empty or whitespace item id deletes the entire order; any other value
                // deletes only that item.
                var bizVo = string.IsNullOrWhiteSpace(saleOrderDeleteViewModel.OrderItemId) ?
                         GBiz.ExchangeSaleOrderService.RemoveSaleOrder(saleOrderDeleteViewModel.OrderId)
                        : GBiz.ExchangeSaleOrderService.RemoveSaleOrderItem(saleOrderDeleteViewModel.OrderId, saleOrderDeleteViewModel.OrderItemId);

                if (!bizVo.Flag)
                {
                    Dispatcher.Invoke(() =>
                    {
                        UIHelper.HandleRemoteResult(bizVo);
                        this.OnPostDeleteAction?.Invoke(saleOrderDeleteViewModel.OrderId, saleOrderDeleteViewModel.OrderItemId, false);
                    });
                    // The dialog remains open on failure, because Hide is reached only on the
                    // success path.
                    return;
                }


                Dispatcher.Invoke(() =>
                {
                    Growl.Success("删除成功");

                    OnPostDeleteAction?.Invoke(saleOrderDeleteViewModel.OrderId, saleOrderDeleteViewModel.OrderItemId, true);

                    // Owners of any type not listed here get no refresh.
                    switch (own)
                    {
                        case SaleOrderMainPage sop:
                            sop.RefreshData();
                            break;
                        case RemainShipperExOrderDialog rsc:
                            rsc.RefreshData();
                            break;
                        case RemainProductExOrderDialog rpc:
                            rpc.RefreshData();
                            break;
                        case RemainOrderPage rop:
                            rop.RefreshData();
                            break;
                        case AccountOrderRecordDialog aord:
                            aord.RefreshData();
                            break;
                    }

                    DialogHost.Hide("MainDialogHost");
                });
            }, WorkItemPriority.High);
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
