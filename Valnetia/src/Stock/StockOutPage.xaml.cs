/*
 * Edits one stock-out order. PrepareData clears the form, loads payment accounts, stocks and
 * customers on a worker thread, and fills in an order when navigation supplied one with a mode.
 * The stock and customer lists reload each time a drop-down opens, each filtered by the other's
 * current choice. Products picked in the product dialog come back through AddProductItemFrom.
 * Saving and hanging both pass through BuildOrder for validation and Submit for the remote call,
 * where the saving flag ignores a second submit while one is running. HaveInput records unsaved
 * input and is cleared by ClearData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.SDK.Extension;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Stock;

namespace Valnetia.Pages.Stock
{
    /// <summary>
    /// StockOutPage.xaml 的交互逻辑：出库单（选库存与客户，从其库存中选商品，保存、挂单、打印）
    /// </summary>
    public partial class StockOutPage : Border, IPage
    {
        /// <summary>
        /// Created on the first product pick with this page as owner and reused afterwards.
        /// </summary>
        private StockOutProductDialog stockOutProductDialog;
        /// <summary>
        /// Set before the remote call and cleared on the worker thread when the call returns, so
        /// submit clicks made in between are ignored.
        /// </summary>
        private bool saving;

        /// <summary>
        /// 是否有未保存的输入
        /// </summary>
        public bool HaveInput { get; set; }

        public StockOutPage()
        {
            InitializeComponent();

            // Any key press that reaches the page marks the order as having input, whether or not
            // a value changed.
            KeyDown += (o, args) => HaveInput = true;
        }

        #region IPage

        public void OnNavigatedTo(NavigationEventArgs e)
        {
            StockOutOrderVo stockOutOrderVo = null;
            // -1 means "no mode given"; together with a missing order, PrepareData leaves the form
            // blank.
            int mode = -1;
            string text;
            // The stockOrder parameter is decoded as Base64, then as UTF-8, then as JSON. Text
            // that is not valid Base64 throws FormatException from Convert.FromBase64String.
            if (e.Parameters != null && e.Parameters.TryGetValue("stockOrder", out text) && !string.IsNullOrWhiteSpace(text))
            {
                stockOutOrderVo = JsonConvert.DeserializeObject<StockOutOrderVo>(Encoding.UTF8.GetString(Convert.FromBase64String(text)));
            }
            // A missing mode key keeps -1; a value that is not an integer makes Convert.ToInt32
            // throw.
            if (e.Parameters != null && e.Parameters.TryGetValue("mode", out text))
            {
                mode = Convert.ToInt32(text);
            }

            PrepareData(stockOutOrderVo, mode);
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
        }

        public void OnSelfNavigated(NavigationEventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// 载入有库存的仓库、客户与收款方式；带单据时（1详情 2编辑挂单）填入单据
        /// </summary>
        public void PrepareData(StockOutOrderVo stockOutOrderVo, int mode)
        {
            var viewModel = DataContext as StockOutViewModel;
            // Clearing first empties the item list and resets HaveInput, so a filled order never
            // mixes with the previous one; the worker defaults to the logged-in session.
            ClearData();
            viewModel.WorkerId = LocalSession.WorkerId;
            viewModel.WorkerName = LocalSession.WorkerName;

            FutureUtils.QueueWorkItem(() =>
            {
                // The four calls run one after another on the worker thread. The stock and
                // customer lists are requested with null filters here, while the drop-down reloads
                // pass the other current choice.
                var accountVo = GBiz.AccountService.GetSimpleList(1);
                var stockVo = GBiz.StockOutOrderService.GetStockOutStockList(null, 1);
                var customerVo = GBiz.StockOutOrderService.GetStockOutCustomerList(null, 1);
                var lastAccountId = GBiz.DataConfigService.GetStockOutLastAccountId();
                Dispatcher.Invoke(() =>
                {
                    // The first failed result among accounts, stocks and customers is reported and
                    // nothing is filled; the last account id is not part of this check.
                    var failure = new BizRemoteVo[] { accountVo, stockVo, customerVo }.FirstOrDefault(x => !x.Flag);
                    if (failure != null)
                    {
                        UIHelper.HandleRemoteResult(failure);
                        return;
                    }
                    viewModel.Accounts.Clear();
                    accountVo.Data.ForEach(x => viewModel.Accounts.Add(new AccountViewModel { Id = x.Id, Name = x.Name }));
                    // The account preselection takes the last used account if it is in the list,
                    // else the first account, else null. For example, with accounts A and B and
                    // last id B, it selects B; with a last id absent from the list, it selects A.
                    var account = viewModel.Accounts.FirstOrDefault(x => x.Id == lastAccountId) ?? viewModel.Accounts.FirstOrDefault();
                    viewModel.SelectedAccountId = account?.Id;
                    // These fills keep the current selection, which ClearData has just set to
                    // null, so stock and customer stay empty unless FillOrder sets them.
                    FillStocks(stockVo.Data);
                    FillCustomers(customerVo.Data);

                    // FillOrder runs after the lists are filled, so its ids can match loaded
                    // entries, and its account id replaces the preselected one.
                    if (stockOutOrderVo != null && mode != -1)
                    {
                        FillOrder(stockOutOrderVo, mode);
                    }
                });
            });
        }

        private void FillOrder(StockOutOrderVo stockOutOrderVo, int mode)
        {
            var viewModel = DataContext as StockOutViewModel;
            // Only mode 1 keeps the order's Id and Sn, so BuildOrder sends them back; any other
            // mode copies the content with no Id or Sn.
            if (mode == 1)
            {
                viewModel.OrderId = stockOutOrderVo.Id;
                viewModel.Sn = stockOutOrderVo.Sn;
            }
            viewModel.SelectedStockId = stockOutOrderVo.StockId;
            viewModel.SelectedCustomerId = stockOutOrderVo.StockCustomerId;
            viewModel.SelectedAccountId = stockOutOrderVo.AccountId;
            viewModel.OrderTime = DateUtils.ToDateTime(stockOutOrderVo.OrderTime);
            viewModel.Remark = stockOutOrderVo.Remark;
            viewModel.OtherPrice = stockOutOrderVo.OtherPrice.ToStr();
            viewModel.WorkerId = stockOutOrderVo.WorkerId;
            viewModel.WorkerName = stockOutOrderVo.WorkerName;
            // Sequence numbers follow the list count, so they run 1, 2, 3… because PrepareData has
            // already emptied the item list.
            foreach (var itemVo in stockOutOrderVo.StockOutOrderItemList)
            {
                viewModel.StockProductItems.Add(new StockOutItemViewModel
                {
                    Sequence = Convert.ToString(viewModel.StockProductItems.Count + 1),
                    ProductId = itemVo.ProductId,
                    ProductName = itemVo.ProductName,
                    ProductFeatureId = itemVo.ProductFeatureId,
                    ProductFeatureName = itemVo.ProductFeatureName,
                    StockAmount = itemVo.StockAmount,
                    Amount = itemVo.Amount,
                    SingleVolume = itemVo.SingleVolume
                });
            }
        }

        private void FillStocks(List<StockOutStockVo> stockVoList)
        {
            var viewModel = DataContext as StockOutViewModel;
            // The selected id is read before the clear and written back afterwards, so reloading
            // the list does not lose the choice even if the bound combo box reset it during the
            // clear.
            var selectedStockId = viewModel.SelectedStockId;
            viewModel.Stocks.Clear();
            stockVoList.ForEach(x => viewModel.Stocks.Add(new StockViewModel { Id = x.StockId, Name = x.StockName }));
            viewModel.SelectedStockId = selectedStockId;
        }

        private void FillCustomers(List<StockOutCustomerVo> customerVoList)
        {
            var viewModel = DataContext as StockOutViewModel;
            var selectedCustomerId = viewModel.SelectedCustomerId;
            viewModel.Customers.Clear();
            customerVoList.ForEach(x => viewModel.Customers.Add(new ShipperViewModel { Id = x.StockCustomerId, Name = x.StockCustomerName, Phone = x.StockCustomerPhone }));
            viewModel.SelectedCustomerId = selectedCustomerId;
        }

        private void CboStocks_DropDownOpened(object sender, EventArgs e)
        {
            // Each opening reloads the stocks for the currently chosen customer (null when none).
            // The new list arrives after the drop-down is already open.
            var customerId = (DataContext as StockOutViewModel).SelectedCustomerId;
            FutureUtils.QueueWorkItem(() =>
            {
                var stockVo = GBiz.StockOutOrderService.GetStockOutStockList(customerId, 1);
                Dispatcher.Invoke(() =>
                {
                    if (!stockVo.Flag)
                    {
                        UIHelper.HandleRemoteResult(stockVo);
                        return;
                    }
                    FillStocks(stockVo.Data);
                });
            });
        }

        private void CboCustomers_DropDownOpened(object sender, EventArgs e)
        {
            // The customer list mirrors the stock list: each opening reloads it for the currently
            // chosen stock, or null when no stock is chosen.
            var stockId = (DataContext as StockOutViewModel).SelectedStockId;
            FutureUtils.QueueWorkItem(() =>
            {
                var customerVo = GBiz.StockOutOrderService.GetStockOutCustomerList(stockId, 1);
                Dispatcher.Invoke(() =>
                {
                    if (!customerVo.Flag)
                    {
                        UIHelper.HandleRemoteResult(customerVo);
                        return;
                    }
                    FillCustomers(customerVo.Data);
                });
            });
        }

        private void BtnChooseProduct_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as StockOutViewModel;
            // The product dialog searches within one stock and customer, so both must be chosen
            // before it opens.
            if (string.IsNullOrWhiteSpace(viewModel.SelectedStockId) || string.IsNullOrWhiteSpace(viewModel.SelectedCustomerId))
            {
                Growl.Error("请先选择库存名称和出库客户");
                return;
            }

            if (stockOutProductDialog == null)
            {
                stockOutProductDialog = new StockOutProductDialog(this);
            }
            // The search conditions are reset on every opening: the stock and customer come from
            // the order, and the keyword is cleared.
            var stockOutProductViewModel = stockOutProductDialog.DataContext as StockOutProductViewModel;
            stockOutProductViewModel.SearchStockId = viewModel.SelectedStockId;
            stockOutProductViewModel.SearchCustomerId = viewModel.SelectedCustomerId;
            stockOutProductViewModel.SearchKeyword = null;
            DialogHost.Show(stockOutProductDialog);
        }

        /// <summary>
        /// 勾选的库存商品加入出库单（已有的规格只改出库数量）
        /// </summary>
        public void AddProductItemFrom(List<StockOutProductItemViewModel> stockOutProductItems)
        {
            var viewModel = DataContext as StockOutViewModel;
            HaveInput = true;
            foreach (var productItem in stockOutProductItems)
            {
                // Items are matched by both product and feature id, so each feature of a product
                // appears at most once in the order.
                var item = viewModel.StockProductItems.FirstOrDefault(x => x.ProductId == productItem.ProductId && x.ProductFeatureId == productItem.ProductFeatureId);
                if (item == null)
                {
                    item = new StockOutItemViewModel
                    {
                        Sequence = Convert.ToString(viewModel.StockProductItems.Count + 1),
                        ProductId = productItem.ProductId,
                        ProductName = productItem.ProductName,
                        ProductFeatureId = productItem.ProductFeatureId,
                        ProductFeatureName = productItem.ProductFeatureName,
                        StockAmount = productItem.Amount,
                        SingleVolume = productItem.SingleVolume
                    };
                    viewModel.StockProductItems.Add(item);
                }
                // The quantity is replaced, not added. For example, an item with 5 that is picked
                // again with "8" becomes 8, and a blank entry becomes null.
                item.Amount = string.IsNullOrWhiteSpace(productItem.StockOutAmount) ? (long?)null : productItem.StockOutAmount.ToLong();
            }
        }

        private void BtnProductItemDelete_Click(object sender, RoutedEventArgs e)
        {
            var item = (sender as Button).DataContext as StockOutItemViewModel;
            (DataContext as StockOutViewModel).StockProductItems.Remove(item);
        }

        /// <summary>
        /// 清空出库单
        /// </summary>
        public void ClearData()
        {
            // Clears the order fields and items but leaves the loaded lists, the selected account
            // and the worker unchanged; the time becomes now and the other price becomes "0".
            var viewModel = DataContext as StockOutViewModel;
            viewModel.OrderId = null;
            viewModel.Sn = null;
            viewModel.SelectedStockId = null;
            viewModel.SelectedCustomerId = null;
            viewModel.OrderTime = DateTime.Now;
            viewModel.OtherPrice = "0";
            viewModel.Remark = null;
            viewModel.StockProductItems.Clear();

            HaveInput = false;
        }

        private void BtnClear_Click(object sender, RoutedEventArgs e)
        {
            ClearData();
        }

        /// <summary>
        /// 校验输入并组成出库单（status：1挂单 2出库），不通过时提示并返回null
        /// </summary>
        private StockOutOrderVo BuildOrder(int status)
        {
            // Checks run in a fixed order and only the first failing one is shown.
            var viewModel = DataContext as StockOutViewModel;
            if (string.IsNullOrWhiteSpace(viewModel.SelectedStockId))
            {
                Growl.Error("库存名称不能为空");
                return null;
            }
            if (string.IsNullOrWhiteSpace(viewModel.SelectedCustomerId))
            {
                Growl.Error("出库客户不能为空");
                return null;
            }
            if (string.IsNullOrWhiteSpace(viewModel.SelectedAccountId))
            {
                Growl.Error("收款方式不能为空");
                return null;
            }
            if (!viewModel.OrderTime.HasValue)
            {
                Growl.Error("时间不能为空");
                return null;
            }
            // The other price must pass NumberUtils.IsNumericWithBlank before ToDecimal converts
            // it below.
            if (!NumberUtils.IsNumericWithBlank(viewModel.OtherPrice))
            {
                Growl.Error("其他费用只能输入数字");
                return null;
            }
            // Only saving (status 2) checks items, so a hung order may have no items or unset
            // quantities.
            if (status == 2)
            {
                if (viewModel.StockProductItems.Count == 0)
                {
                    Growl.Error("至少要有一个商品");
                    return null;
                }
                // Each quantity must be above 0 and at most its StockAmount. With a StockAmount of
                // 10, null or 0 fails, 10 passes and 11 fails.
                var wrong = viewModel.StockProductItems.FirstOrDefault(x => x.Amount.GetValueOrDefault() <= 0 || x.Amount > x.StockAmount);
                if (wrong != null)
                {
                    Growl.Error(wrong.ProductName + "(" + wrong.ProductFeatureName + ")的出库数量须大于0且不大于余量");
                    return null;
                }
            }

            // Item quantities and volumes that are null are sent as 0, and Sequence is parsed back
            // from its string into an int.
            return new StockOutOrderVo
            {
                Id = viewModel.OrderId,
                Sn = viewModel.Sn,
                StockId = viewModel.SelectedStockId,
                StockCustomerId = viewModel.SelectedCustomerId,
                AccountId = viewModel.SelectedAccountId,
                WorkerId = viewModel.WorkerId,
                WorkerName = viewModel.WorkerName,
                OrderTime = DateUtils.FormatYmh(viewModel.OrderTime.Value),
                Remark = viewModel.Remark,
                OtherPrice = viewModel.OtherPrice.ToDecimal(),
                Status = status,
                StockOutOrderItemList = viewModel.StockProductItems.Select(x => new StockOutOrderItemVo
                {
                    Sequence = Convert.ToInt32(x.Sequence),
                    ProductId = x.ProductId,
                    ProductName = x.ProductName,
                    ProductFeatureId = x.ProductFeatureId,
                    ProductFeatureName = x.ProductFeatureName,
                    Amount = x.Amount.GetValueOrDefault(),
                    SingleVolume = x.SingleVolume.GetValueOrDefault(),
                    Volume = x.Volume.GetValueOrDefault()
                }).ToList()
            };
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            Submit(2);
        }

        private void BtnHangOrder_Click(object sender, RoutedEventArgs e)
        {
            Submit(1);
        }

        private void Submit(int status)
        {
            var stockOutOrderVo = BuildOrder(status);
            // Validation comes before the saving check, so a click during a running submit still
            // shows any input error.
            if (stockOutOrderVo == null || saving)
            {
                return;
            }

            saving = true;
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                // Status 2 adds the order; every other status hangs it.
                var resultVo = status == 2
                    ? GBiz.StockOutOrderService.AddStockOutOrder(stockOutOrderVo)
                    : GBiz.StockOutOrderService.HangStockOutOrder(stockOutOrderVo);
                saving = false;
                Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                    if (!resultVo.Flag)
                    {
                        UIHelper.HandleRemoteResult(resultVo);
                        return;
                    }
                    // Only a success clears the form and HaveInput; after a failure the input
                    // stays for another try.
                    ClearData();
                    Growl.Success(status == 2 ? "保存成功" : "挂单成功");
                });
            });
        }

        private void BtnPrinter_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as StockOutViewModel;
            // Printing uses the form as it is, without BuildOrder's checks. Stock and customer
            // names are looked up in the loaded lists and are null when not found.
            var customer = viewModel.Customers.FirstOrDefault(x => x.Id == viewModel.SelectedCustomerId);
            // Only items with a non-blank feature id are printed and summed.
            var items = viewModel.StockProductItems.Where(x => !string.IsNullOrWhiteSpace(x.ProductFeatureId)).ToList();
            var stockOutOrderPrintVo = new StockOutOrderPrintVo
            {
                StockName = viewModel.Stocks.FirstOrDefault(x => x.Id == viewModel.SelectedStockId)?.Name,
                StockCustomerName = customer?.Name,
                StockCustomerPhone = customer?.Phone,
                Sn = viewModel.Sn,
                OrderTime = viewModel.OrderTime?.ToString("yyyy-MM-dd"),
                Remark = viewModel.Remark,
                OtherPrice = viewModel.OtherPrice.ToDecimal(),
                StockOutOrderItemList = items.Select(x => new StockOutOrderItemPrintVo
                {
                    ProductName = x.ProductName,
                    ProductFeatureName = x.ProductFeatureName,
                    SingleVolume = x.SingleVolume.GetValueOrDefault(),
                    Amount = x.Amount.GetValueOrDefault(),
                    Volume = x.Volume.GetValueOrDefault()
                }).ToList(),
                StockOutOrderItemPrintSum = new StockOutOrderItemPrintSumVo
                {
                    FeatureCount = items.Select(x => x.ProductFeatureId).Distinct().Count(),
                    TotalAmount = items.Sum(x => x.Amount.GetValueOrDefault()),
                    TotalVolume = items.Sum(x => x.Volume.GetValueOrDefault())
                }
            };

            // No busy indicator is shown; the print result is reported only when it fails.
            FutureUtils.QueueWorkItem(() =>
            {
                var printVo = GBiz.StockOutOrderService.PrintStockOutOrder(stockOutOrderPrintVo);
                if (!printVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(printVo));
                }
            });
        }
    }
}
