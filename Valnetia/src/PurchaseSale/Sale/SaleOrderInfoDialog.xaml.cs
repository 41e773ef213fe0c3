/*
 * Shows one sale order's details in a bordered dialog whose DataContext is a
 * SaleOrderInfoViewModel. LoadOrder clears that view model, fetches the order on a worker thread,
 * then fills the header fields and item rows back on the UI thread. The object passed to the
 * constructor decides which page or dialog performs delete and edit. Delete and edit first check a
 * permission string, then forward the order id to that object. Printing copies the view model into
 * print value objects and sends them on a high-priority work item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SeldaTro.Model.Entity;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.Pages.Manage.Account;
using Valnetia.Pages.PurchaseSale.Remain;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.Manage.Account;
using Valnetia.ViewModels.PurchaseSale.Remain;
using Valnetia.ViewModels.PurchaseSale.Sale;

namespace Valnetia.Pages.PurchaseSale.Sale
{
    /// <summary>
    /// 销售订单信息弹框
    /// </summary>
    public partial class SaleOrderInfoDialog : Border
    {
        /// <summary>
        /// The object that opened this dialog, kept as object so it can be any of several page or
        /// dialog types; the delete and edit handlers test it against each type in turn, and if it
        /// matches none, delete does nothing.
        /// </summary>
        private readonly object own;

        public SaleOrderInfoDialog(object saleOrderMainPage)
        {
            this.own = saleOrderMainPage;
            InitializeComponent();
        }

        /// <summary>
        /// 显示时更新业务员
        /// </summary>
        private void SaleOrderInfoDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded runs each time the dialog enters the visual tree, so the company block is
            // reread from LocalSession on every showing rather than only once at construction.
            RefreshPurchaser();
        }

        /// <summary>
        /// 刷新业务员显示
        /// </summary>
        public void RefreshPurchaser()
        {
            // The as cast yields null if DataContext is not a SaleOrderInfoViewModel, and the next
            // line would then throw; the view model must be set before Loaded fires.
            SaleOrderInfoViewModel viewModel = this.DataContext as SaleOrderInfoViewModel;
            // A null or whitespace company name becomes an empty string; the contact, phone and
            // address are copied as they are, nulls included.
            viewModel.CompanyName = string.IsNullOrWhiteSpace(LocalSession.CompanyName) ? string.Empty : LocalSession.CompanyName;
            viewModel.ContactName = LocalSession.CompanyContact;
            viewModel.ContactPhone = LocalSession.CompanyPhone;
            viewModel.FullAddress = LocalSession.CompanyDetailAddress;
        }

        /// <summary>
        /// 加载信息
        /// </summary>
        public void LoadOrder(string orderId)
        {
            SaleOrderInfoViewModel viewModel = this.DataContext as SaleOrderInfoViewModel;
            // Reset runs first so fields from a previously shown order are cleared while the fetch
            // runs; OrderId is set at once so delete and edit already carry the right id.
            viewModel.Reset();
            viewModel.OrderId = orderId;

            // The remote call runs off the UI thread; the continuation is scheduled with
            // FromCurrentSynchronizationContext so it can touch bound properties, which requires
            // LoadOrder to be called from the UI thread.
            System.Threading.Tasks.Task.Run(() =>
            {
                return GBiz.ExchangeSaleOrderService.GetOrderDetail(orderId);
            }).ContinueWith(task =>
            {
                if (task.IsCompleted)
                {
                    BizVo<ExchangeSaleOrderVo> vo = task.Result;
                    // When Flag is false the failure goes to UIHelper.HandleRemoteResult and the
                    // view model keeps its reset state apart from OrderId.
                    if (!vo.Flag)
                    {
                        UIHelper.HandleRemoteResult(vo);
                        return;
                    }

                    ExchangeSaleOrderVo order = vo.Data;
                    viewModel.OrderId = order.Id;
                    viewModel.OrderSn = order.Sn;
                    viewModel.ProductId = order.ProductId;
                    viewModel.ProductName = order.ProductName;
                    viewModel.AccountId = order.AccountId;
                    viewModel.AccountName = order.AccountName;
                    viewModel.ShipperId = order.ShipperId;
                    viewModel.ShipperName = order.ShipperName;
                    viewModel.WorkerName = order.WorkerName;
                    viewModel.BuyerName = order.BuyerName;
                    viewModel.BuyerPhone = order.BuyerPhone;
                    viewModel.BuyerId = order.BuyerId;
                    // ClearingMode is stored as a string because the clear-mode list is matched on
                    // its string DataValue.
                    viewModel.ClearingMode = Convert.ToString(order.ClearingMode);
                    // If no clear mode matches, the null-conditional leaves ClearingModeName null
                    // instead of throwing.
                    viewModel.ClearingModeName = GBiz.DataConstantService.GetClearModes().FirstOrDefault(dv => dv.DataValue == Convert.ToString(order.ClearingMode))?.DataName;
                    viewModel.OrderTime = order.OrderTime;
                    viewModel.Remark = order.Remark;

                    List<ExchangeSaleOrderItemVo> purchaseOrderItemList = order.ExchangeOrderItemList;
                    // Cleared before adding so that loading a second order does not append to the
                    // rows of the first.
                    viewModel.SaleInfoItems.Clear();
                    foreach (var item in purchaseOrderItemList)
                    {
                        SaleOrderInfoItemViewModel itemModel = new SaleOrderInfoItemViewModel
                        {
                            Id = item.Id,
                            FeatureId = item.FeatureId,
                            FeatureName = item.FeatureName,
                            SingleVolume = item.SingleVolume,
                            UnitPrice = item.UnitPrice,
                            Amount = item.Amount,
                            Volume = item.Volume,
                            Price = item.Price,
                            RemnantVolume = item.RemnantVolume
                        };
                        viewModel.SaleInfoItems.Add(itemModel);
                    }
                    // RefreshSummary runs before the blank padding rows are added, so those rows
                    // are not yet in the collection when it runs.
                    viewModel.RefreshSummary();

                    // Pads the table to six rows: with 2 items the loop adds 4 blank rows marked
                    // DataType 2; with 6 or more items it adds none.
                    for (int i = viewModel.SaleInfoItems.Count; i < 6; i++)
                    {
                        SaleOrderInfoItemViewModel itemModel = new SaleOrderInfoItemViewModel {FeatureName = "", FeatureId = "", DataType = 2};
                        viewModel.SaleInfoItems.Add(itemModel);
                    }
                }
            }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// 删除订单
        /// </summary>
        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            // 检查权限
            if (!UI.CheckPerms("purchaserSale:sale:delete"))
            {
                return;
            }

            SaleOrderInfoViewModel viewModel = this.DataContext as SaleOrderInfoViewModel;

            if (own is SaleOrderMainPage)
            {
                SaleOrderMainPage saleOrderMainPage = own as SaleOrderMainPage;
                // The callback hides the main dialog host only when the owner reports true, so a
                // cancelled or failed delete leaves this dialog open.
                saleOrderMainPage.ShowDeleteDialog(viewModel.OrderId, null, (orderId, orderItemId, result) =>
                {
                    if (result)
                    {
                        DialogHost.Hide("MainDialogHost");
                    }
                });
            }
            else if (own is RemainShipperExOrderDialog)
            {
                RemainShipperExOrderDialog shipperOrderDialog = own as RemainShipperExOrderDialog;
                // The Remain owners take an extra argument, passed here as 1; the sale page and
                // account dialog overloads do not.
                shipperOrderDialog.ShowDeleteDialog(viewModel.OrderId, 1, null, (orderId, orderItemId, result) =>
                {
                    if (result)
                    {
                        DialogHost.Hide("MainDialogHost");
                    }
                });
            }
            else if (own is RemainProductExOrderDialog)
            {
                RemainProductExOrderDialog productOrderDialog = own as RemainProductExOrderDialog;
                productOrderDialog.ShowDeleteDialog(viewModel.OrderId, 1, null, (orderId, orderItemId, result) =>
                {
                    if (result)
                    {
                        DialogHost.Hide("MainDialogHost");
                    }
                });
            }
            else if (own is RemainOrderPage)
            {
                RemainOrderPage productOrderDialog = own as RemainOrderPage;
                productOrderDialog.ShowDeleteDialog(viewModel.OrderId, 1, null, (orderId, orderItemId, result) =>
                {
                    if (result)
                    {
                        DialogHost.Hide("MainDialogHost");
                    }
                });
            }
            else if (own is AccountOrderRecordDialog)
            {
                // The account dialog has its own sale-specific delete method rather than a shared
                // ShowDeleteDialog.
                AccountOrderRecordDialog orderDialog = own as AccountOrderRecordDialog;
                orderDialog.ShowSaleDeleteDialog(viewModel.OrderId, null, (orderId, orderItemId, result) =>
                {
                    if (result)
                    {
                        DialogHost.Hide("MainDialogHost");
                    }
                });
            }
        }

        /// <summary>
        /// 编辑订单
        /// </summary>
        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            // 检查权限
            if (!UI.CheckPerms("purchaserSale:sale:update"))
            {
                return;
            }

            SaleOrderInfoViewModel viewModel = this.DataContext as SaleOrderInfoViewModel;

            // The host is hidden before the owner checks, so this dialog closes even when own
            // matches none of the types and nothing opens afterwards.
            DialogHost.Hide("MainDialogHost");

            if (own is SaleOrderMainPage)
            {
                SaleOrderMainPage saleOrderMainPage = own as SaleOrderMainPage;
                saleOrderMainPage.ShowEditDetailDialog(viewModel.OrderId);
            }
            else if (own is RemainShipperExOrderDialog)
            {
                RemainShipperExOrderDialog shipperOrderDialog = own as RemainShipperExOrderDialog;
                // Edit passes 2 where delete passes 1 to the same Remain owners.
                shipperOrderDialog.ShowEditDetailDialog(viewModel.OrderId, 2);
            }
            else if (own is RemainProductExOrderDialog)
            {
                RemainProductExOrderDialog productOrderDialog = own as RemainProductExOrderDialog;
                productOrderDialog.ShowEditDetailDialog(viewModel.OrderId, 2);
            }
            else if (own is RemainOrderPage)
            {
                RemainOrderPage productOrderDialog = own as RemainOrderPage;
                productOrderDialog.ShowEditDetailDialog(viewModel.OrderId, 2);
            }
            else if (own is AccountOrderRecordDialog)
            {
                AccountOrderRecordDialog orderDialog = own as AccountOrderRecordDialog;
                orderDialog.ShowSaleEditDetailDialog(viewModel.OrderId);
            }
        }

        /// <summary>
        /// 打印
        /// </summary>
        private void BtnPrint_OnClick(object sender, RoutedEventArgs e)
        {
            // 数据准备
            SaleOrderInfoViewModel viewModel = this.DataContext as SaleOrderInfoViewModel;
            ExchangeSaleOrderPrintVo vo = new ExchangeSaleOrderPrintVo();
            vo.BuyerName = viewModel.BuyerName;
            vo.BuyerPhone = viewModel.BuyerPhone;
            vo.ProductName = viewModel.ProductName;
            vo.Sn = viewModel.OrderSn;
            // OrderTime is converted to DateTime before DateUtils.FormatYmh formats it for the
            // print record.
            vo.OrderTime = DateUtils.FormatYmh(Convert.ToDateTime(viewModel.OrderTime));
            vo.Remark = viewModel.Remark;
            List<ExchangeSaleOrderItemPrintVo> exchangeOrderItemList = new List<ExchangeSaleOrderItemPrintVo>();
            // Every row in SaleInfoItems is copied, including the blank padding rows added by
            // LoadOrder.
            foreach (SaleOrderInfoItemViewModel item in viewModel.SaleInfoItems)
            {
                ExchangeSaleOrderItemPrintVo itemVo = new ExchangeSaleOrderItemPrintVo();
                itemVo.FeatureName = item.FeatureName;
                itemVo.UnitPrice = item.UnitPrice;
                itemVo.Amount = item.Amount;
                itemVo.SingleVolume = item.SingleVolume;
                itemVo.RemnantVolume = item.RemnantVolume;
                itemVo.Volume = item.Volume;
                itemVo.Price = item.Price;
                exchangeOrderItemList.Add(itemVo);
            }

            ExchangeSaleOrderItemSumPrintVo summaryVo = new ExchangeSaleOrderItemSumPrintVo();
            // Only the first summary row is printed; with no summary row, summaryVo keeps its
            // default property values.
            SaleOrderInfoItemViewModel summaryModel = viewModel.SaleInfoItemSummarys.FirstOrDefault();
            if (summaryModel != null)
            {
                summaryVo.FeatureName = summaryModel.FeatureName;
                summaryVo.UnitPrice = summaryModel.UnitPrice;
                summaryVo.Amount = summaryModel.Amount;
                summaryVo.SingleVolume = summaryModel.SingleVolume;
                summaryVo.RemnantVolume = summaryModel.RemnantVolume;
                summaryVo.Volume = summaryModel.Volume;
                summaryVo.Price = summaryModel.Price;
            }

            vo.ExchangeOrderItemList = exchangeOrderItemList;
            vo.ExchangeSaleOrderItemSum = summaryVo;

            // The print request runs as a Highest-priority work item so the UI stays responsive;
            // success produces no message.
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo result = GBiz.ExchangeSaleOrderService.PrintExchangeSaleOrder(vo);
                if (!result.Flag)
                {
                    // A failure is marshalled back to the UI thread through Dispatcher.Invoke,
                    // which blocks the worker until the handler returns.
                    this.Dispatcher.Invoke(() =>
                    {
                        return UIHelper.HandleRemoteResult(result);
                    });
                }
            }, SDK.Future.WorkItemPriority.Highest);
        }

        /// <summary>
        /// 关闭
        /// </summary>
        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            // Closing hides the whole host named MainDialogHost, the same host the delete and edit
            // paths hide.
            DialogHost.Hide("MainDialogHost");
        }

        /// <summary>
        /// 复制单号
        /// </summary>
        private void BtnCopySn_Click(object sender, RoutedEventArgs e)
        {
            // The order number is read from the clicked button's Content, so the handler must be
            // attached to a Button.
            Button btn = sender as Button;
            if (btn.Content != null)
            {
                Clipboard.SetDataObject(Convert.ToString(btn.Content));
            }
            // The success notice is shown whether or not the clipboard was written.
            Growl.Success("复制成功");
        }
    }
}
