/*
 * Shows the details of one collect order and lets the user edit, delete, print it or copy its
 * serial number. LoadOrder clears the view model, fetches the order on a background task, then
 * fills the header fields and item rows back on the calling synchronization context.
 * RefreshPurchaser runs on Loaded and overlays buyer details kept in LocalSession. The edit and
 * delete buttons forward the order id to whichever owner object was passed to the constructor.
 * Every close path hides the shared "MainDialogHost".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.PurchaseSale.Collect;
using Action = Valnetia.SDK.Future.Action;

namespace Valnetia.Pages.PurchaseSale.Collect
{
    /// <summary>
    /// 收购开单信息详情对话框，用于根据传入的订单参数展示对应信息
    /// </summary>
    public partial class CollectOrderInfoDialog : Border
    {
        /// <summary>
        /// Owner that opened this dialog; the edit and delete handlers test its runtime type to
        /// decide which owner method receives the order id.
        /// </summary>
        readonly object own;
        public CollectOrderInfoDialog(object own)
        {
            this.own = own;
            InitializeComponent();
        }

        //将本地保存的买家信息刷新到订单上，若买家信息被修改时有用
        public void RefreshPurchaser()
        {
            CollectOrderInfoViewModel dataContext = (CollectOrderInfoViewModel) this.DataContext;
            // A null or whitespace company name becomes an empty string; the contact, phone and
            // address values are copied as they are, null included.
            dataContext.CompanyName = string.IsNullOrWhiteSpace(LocalSession.CompanyName) ? string.Empty : LocalSession.CompanyName;
            dataContext.ContactName = LocalSession.CompanyContact;
            dataContext.ContactPhone = LocalSession.CompanyPhone;
            dataContext.FullAddress = LocalSession.CompanyDetailAddress;
        }

        /// <summary>
        /// 加载订单
        /// </summary>
        public void LoadOrder(string orderId)
        {
            CollectOrderInfoViewModel cie = this.DataContext as CollectOrderInfoViewModel;
            // Reset runs first and OrderId is set before the fetch, so the dialog shows the
            // requested id even if the fetch fails.
            cie.Reset();
            cie.OrderId = orderId;

            // The service call runs on the thread pool so the UI stays responsive while the busy
            // indicator is visible.
            Task<BizVo<ExchangeCollectOrderVo>> task = Task.Run(() =>
            {
                return GBiz.ExchangeCollectOrderService.GetOrderDetail(orderId);
            });
            BusyIndicator.Show(null, null);
            // TaskScheduler.FromCurrentSynchronizationContext makes this continuation run on the
            // caller's context, so LoadOrder must be called from the UI thread for the view-model
            // updates to happen there.
            task.ContinueWith(task1 =>
                {
                    BusyIndicator.Hide(null);
                    if (task1.IsCompleted)
                    {
                        BizVo<ExchangeCollectOrderVo> biz = task1.Result;
                        // When Flag is false the result is handed to UIHelper.HandleRemoteResult
                        // and the view model keeps its reset state.
                        if (!biz.Flag)
                        {
                            UIHelper.HandleRemoteResult(biz);
                            return;
                        }
                        ExchangeCollectOrderVo o = biz.Data;
                        cie.OrderId = o.Id;
                        cie.OrderSn = o.Sn;
                        cie.ProductId = o.ProductId;
                        cie.ProductName = o.ProductName;
                        cie.AccountId = o.AccountId;
                        cie.AccountName = o.AccountName;
                        cie.ShipperId = o.ShipperId;
                        cie.ShipperName = o.ShipperName;
                        cie.WorkerName = o.WorkerName;
                        cie.FarmerName = o.FarmerName;
                        cie.FarmerPhone = o.FarmerPhone;
                        cie.FarmerId = o.FarmerId;
                        cie.ClearingMode = Convert.ToString(o.ClearingMode);
                        // Maps the numeric clearing mode to its display name by comparing string
                        // forms; if no DataValue matches, the name is null.
                        cie.ClearingModeName = GBiz.DataConstantService.GetClearModes()
                            .FirstOrDefault(dv => dv.DataValue == Convert.ToString(o.ClearingMode))?.DataName;
                        cie.OrderTime = o.OrderTime;
                        cie.Remark = o.Remark;
                        var items = o.ExchangeOrderItemList;
                        // The list is cleared again before refilling so that rows from an earlier
                        // order cannot remain.
                        cie.CollectInfoItems.Clear();
                        foreach (ExchangeCollectOrderItemVo item in items)
                        {
                            CollectOrderInfoItemViewModel orderItem = new CollectOrderInfoItemViewModel();
                            orderItem.Id = item.Id;
                            orderItem.FeatureId = item.FeatureId;
                            orderItem.FeatureName = item.FeatureName;
                            orderItem.SingleVolume = item.SingleVolume;
                            orderItem.UnitPrice = item.UnitPrice;
                            orderItem.Amount = item.Amount;
                            orderItem.Volume = item.Volume;
                            orderItem.Price = item.Price;
                            orderItem.RemnantVolume = item.RemnantVolume;
                            cie.CollectInfoItems.Add(orderItem);
                        }
                        // Called before the padding rows are added, so it sees only the rows
                        // loaded from the order.
                        cie.RefreshSummary();
                        //添加空行满足固定6行要求
                        for (var b = cie.CollectInfoItems.Count; b < 6; b++)
                        {
                            // Pads the grid to six rows. For example, four items get two blank
                            // rows and seven items get none. DataType = 2 marks these rows, and
                            // blank names keep them empty on screen.
                            CollectOrderInfoItemViewModel orderItem = new CollectOrderInfoItemViewModel() { FeatureName = "", FeatureId = "",DataType = 2};
                            cie.CollectInfoItems.Add(orderItem);
                        }
                    }
                },
                TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Returns at once if the permission check fails. Otherwise it passes the order id to the
        /// first matching owner type and returns. The dialog is hidden only when the owner's
        /// callback reports true, and an owner matching none of these types leaves the click
        /// without effect.
        /// </summary>
        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (!UI.CheckPerms("purchaserSale:collect:delete"))
            {
                return;
            }
            CollectOrderInfoViewModel cv = (CollectOrderInfoViewModel) DataContext;
            if (own is CollectOrderMainPage)
            {
                ((CollectOrderMainPage)own).ShowDeleteDialog(cv.OrderId, null,
                    (orderId, orderItemId, result) =>
                    {
                        if (result)
                        {
                            DialogHost.Hide("MainDialogHost");
                        }
                    });
                return;
            }
            if (own is Remain.RemainShipperExOrderDialog)
            {
                ((Remain.RemainShipperExOrderDialog) own).ShowDeleteDialog(cv.OrderId,1,null,
                    (orderId, orderItemId, result) =>
                    {
                        if (result)
                        {
                            DialogHost.Hide("MainDialogHost");
                        }
                    });
                return;
            }
            if (own is Remain.RemainProductExOrderDialog)
            {
                ((Remain.RemainProductExOrderDialog) own).ShowDeleteDialog(cv.OrderId,1,null,
                    (orderId, orderItemId, result) =>
                    {
                        if (result)
                        {
                            DialogHost.Hide("MainDialogHost");
                        }
                    });
                return;
            }
            if (own is Remain.RemainOrderPage)
            {
                ((Remain.RemainOrderPage) own).ShowDeleteDialog(cv.OrderId,1,null,
                    (orderId, orderItemId, result) =>
                    {
                        if (result)
                        {
                            DialogHost.Hide("MainDialogHost");
                        }
                    });
                return;
            }
            if (own is Manage.Account.AccountOrderRecordDialog)
            {
                ((Manage.Account.AccountOrderRecordDialog)own).ShowCollectDeleteDialog(cv.OrderId, null,
                    (orderId, orderItemId, result) =>
                    {
                        if (result)
                        {
                            DialogHost.Hide("MainDialogHost");
                        }
                    });
                return;
            }
        }

        /// <summary>
        /// After the permission check, the dialog is hidden before the owner type is tested. It
        /// therefore closes even when no branch matches, and the owner can then open its own edit
        /// dialog in the shared host.
        /// </summary>
        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (!UI.CheckPerms("purchaserSale:collect:update"))
            {
                return;
            }
            CollectOrderInfoViewModel cv = (CollectOrderInfoViewModel) DataContext;
            DialogHost.Hide("MainDialogHost");
            if (own is CollectOrderMainPage)
            {
                ((CollectOrderMainPage)own).ShowEditDetailDialog(cv.OrderId);
                return;
            }
            if (own is Remain.RemainShipperExOrderDialog)
            {
                ((Remain.RemainShipperExOrderDialog) own).ShowEditDetailDialog(cv.OrderId,1);
                return;
            }
            if (own is Remain.RemainProductExOrderDialog)
            {
                ((Remain.RemainProductExOrderDialog) own).ShowEditDetailDialog(cv.OrderId,1);
                return;
            }
            if (own is Remain.RemainOrderPage)
            {
                ((Remain.RemainOrderPage) own).ShowEditDetailDialog(cv.OrderId,1);
                return;
            }
            if (own is Manage.Account.AccountOrderRecordDialog)
            {
                ((Manage.Account.AccountOrderRecordDialog) own).ShowCollectEditDetailDialog(cv.OrderId);
                return;
            }
        }

        /// <summary>
        /// Copies the view model into a print object and sends it to the print service off the UI
        /// thread.
        /// </summary>
        private void BtnPrint_OnClick(object sender, RoutedEventArgs e)
        {
            CollectOrderInfoViewModel cv = (CollectOrderInfoViewModel)DataContext;
            ExchangeCollectOrderPrintVo printVo = new ExchangeCollectOrderPrintVo();
            printVo.FarmerName = cv.FarmerName;
            printVo.FarmerPhone = cv.FarmerPhone;
            printVo.ProductName = cv.ProductName;
            printVo.Sn = cv.OrderSn;
            // Convert.ToDateTime parses OrderTime before DateUtils.FormatYmh formats it for
            // printing.
            printVo.OrderTime = DateUtils.FormatYmh(Convert.ToDateTime(cv.OrderTime));
            printVo.Remark = cv.Remark;
            var items = new List<ExchangeCollectOrderItemPrintVo>();
            // CollectInfoItems still holds any padding rows added by LoadOrder, so those blank
            // rows are printed too.
            foreach (CollectOrderInfoItemViewModel v in cv.CollectInfoItems)
            {
                var printItemVo = new ExchangeCollectOrderItemPrintVo();
                printItemVo.FeatureName = v.FeatureName;
                printItemVo.UnitPrice = v.UnitPrice;
                printItemVo.Amount = v.Amount;
                printItemVo.SingleVolume = v.SingleVolume;
                printItemVo.RemnantVolume = v.RemnantVolume;
                printItemVo.Volume = v.Volume;
                printItemVo.Price = v.Price;
                items.Add(printItemVo);
            }

            var itemSum = new ExchangeCollectOrderItemSumPrintVo();
            CollectOrderInfoItemViewModel iv =
                cv.CollectInfoItemSummarys.FirstOrDefault();

            // Only the first summary row is used. If CollectInfoItemSummarys is empty, itemSum
            // stays with its default values.
            if (iv != null)
            {
                itemSum.FeatureName = iv.FeatureName;
                itemSum.UnitPrice = iv.UnitPrice;
                itemSum.Amount = iv.Amount;
                itemSum.SingleVolume = iv.SingleVolume;
                itemSum.RemnantVolume = iv.RemnantVolume;
                itemSum.Volume = iv.Volume;
                itemSum.Price = iv.Price;
            }
            
            printVo.ExchangeOrderItemList = items;
            printVo.ExchangeCollectOrderItemSum = itemSum;

            // The print call runs as a queued work item. A failed result is marshalled back with
            // Dispatcher.Invoke because UIHelper.HandleRemoteResult is called from the UI thread
            // elsewhere in this file.
            FutureUtils.QueueWorkItem(new Action(() =>
            {
                BizVo biz = GBiz.ExchangeCollectOrderService.PrintExchangeCollectOrder(printVo);
                if (!biz.Flag)
                {
                    Dispatcher.Invoke(() => { return UIHelper.HandleRemoteResult(biz); });
                }
            }),WorkItemPriority.Normal);
        }

        private void CollectOrderInfoDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            RefreshPurchaser();
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnCopySn_Click(object sender, RoutedEventArgs e)
        {
            // The button's own content is taken as the text to copy; null content copies nothing.
            var btn = sender as Button;
            if (btn.Content != null)
            {
                Clipboard.SetDataObject(Convert.ToString(btn.Content));
            }

            // The success message is shown whether or not anything was copied.
            Growl.Success("复制成功");
        }
    }
}
