/*
 * Shows an account's log records for a chosen account and date range, with a paged list and a
 * summary of counts and amounts. On load, the date range is set to today at both ends and the
 * account list is fetched. The account stored by PrepareOrderAccount is then selected and
 * RefreshData runs. RefreshData resets to page 1 and queues two background work items, one for the
 * page rows and one for the summary. Scrolling to the bottom appends later pages through
 * RefreshPageData, gated by canNextRefreshPage. Row buttons and the public Show methods open child
 * dialogs, each created once and then reused.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SeldaTro.Model.Entity;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.Pages.PurchaseSale.Collect;
using Valnetia.Pages.PurchaseSale.Sale;
using Valnetia.Pages.Setting;
using Valnetia.Pages.Stock;
using Valnetia.SDK.Future;
using Valnetia.Skin.Helper;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Manage.Account;
namespace Valnetia.Pages.Manage.Account{
    /// <summary>
    /// AccountOrderRecordDialog.xaml 的交互逻辑
    /// </summary>
    public partial class AccountOrderRecordDialog : Border
    {

        /// <summary>
        /// Each child dialog field below stays null until first needed, is then created once with
        /// this dialog passed as its owner, and is reused on every later call.
        /// </summary>
        private CollectOrderDetailEditDialog _collectOrderDetailEditDialog;

        private CollectOrderDeleteDialog _collectOrderDeleteDialog;
        
        private SaleOrderDetailEditDialog _saleOrderDetailEditDialog;
         
        private SaleOrderDeleteDialog _saleOrderDeleteDialog;

        private CollectOrderInfoDialog _collectOrderInfoDialog;

        private SaleOrderInfoDialog _saleOrderInfoDialog;

        private StockInOrderInfoDialog _stockInOrderInfoDialog;
        private StockOutOrderInfoDialog _stockOutOrderInfoDialog;
        private readonly AccountMainPage accountMainPage;
        /// <summary>
        /// Holds the ScrollViewer found inside DgOrderRecord; GetDataGridScrollViewer fills it on
        /// first use.
        /// </summary>
        private ScrollViewer dataGridScrollViewer;
        /// <summary>
        /// Decides whether reaching the bottom may request another page. RefreshData sets it to
        /// true, RefreshPageData sets it to false while a request is running, and it stays false
        /// after an empty page.
        /// </summary>
        private bool canNextRefreshPage = true;
        /// <summary>
        /// Account selected when the dialog loads; it stays "-1" unless PrepareOrderAccount is
        /// called before Loaded fires.
        /// </summary>
        private string searchAccountId = "-1";
        public AccountOrderRecordDialog(AccountMainPage accountMainPage)
        {
            InitializeComponent();
            this.accountMainPage = accountMainPage;
        }

        /// <summary>
        /// Searches the visual tree only while the cache is null, so later scroll-to-top calls
        /// reuse the first result.
        /// </summary>
        private ScrollViewer GetDataGridScrollViewer()
        {
            if (dataGridScrollViewer == null)
            {
                dataGridScrollViewer = DgOrderRecord.GetChild<ScrollViewer>();
            }
            return dataGridScrollViewer;
        }


        /// <summary>
        /// Fills the account list on a background work item, then switches to the UI thread to
        /// rebuild AccountCollection. AccountId is assigned only after the collection is rebuilt,
        /// and RefreshData runs last so the first query uses that account. If the service result
        /// has Flag false, nothing is selected or loaded.
        /// </summary>
        private void AccountOrderLogDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            var dataContext = this.DataContext as AccountOrderRecordViewModel;
            var now = DateUtils.ToDay();
            dataContext.StartDateTime = now;
            dataContext.EndDateTime = now;
            
            FutureUtils.QueueWorkItem(new Valnetia.SDK.Future.Action(() =>
            {
                var bizVo = GBiz.AccountService.GetSimpleList(-1);
                if (bizVo.Flag)
                {
                    List<AccountVo> accountVoList = bizVo.Data;
                    Dispatcher.Invoke(() =>
                    {
                        dataContext.AccountCollection.Clear();
                        foreach (var accountVo in accountVoList)
                        {
                            var viewModel = new AccountViewModel();
                            viewModel.Id = accountVo.Id;
                            viewModel.Name = accountVo.Name;
                            dataContext.AccountCollection.Add(viewModel);
                        }

                        dataContext.AccountId = searchAccountId;
                        RefreshData();
                    });
                }
            }));
        }

        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            RefreshData();
        }


        /// <summary>
        /// Only stores the id; it is applied the next time the Loaded handler runs.
        /// </summary>
        public void PrepareOrderAccount(string accountId)
        {
            searchAccountId = accountId;
        }

        #region 刷新账户流水数据

        /// <summary>
        /// Reads every filter value from the view model on the UI thread before queuing work, so
        /// the background lambdas use fixed copies. Unset dates are passed as null, and set dates
        /// are formatted as yyyy-MM-dd. For example, a start date with no end date sends a
        /// formatted sTime and a null eTime. PageIndex is reset to 1 and the paging gate is
        /// reopened.
        /// </summary>
        public void RefreshData()
        {
            var vm = DataContext as AccountOrderRecordViewModel;
            canNextRefreshPage = true;
            var accountId = vm.AccountId;
            string sTime = null;
            string eTime = null;
            var pageIndex = vm.PageIndex = 1;
            var pageSize = vm.PageSize;
            if (vm.StartDateTime.HasValue)
                sTime = DateUtils.Format(vm.StartDateTime.Value, "yyyy-MM-dd");
            if (vm.EndDateTime.HasValue)
                eTime = DateUtils.Format(vm.EndDateTime.Value, "yyyy-MM-dd");

            // The page work item clears the rows even when the call fails, adds rows only on
            // success, and always scrolls back to the top. It returns its result so the summary
            // work item can report a page failure.
            var mainWir = FutureUtils.QueueWorkItem(state =>
            {
                var mainBizVo = GBiz.AccountOrderLogService.GetAllPage(accountId, sTime, eTime, pageIndex, pageSize);
                Dispatcher.Invoke((() => { vm.AccountOrderLogCollection.Clear(); }));
                if (mainBizVo.Flag)
                {
                    var vos = mainBizVo.Data;
                    Dispatcher.Invoke((() =>
                    {
                        foreach (AccountOrderLogVo vo in vos)
                        {
                            AccountOrderLogViewModel viewModel = new AccountOrderLogViewModel();
                            viewModel.Id = vo.Id;
                            viewModel.AccountName = vo.AccountName;
                            viewModel.AccountId = vo.AccountId;
                            viewModel.AccountOriginPrice = vo.AccountOriginPrice;
                            viewModel.Description = vo.Description;
                            viewModel.Remark = vo.Remark;
                            viewModel.Price = vo.Price;
                            viewModel.DataId = vo.DataId;
                            viewModel.DataNo = vo.DataNo;
                            viewModel.DataType = vo.DataType;
                            viewModel.OrderTypeCode = vo.OrderTypeCode;
                            viewModel.OrderTypeName = vo.OrderTypeName;
                            viewModel.AddTime = vo.AddTime;
                            viewModel.AccumulatePrice = vo.AccumulatePrice;
                            vm.AccountOrderLogCollection.Add(viewModel);
                        }
                    }));
                }
                Dispatcher.Invoke(() => { GetDataGridScrollViewer().ScrollToTop(); });
                return mainBizVo;
            });

            // The busy indicator stays visible until the summary work item has both its own result
            // and the page result from mainWir.
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(new Valnetia.SDK.Future.Action(() =>
            {
                var bizVo = GBiz.AccountOrderLogService.GetAllSummary(accountId, sTime, eTime);
                var mainBizVo = mainWir.GetResult() as BizVo<List<AccountOrderLogVo>>;
                Dispatcher.Invoke(() => { BusyIndicator.Hide(); });
                // A page failure is reported first and ends the work item, so the summary figures
                // are updated only when both calls succeed.
                if (!mainBizVo.Flag)
                {
                    Dispatcher.Invoke(() => { return UIHelper.HandleRemoteResult(mainBizVo); });
                    return;
                }
                if (!bizVo.Flag)
                {
                    Dispatcher.Invoke(() => { return UIHelper.HandleRemoteResult(bizVo); });
                    return;
                }
                AccountOrderLogSummaryVo accountOrderLogSummaryVo = bizVo.Data;
                Dispatcher.Invoke(() =>
                {
                    vm.OrderCount = accountOrderLogSummaryVo.OrderCount;
                    vm.ExpendPrice = accountOrderLogSummaryVo.ExpendPrice;
                    vm.InComePrice = accountOrderLogSummaryVo.InComePrice;
                    vm.RemainPrice = accountOrderLogSummaryVo.RemainPrice;
                });
            }));
        }

        #endregion

        /// <summary>
        /// Ignores horizontal-only changes. A page is requested when the vertical offset equals
        /// ScrollableHeight and the gate is open; for example, an offset of 500 with a
        /// ScrollableHeight of 500 loads the next page.
        /// </summary>
        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var scrollViewer = e.OriginalSource as ScrollViewer;
            if (e.VerticalChange != 0)
            {
                var offset = e.VerticalOffset;
                var maxHeight = scrollViewer.ScrollableHeight;
                if (offset == maxHeight && canNextRefreshPage)
                {
                    RefreshPageData();
                }
            }
        }
        /// <summary>
        /// Closes the gate before anything else so further scroll events at the bottom do not queue
        /// duplicate requests. PageIndex is increased on the view model, for example from 1 to 2,
        /// and the new value is captured for the request.
        /// </summary>
        private void RefreshPageData()
        {
            var vm = DataContext as AccountOrderRecordViewModel;
            string accountId = vm.AccountId;
            string sTime = null;
            string eTime = null;
            canNextRefreshPage = false;
            var pageIndex = ++vm.PageIndex;
            var pageSize = vm.PageSize;
            if (vm.StartDateTime.HasValue)
                sTime = DateUtils.Format(vm.StartDateTime.Value, "yyyy-MM-dd");
            if (vm.EndDateTime.HasValue)
                eTime = DateUtils.Format(vm.EndDateTime.Value, "yyyy-MM-dd");
            FutureUtils.QueueWorkItem(new Valnetia.SDK.Future.Action(() =>
            {
                var mainBizVo = GBiz.AccountOrderLogService.GetAllPage(accountId, sTime, eTime, pageIndex, pageSize);
                if (!mainBizVo.Flag)
                {
                    // After a failed call the gate is reopened, so scrolling to the bottom again
                    // sends another request.
                    Dispatcher.Invoke(() => { return UIHelper.HandleRemoteResult(mainBizVo); });
                    canNextRefreshPage = true;
                    return;
                }
                var vos = mainBizVo.Data;
                // New rows are appended after the existing ones, unlike RefreshData, which clears
                // the collection first.
                Dispatcher.Invoke(() =>
                {
                    foreach (AccountOrderLogVo vo in vos)
                    {
                        AccountOrderLogViewModel viewModel = new AccountOrderLogViewModel();
                        viewModel.Id = vo.Id;
                        viewModel.AccountName = vo.AccountName;
                        viewModel.AccountId = vo.AccountId;
                        viewModel.AccountOriginPrice = vo.AccountOriginPrice;
                        viewModel.Description = vo.Description;
                        viewModel.Remark = vo.Remark;
                        viewModel.Price = vo.Price;
                        viewModel.DataId = vo.DataId;
                        viewModel.DataNo = vo.DataNo;
                        viewModel.DataType = vo.DataType;
                        viewModel.OrderTypeCode = vo.OrderTypeCode;
                        viewModel.OrderTypeName = vo.OrderTypeName;
                        viewModel.AddTime = vo.AddTime;
                        viewModel.AccumulatePrice = vo.AccumulatePrice;
                        vm.AccountOrderLogCollection.Add(viewModel);
                    }
                });
                // An empty or null page marks the end of the data. The gate stays closed until
                // RefreshData reopens it.
                if (vos == null || vos.Count == 0)
                {
                    canNextRefreshPage = false;
                }
                else
                {
                    canNextRefreshPage = true;
                }
            }));
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        /// <summary>
        /// Takes the row's view model from the clicked button's DataContext and compares
        /// OrderTypeCode, ignoring case, against four codes. Each code opens its own cached info
        /// dialog for the row's DataId: collect and sale use LoadOrder, and stockin and stockout
        /// use Load. Any other code does nothing.
        /// </summary>
        private void BtnScanDetail_OnClick(object sender, RoutedEventArgs e)
        {
            AccountOrderLogViewModel vm = (sender as Button).DataContext as AccountOrderLogViewModel;
            string id = vm.DataId;
            if (vm != null)
            {
                var orderTypeCode = vm.OrderTypeCode.ToLower();
                if ("collect".Equals(orderTypeCode, StringComparison.CurrentCultureIgnoreCase))
                {
                    if (_collectOrderInfoDialog == null)
                    {
                        _collectOrderInfoDialog = new CollectOrderInfoDialog(this);
                    }
                    _collectOrderInfoDialog.LoadOrder(id);
                    DialogHost.Show(_collectOrderInfoDialog);
                }
                else if ("sale".Equals(orderTypeCode, StringComparison.CurrentCultureIgnoreCase))
                {
                    if (_saleOrderInfoDialog == null)
                    {
                        _saleOrderInfoDialog = new SaleOrderInfoDialog(this);
                    }
                    _saleOrderInfoDialog.LoadOrder(id);
                    DialogHost.Show(_saleOrderInfoDialog);
                }
                else if ("stockin".Equals(orderTypeCode, StringComparison.CurrentCultureIgnoreCase))
                {
                    if (_stockInOrderInfoDialog == null)
                    {
                        _stockInOrderInfoDialog = new StockInOrderInfoDialog(this);
                    }
                    _stockInOrderInfoDialog.Load(id);
                    DialogHost.Show(_stockInOrderInfoDialog);
                }
                else if ("stockout".Equals(orderTypeCode, StringComparison.CurrentCultureIgnoreCase))
                {
                    if (_stockOutOrderInfoDialog == null)
                    {
                        _stockOutOrderInfoDialog = new StockOutOrderInfoDialog(this);
                    }
                    _stockOutOrderInfoDialog.Load(id);
                    DialogHost.Show(_stockOutOrderInfoDialog);
                }
            }
        }


        /// <summary>
        /// Prepares the cached edit dialog with the order id before showing it, so each call shows
        /// that order.
        /// </summary>
        public void ShowCollectEditDetailDialog(string orderId)
        {
            if (_collectOrderDetailEditDialog == null)
            {
                _collectOrderDetailEditDialog = new CollectOrderDetailEditDialog(this);
            }
            _collectOrderDetailEditDialog.PrepareEditCollectOrder(orderId);
            DialogHost.Show(_collectOrderDetailEditDialog);
        }

        /// <summary>
        /// The delete callback is replaced on every call, so leaving postDeleteAction out sets it
        /// to null rather than keeping an earlier callback.
        /// </summary>
        public void ShowCollectDeleteDialog(string orderId, string orderItemId, Action<string, string, bool> postDeleteAction = null)
        {
            if (_collectOrderDeleteDialog == null)
            {
                _collectOrderDeleteDialog = new CollectOrderDeleteDialog(this);
            }
            _collectOrderDeleteDialog.OnPostDeleteAction = postDeleteAction;
            _collectOrderDeleteDialog.LoadOrder(orderId, orderItemId);
            DialogHost.Show(_collectOrderDeleteDialog);
        }

        /// <summary>
        /// Works like ShowCollectDeleteDialog, using the sale delete dialog and its own callback
        /// slot.
        /// </summary>
        public void ShowSaleDeleteDialog(string orderId, string orderItemId, Action<string, string, bool> postDeleteAction = null)
        {
            if (_saleOrderDeleteDialog == null)
            {
                _saleOrderDeleteDialog = new SaleOrderDeleteDialog(this);
            }
            _saleOrderDeleteDialog.OnPostDeleteAction = postDeleteAction;
            _saleOrderDeleteDialog.LoadOrder(orderId, orderItemId);
            DialogHost.Show(_saleOrderDeleteDialog);
        }

        /// <summary>
        /// Works like ShowCollectEditDetailDialog, preparing the cached sale edit dialog with the
        /// order id.
        /// </summary>
        public void ShowSaleEditDetailDialog(string orderId)
        {
            if (_saleOrderDetailEditDialog == null)
            {
                _saleOrderDetailEditDialog = new SaleOrderDetailEditDialog(this);
            }
            _saleOrderDetailEditDialog.PrepareEditSaleOrder(orderId);
            DialogHost.Show(_saleOrderDetailEditDialog);
        }
    }
}
