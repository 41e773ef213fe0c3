/*
 * Shows one stock-in order in a dialog and lets the user cancel it, print it or copy its number.
 * Load resets the StockInOrderInfoViewModel in the DataContext, fetches the order on a background
 * work item, and copies it into that view model on the UI thread through Dispatcher.Invoke. Cancel
 * and print read their input back from the same view model, so they depend on Load having run
 * first. Each remote call passes a failed result to UIHelper.HandleRemoteResult and stops there.
 * After a successful cancel, the owner given to the constructor decides which page or dialog is
 * refreshed.
 */
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.Stock;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Valnetia.Pages.Manage.Account;

namespace Valnetia.Pages.Stock
{
    /// <summary>
    /// StockInOrderInfoDialog.xaml 的交互逻辑
    /// </summary>
    public partial class StockInOrderInfoDialog : Border
    {
        // 取消订单确认框
        private StockInCancelConfirmDialog stockInCancelConfirmDialog;

        // 拥有者
        private object own;

        /// <summary>
        /// Leaves the owner null, so a successful cancel refreshes nothing.
        /// </summary>
        public StockInOrderInfoDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Keeps the caller as owner; CancelStockInOrder refreshes it only when it is a
        /// StockInDetailPage or an AccountOrderRecordDialog.
        /// </summary>
        public StockInOrderInfoDialog(object own)
        {
            InitializeComponent();
            this.own = own;
        }

        /// <summary>
        /// Hides the shared main dialog host, the same call a successful cancel makes.
        /// </summary>
        private void BtnExit_Click(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        /// <summary>
        /// Reset runs before the fetch so fields from the previous order do not stay on screen
        /// while the request is running. If the service succeeds but returns no data, the dialog
        /// stays in that reset state with only Id set.
        /// </summary>
        public void Load(string orderId)
        {
            StockInOrderInfoViewModel viewModel = DataContext as StockInOrderInfoViewModel;
            // 重置页面
            viewModel.Reset();
            viewModel.Id = orderId;

            FutureUtils.QueueWorkItem(() =>
            {
                // 后台获取此入库单订单
                BizVo<StockInOrderVo> vo = GBiz.StockInOrderService.GetStockInOrder(orderId);
                // A failed result is sent to the UI thread for HandleRemoteResult, and no view
                // model field is changed.
                if (!vo.Flag)
                {
                    Dispatcher.Invoke(() => { return UIHelper.HandleRemoteResult(vo); });
                    return;
                }

                // 操作成功
                StockInOrderVo stockInOrderVo = vo.Data;
                if (stockInOrderVo != null)
                {
                    // The view model is the dialog's DataContext, so it is updated on the UI
                    // thread rather than on the worker.
                    Dispatcher.Invoke(() =>
                    {
                        viewModel.Id = stockInOrderVo.Id;
                        viewModel.StockId = stockInOrderVo.StockId;
                        viewModel.Sn = stockInOrderVo.Sn;
                        viewModel.StockId = stockInOrderVo.StockId;
                        viewModel.StockName = stockInOrderVo.StockName;
                        viewModel.StockCustomerId = stockInOrderVo.StockCustomerId;
                        viewModel.StockCustomerName = stockInOrderVo.StockCustomerName;
                        viewModel.StockCustomerPhone = stockInOrderVo.StockCustomerPhone;
                        viewModel.OrderTime = stockInOrderVo.OrderTime;
                        viewModel.AccountId = stockInOrderVo.Id;
                        viewModel.AccountName = stockInOrderVo.AccountName;
                        viewModel.Source = stockInOrderVo.Source;
                        viewModel.Remark = stockInOrderVo.Remark;
                        viewModel.OtherPrice = stockInOrderVo.OtherPrice;
                        viewModel.WorkerId = stockInOrderVo.WorkerId;
                        viewModel.WorkerName = stockInOrderVo.WorkerName;

                        List<StockInOrderItemVo> stockInOrderItemList = stockInOrderVo.StockInOrderItemList;
                        // Rows are numbered from 1 in the order the server returns them, stored as
                        // text: three items get "1", "2" and "3". Clearing first keeps rows from
                        // an earlier order from piling up.
                        int sequence = 1;
                        viewModel.StockInOrderInfoItems.Clear();
                        foreach (StockInOrderItemVo stockInOrderItemVo in stockInOrderItemList)
                        {
                            StockInOrderInfoItemViewModel stockInOrderInfoItemViewModel = new StockInOrderInfoItemViewModel();
                            stockInOrderInfoItemViewModel.Sequence = Convert.ToString(sequence++);

                            stockInOrderInfoItemViewModel.Id = stockInOrderItemVo.Id;
                            stockInOrderInfoItemViewModel.ProductId = stockInOrderItemVo.ProductId;
                            stockInOrderInfoItemViewModel.ProductName = stockInOrderItemVo.ProductName;
                            stockInOrderInfoItemViewModel.ProductFeatureId = stockInOrderItemVo.ProductFeatureId;
                            stockInOrderInfoItemViewModel.ProductFeatureName = stockInOrderItemVo.ProductFeatureName;
                            stockInOrderInfoItemViewModel.Amount = stockInOrderItemVo.Amount;
                            stockInOrderInfoItemViewModel.SingleVolume = stockInOrderItemVo.SingleVolume;
                            stockInOrderInfoItemViewModel.Volume = stockInOrderItemVo.Volume;

                            // Each row's tonnage is derived from that row's volume through
                            // CalcUtils.Tonnage.
                            stockInOrderInfoItemViewModel.Tunnage = CalcUtils.Tonnage(stockInOrderItemVo.Volume);
                            viewModel.StockInOrderInfoItems.Add(stockInOrderInfoItemViewModel);
                        }

                        // 获取数据设置汇总
                        StockInSummaryProductItemViewModel summaryProductItemViewModel = viewModel.SumStockInOrderInfoItems.FirstOrDefault();
                        if (summaryProductItemViewModel != null)
                        {
                            // Total volume falls back to 0 when the sum has no value, and the same
                            // figure is passed to CalcUtils.Tonnage; both are turned into text
                            // with a unit suffix appended.
                            var memVolume = viewModel.StockInOrderInfoItems.Sum(x => x.Volume);
                            summaryProductItemViewModel.Amount = viewModel.StockInOrderInfoItems.Sum(x => x.Amount);
                            summaryProductItemViewModel.Volume = Convert.ToString(memVolume.HasValue ? memVolume.Value : 0) + "斤";
                            summaryProductItemViewModel.Tonnage = Convert.ToString(CalcUtils.Tonnage(memVolume.HasValue ? memVolume.Value : 0)) + "吨";
                        }
                    });
                }
            }, WorkItemPriority.Normal);
        }

        private void BtnOrderCancel_Click(object sender, RoutedEventArgs e)
        {
            // Without the "stock:in:cancel" permission the click does nothing more.
            if (!UI.CheckPerms("stock:in:cancel"))
                return;

            // 先弹出确认框
            if (stockInCancelConfirmDialog == null)
            {
                stockInCancelConfirmDialog = new StockInCancelConfirmDialog(this);
            }
            DialogHost.Show(stockInCancelConfirmDialog);
        }

        /// <summary>
        /// Uses the Id currently in the view model, so it targets the order last passed to Load. On
        /// success it closes the main dialog host, shows a success toast and then refreshes the
        /// owner. The StockInDetailPage check comes first and returns, so at most one owner is
        /// refreshed.
        /// </summary>
        public void CancelStockInOrder()
        {
            StockInOrderInfoViewModel viewModel = DataContext as StockInOrderInfoViewModel;
            FutureUtils.QueueWorkItem(() =>
            {
                // 后台取消订单
                BizVo vo = GBiz.StockInOrderService.CancelStockInOrder(viewModel.Id);
                if (!vo.Flag)
                {
                    Dispatcher.Invoke(() => { return UIHelper.HandleRemoteResult(vo); });
                    return;
                }

                Dispatcher.Invoke(() =>
                {
                    DialogHost.Hide("MainDialogHost");
                    Growl.Success("撤销成功");

                    // 重新加载页面
                    StockInDetailPage pInStockDetailPage = own as StockInDetailPage;
                    if (pInStockDetailPage != null)
                    {
                        pInStockDetailPage.RefreshData();
                        return;
                    }

                    // 或者刷新会计详情的
                    AccountOrderRecordDialog aaccountOrderRecordDialog = own as AccountOrderRecordDialog;
                    if (aaccountOrderRecordDialog != null)
                    {
                        aaccountOrderRecordDialog.RefreshData();
                    }
                });
            }, WorkItemPriority.Normal);
        }

        private void BtnPrinter_OnClick(object sender, RoutedEventArgs e)
        {
            // Print data is gathered from the view model on the UI thread before queuing, so the
            // worker only handles the finished print object.
            StockInOrderInfoViewModel viewModel = DataContext as StockInOrderInfoViewModel;
            StockInOrderPrintVo stockInOrderPrintVo = new StockInOrderPrintVo();
            {
                stockInOrderPrintVo.StockCustomerName = viewModel.StockCustomerName;
                stockInOrderPrintVo.StockCustomerPhone = viewModel.StockCustomerPhone;
                stockInOrderPrintVo.StockName = viewModel.StockName;
                stockInOrderPrintVo.Sn = viewModel.Sn;
                stockInOrderPrintVo.OrderTime = viewModel.OrderTime;
                stockInOrderPrintVo.Remark = viewModel.Remark;
                stockInOrderPrintVo.OtherPrice = viewModel.OtherPrice;

                var orderInItems = new List<StockInOrderItemPrintVo>();
                foreach (StockInOrderInfoItemViewModel item in viewModel.StockInOrderInfoItems)
                {
                    // Rows without a ProductFeatureId are left off the printout; a missing amount,
                    // volume or single volume prints as 0.
                    if (!string.IsNullOrWhiteSpace(item.ProductFeatureId))
                    {
                        var ioPrintVo = new StockInOrderItemPrintVo();
                        ioPrintVo.ProductName = item.ProductName;
                        ioPrintVo.ProductFeatureName = item.ProductFeatureName;
                        ioPrintVo.SingleVolume = item.SingleVolume.GetValueOrDefault();
                        ioPrintVo.Amount = item.Amount.GetValueOrDefault();
                        ioPrintVo.Volume = item.Volume.GetValueOrDefault();

                        orderInItems.Add(ioPrintVo);
                    }
                }

                var itemSumPrint = new StockInOrderItemPrintSumVo();
                // Totals use the same filter as the printed rows, but FeatureCount counts distinct
                // feature ids: rows with ids A, A and B print three lines with FeatureCount 2.
                // Null amounts and volumes are skipped in the sums.
                var FeatureCount = viewModel.StockInOrderInfoItems.Where(x => !string.IsNullOrWhiteSpace(x.ProductFeatureId)).Select(x => x.ProductFeatureId).Distinct().Count();
                var TotalVolume = viewModel.StockInOrderInfoItems.Where(x => !string.IsNullOrWhiteSpace(x.ProductFeatureId) && x.Volume.HasValue).Sum(x => x.Volume.Value);
                var TotalAmount = viewModel.StockInOrderInfoItems.Where(x => !string.IsNullOrWhiteSpace(x.ProductFeatureId) && x.Amount.HasValue).Sum(x => x.Amount.Value);

                itemSumPrint.FeatureCount = FeatureCount;
                itemSumPrint.TotalAmount = TotalAmount;
                itemSumPrint.TotalVolume = TotalVolume;

                stockInOrderPrintVo.StockInOrderItemList = orderInItems;
                stockInOrderPrintVo.StockInOrderItemPrintSum = itemSumPrint;
            }

            // The print service call runs on a background work item so the dialog is not blocked
            // while printing.
            FutureUtils.QueueWorkItem(() =>
            {
                // 后台打印
                BizVo vo = GBiz.StockInOrderService.PrintStockInOrder(stockInOrderPrintVo);
                // A successful print shows nothing; only failures are reported.
                if (!vo.Flag)
                {
                    Dispatcher.Invoke(() => { return UIHelper.HandleRemoteResult(vo); });
                    return;
                }
            }, WorkItemPriority.Normal);
        }

        /// <summary>
        /// Runs on every Loaded event, so the company details match LocalSession at the moment the
        /// dialog is shown.
        /// </summary>
        private void StockInOrderInfoDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            StockInOrderInfoViewModel viewModel = DataContext as StockInOrderInfoViewModel;
            viewModel.CompanyName = LocalSession.CompanyName;
            viewModel.CompanyAddress = LocalSession.CompanyDetailAddress;
            viewModel.CompanyPhone = LocalSession.CompanyPhone;
        }

        private void BtnCopySn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                StockInOrderInfoViewModel viewModel = DataContext as StockInOrderInfoViewModel;
                // SetDataObject throws if Sn is null or the clipboard cannot be opened; any
                // exception shows the failure toast and returns before the success toast.
                Clipboard.SetDataObject(viewModel.Sn);
            }
            catch (Exception)
            {
                Growl.Error("复制失败");
                return;
            }
            Growl.Success("复制成功");
        }
    }
}
