/*
 * Code-behind for the stock-in order entry page. It fills a StockInViewModel with the session's
 * worker and company details, loads products, shippers, stocks and accounts on worker threads
 * through FutureUtils, and applies every view-model change on the UI thread with
 * Dispatcher.Invoke. Navigation parameters can carry a Base64 JSON order and a mode, which
 * PrepareData uses to reload a saved order (mode 1) or a hung order (mode 2) once the lookup lists
 * have arrived. Line items are merged in through AddProductItemFrom and sent to the order service
 * as a saved order (status 2) or a hung order (status 1), each guarded by its own flag and lock.
 * The other handlers refresh drop-down lists when they open and move focus between editable grid
 * cells on Enter and Tab.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.SDK.Extension;
using Valnetia.SDK.Future;
using Valnetia.Skin.Helper;
using Valnetia.Skin.Windows.Attach;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Stock;
using Newtonsoft.Json;
using Action = Valnetia.SDK.Future.Action;

namespace Valnetia.Pages.Stock
{
    /// <summary>
    /// StockInPage.xaml 的交互逻辑
    /// </summary>
    public partial class StockInPage : Border, IPage
    {
        private StockLeaveConfirmDialog stockLeaveConfirmDialog;
        /// <summary>
        /// Created on first use in ProductItem_OnItemSelectionChanged and reused for every later
        /// product pick.
        /// </summary>
        private StockInChooseProductDialog _stockInChooseProductDialog;
        /// <summary>
        /// Created on first use in ShowOrderDetail and reused, with Load called again on each
        /// showing.
        /// </summary>
        private StockInOrderInfoDialog stockInOrderInfoDialog;
        /// <summary>
        /// True once the user has pressed a key, changed the stock or shipper selection, or added
        /// products. Reset to false on Loaded and in ClearData.
        /// </summary>
        private bool haveInput = false;

        /// <summary>
        /// Exposes the same flag, so code outside the page can read or reset it.
        /// </summary>
        public bool HaveInput
        {
            get { return haveInput; }
            set { haveInput = value; }
        }

        /// <summary>
        /// Set to true under its lock on the UI thread when a request is queued, and set back to
        /// false by the worker thread once the service call returns. While it is true, a second
        /// click returns without sending anything.
        /// </summary>
        private bool saving = false;
        private bool hanging = false;
        /// <summary>
        /// Save and hang use separate locks and flags, so a save and a hang can be in flight at the
        /// same time.
        /// </summary>
        private object saveLock = new object();
        private object hangLock = new object();

        /// <summary>
        /// Cache for the ScrollViewer inside DgStockInOrders, filled by GetDataGridScrollViewer.
        /// </summary>
        private ScrollViewer dataGridScrollViewer;

        public StockInPage()
        {
            InitializeComponent();

            // KeyDown bubbles, so a key press in any child control that was not already handled
            // also marks the page as having input.
            KeyDown += (o, args) =>
            {
                haveInput = true;
            };
        }

        /// <summary>
        /// Of the IPage navigation callbacks, only OnNavigatedTo does any work; this one and the
        /// other callbacks are empty.
        /// </summary>
        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        public void OnSelfNavigated(NavigationEventArgs e)
        {
        }

        /// <summary>
        /// Reads two optional parameters. "stockOrder" is a StockInOrderVo serialized as JSON,
        /// UTF-8 encoded and then Base64 encoded. "mode" is an integer. Without parameters the page
        /// is prepared as a new order, with a null order and mode -1.
        /// </summary>
        public void OnNavigatedTo(NavigationEventArgs e)
        {
            StockInOrderVo stockInOrderVo = null;
            int mode = -1;
            Dictionary<string, string> parameters = e.Parameters;
            if (parameters != null && parameters.Count > 0)
            {
                if (parameters.ContainsKey("stockOrder"))
                {
                    var b64StockOrder = parameters["stockOrder"];
                    if (!string.IsNullOrWhiteSpace(b64StockOrder))
                    {
                        // Decodes in the reverse order of encoding: Base64 to bytes, bytes to a
                        // UTF-8 string, then JSON to the VO. Convert.FromBase64String throws
                        // FormatException on input that is not valid Base64.
                        stockInOrderVo = JsonConvert.DeserializeObject<StockInOrderVo>(Encoding.UTF8.GetString(Convert.FromBase64String(b64StockOrder)));
                    }
                }

                if (parameters.ContainsKey("mode"))
                {
                    // Convert.ToInt32 throws FormatException for non-numeric text and returns 0
                    // for a null string. Example: "2" becomes mode 2, the hung-order edit branch
                    // in PrepareData.
                    mode = Convert.ToInt32(parameters["mode"]);
                }
            }

            // Called on every navigation, including those without parameters, so the lookup lists
            // are reloaded each time the page is navigated to.
            this.PrepareData(stockInOrderVo, mode);
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }

        /// <summary>
        /// Runs each time the page enters the visual tree. The DataContext must be a
        /// StockInViewModel, otherwise the `as` cast yields null and the next line throws. It also
        /// clears saving, so a save started before the page left the tree no longer blocks a new
        /// one.
        /// </summary>
        private void StockInPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            StockInViewModel stockInViewModel = this.DataContext as StockInViewModel;
            stockInViewModel.OrderTime = DateTime.Now;

            saving = false;
            haveInput = false;
        }

        private void StockInPage_OnUnloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Fills the header from LocalSession and then starts four background loads. The product
        /// load reports its own failures and is not awaited. The shipper, stock and account loads
        /// return their BizVo as work-item results (shipperWir, stockWir, accountWir), so later
        /// work can block on them with GetResult. An order with mode 1 or 2 is copied into the form
        /// only after those three loads finish; otherwise only a default account is chosen.
        /// </summary>
        public void PrepareData(StockInOrderVo stockInOrderVo, int mode = -1)
        {
            StockInViewModel stockInViewModel = this.DataContext as StockInViewModel;
            stockInViewModel.OrderTime = DateTime.Now;
            stockInViewModel.WorkerName = LocalSession.WorkerName;
            stockInViewModel.WorkerId = LocalSession.WorkerId;

            stockInViewModel.CompanyName = LocalSession.CompanyName;
            stockInViewModel.CompanyAddress = LocalSession.CompanyDetailAddress;
            stockInViewModel.CompanyPhone = LocalSession.CompanyPhone;

            // On failure the result goes to UIHelper.HandleRemoteResult on the UI thread and
            // Products keeps its old content. On success Products is replaced with entries that
            // have only Id and Name; feature lists are added only by
            // ChkCboProducts_OnDropDownOpened.
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<ProductVo>> productVo = GBiz.ProductService.GetSimpleList();
                if (!productVo.Flag)
                {
                    Dispatcher.Invoke(() =>
                    {
                        // The lambda returns a value, so the Func overload of Dispatcher.Invoke is
                        // chosen; the returned value is discarded.
                        return UIHelper.HandleRemoteResult(productVo);
                    });
                    return;
                }

                List<ProductVo> productVoList = productVo.Data;
                Dispatcher.Invoke(() =>
                {
                    stockInViewModel.Products.Clear();
                    if (productVoList != null && productVoList.Count > 0)
                    {
                        foreach (ProductVo vo in productVoList)
                        {
                            ProductViewModel productViewModel = new ProductViewModel();
                            productViewModel.Id = vo.Id;
                            productViewModel.Name = vo.Name;
                            stockInViewModel.Products.Add(productViewModel);
                        }
                    }
                });
            });

            // GetSimpleList is called with -1 here but with 1 when the shipper drop-down opens, so
            // the two calls may return different lists. A failure is not reported here; the BizVo
            // is returned unchanged for whoever waits on shipperWir.
            var shipperWir = FutureUtils.QueueWorkItem(state =>
            {
                BizVo<List<ShipperVo>> shipperVo = GBiz.ShipperService.GetSimpleList(-1);
                if (shipperVo.Flag)
                {
                    List<ShipperVo> shipperVoList = shipperVo.Data;
                    // Dispatcher.Invoke is synchronous, so Shippers is already refilled before
                    // this work item returns and before any GetResult on shipperWir unblocks.
                    Dispatcher.Invoke(() =>
                    {
                        stockInViewModel.Shippers.Clear();
                        if (shipperVoList != null && shipperVoList.Count > 0)
                        {
                            foreach (ShipperVo vo in shipperVoList)
                            {
                                ShipperViewModel shipperViewModel = new ShipperViewModel();
                                shipperViewModel.Id = vo.Id;
                                shipperViewModel.Name = vo.Name;
                                shipperViewModel.Phone = vo.Phone;
                                stockInViewModel.Shippers.Add(shipperViewModel);
                            }
                        }
                    });
                }
                return shipperVo;
            });

            // Same pattern as the shipper load: a failure is silent here and the raw BizVo becomes
            // the result of stockWir.
            var stockWir = FutureUtils.QueueWorkItem(state =>
            {
                BizVo<List<StockVo>> stockVo = GBiz.StockService.GetSimpleAll();
                if (stockVo.Flag)
                {
                    List<StockVo> stockVoList = stockVo.Data;
                    Dispatcher.Invoke(() =>
                    {
                        stockInViewModel.Stocks.Clear();
                        if (stockVoList != null && stockVoList.Count > 0)
                        {
                            foreach (StockVo vo in stockVoList)
                            {
                                StockViewModel stockViewModel = new StockViewModel();
                                stockViewModel.Id = vo.Id;
                                stockViewModel.Name = vo.Name;
                                stockInViewModel.Stocks.Add(stockViewModel);
                            }
                        }
                    });
                }
                return stockVo;
            });

            // Called with 1 here. The new-order branch below is the only code that checks this
            // result and reports a failure.
            var accountWir = FutureUtils.QueueWorkItem(state =>
            {
                BizVo<List<AccountVo>> accountVo = GBiz.AccountService.GetSimpleList(1);
                if (accountVo.Flag)
                {
                    List<AccountVo> accountVoList = accountVo.Data;
                    Dispatcher.Invoke(() =>
                    {
                        stockInViewModel.Accounts.Clear();
                        if (accountVoList != null && accountVoList.Count > 0)
                        {
                            foreach (AccountVo vo in accountVoList)
                            {
                                AccountViewModel accountViewModel = new AccountViewModel();
                                accountViewModel.Id = vo.Id;
                                accountViewModel.Name = vo.Name;
                                stockInViewModel.Accounts.Add(accountViewModel);
                            }
                        }
                    });
                }
                return accountVo;
            });

            // Both conditions must hold. An order that arrives without a mode is ignored, and the
            // form is prepared as a new order. A mode other than 1 or 2 clears the form and then
            // loads nothing.
            if (stockInOrderVo != null && mode != -1)
            {
                // ClearData runs at once on the UI thread, before the lookups finish. This empties
                // the old rows and ids before the order's values arrive.
                this.ClearData();

                //详情
                if (mode == 1)
                {
                    // Blocks on all three lookups so the selected stock, customer and account ids
                    // are assigned only after the lists they refer to have been filled. The
                    // product load is not awaited.
                    FutureUtils.QueueWorkItem(() =>
                    {
                        shipperWir.GetResult();
                        stockWir.GetResult();
                        accountWir.GetResult();
                        Dispatcher.Invoke(() =>
                        {
                            // Only this mode copies the order's Id and Sn, and each item's Id.
                            // Mode 2 copies neither, so after ClearData its OrderId stays null.
                            stockInViewModel.OrderId = stockInOrderVo.Id;
                            stockInViewModel.SelectedStockId = stockInOrderVo.StockId;
                            stockInViewModel.Sn = stockInOrderVo.Sn;
                            stockInViewModel.SelectedCustomerId = stockInOrderVo.StockCustomerId;
                            // The stored time is parsed with the pattern "yyyy-MM-dd HH:mm:ss"
                            // through DateUtils; on save the time is written back with
                            // DateUtils.FormatYmh.
                            stockInViewModel.OrderTime = DateUtils.ToDateTime(stockInOrderVo.OrderTime, "yyyy-MM-dd HH:mm:ss");
                            stockInViewModel.SelectedAccountId = stockInOrderVo.AccountId;
                            stockInViewModel.Remark = stockInOrderVo.Remark;
                            // The view model keeps OtherPrice as text: ToStr converts it here, and
                            // ToDecimal converts it back when saving, hanging or printing.
                            stockInViewModel.OtherPrice = stockInOrderVo.OtherPrice.ToStr();
                            stockInViewModel.WorkerId = stockInOrderVo.WorkerId;
                            stockInViewModel.WorkerName = stockInOrderVo.WorkerName;
                            List<StockInOrderItemVo> stockInOrderItemVoList = stockInOrderVo.StockInOrderItemList;
                            stockInViewModel.StockProductItems.Clear();
                            // cellNum counts only rows actually added, so the rows get sequences
                            // "1" to "n" with no gaps, whatever Sequence values the stored items
                            // had.
                            int cellNum = 1;
                            foreach (var stockInOrderItemVo in stockInOrderItemVoList)
                            {
                                // Rows are keyed by the pair ProductId and ProductFeatureId. Only
                                // the first item of each pair is kept, and later duplicates are
                                // skipped, not summed. Example: items A/x (amount 2), A/x (amount
                                // 5), B/y give row "1" A/x with amount 2 and row "2" B/y. A null
                                // StockInOrderItemList makes the foreach throw.
                                StockInItemViewModel stockProductItem = stockInViewModel.StockProductItems.FirstOrDefault(spi => spi.ProductId == stockInOrderItemVo.ProductId && spi.ProductFeatureId == stockInOrderItemVo.ProductFeatureId);
                                if (stockProductItem == null)
                                {
                                    stockProductItem = new StockInItemViewModel(stockInViewModel)
                                    {
                                        Id = stockInOrderItemVo.Id,
                                        Sequence = Convert.ToString(cellNum),
                                        ProductId = stockInOrderItemVo.ProductId,
                                        ProductName = stockInOrderItemVo.ProductName,
                                        ProductFeatureId = stockInOrderItemVo.ProductFeatureId,
                                        ProductFeatureName = stockInOrderItemVo.ProductFeatureName,
                                        Amount = stockInOrderItemVo.Amount,
                                        Volume = stockInOrderItemVo.Volume,
                                        SingleVolume = stockInOrderItemVo.SingleVolume
                                    };
                                    stockInViewModel.StockProductItems.Add(stockProductItem);

                                    cellNum++;
                                }
                            }

                            // Summary is called once after the rows are rebuilt, as every other
                            // place that changes StockProductItems in this class also does.
                            stockInViewModel.Summary();

                            // Selects the first row only when nothing is selected, so an existing
                            // selection is left alone.
                            if (this.DgStockInOrders.SelectedIndex < 0 && this.DgStockInOrders.Items.Count > 0)
                            {
                                this.DgStockInOrders.SelectedIndex = 0;
                            }
                        });
                    });
                }
                //编辑挂单
                else if (mode == 2)
                {
                    // Mirrors mode 1 except that the order Id, Sn and item Ids are not copied, so
                    // a later save or hang sends them as null.
                    FutureUtils.QueueWorkItem(() =>
                    {
                        shipperWir.GetResult();
                        stockWir.GetResult();
                        accountWir.GetResult();

                        Dispatcher.Invoke(() =>
                        {
                            stockInViewModel.SelectedStockId = stockInOrderVo.StockId;
                            stockInViewModel.SelectedCustomerId = stockInOrderVo.StockCustomerId;
                            stockInViewModel.OrderTime = DateUtils.ToDateTime(stockInOrderVo.OrderTime, "yyyy-MM-dd HH:mm:ss");
                            stockInViewModel.SelectedAccountId = stockInOrderVo.AccountId;
                            stockInViewModel.Remark = stockInOrderVo.Remark;
                            stockInViewModel.OtherPrice = stockInOrderVo.OtherPrice.ToStr();
                            stockInViewModel.WorkerId = stockInOrderVo.WorkerId;
                            stockInViewModel.WorkerName = stockInOrderVo.WorkerName;
                            List<StockInOrderItemVo> stockInOrderItemVoList = stockInOrderVo.StockInOrderItemList;
                            stockInViewModel.StockProductItems.Clear();
                            int cellNum = 1;
                            foreach (var stockInOrderItemVo in stockInOrderItemVoList)
                            {
                                StockInItemViewModel stockProductItem = stockInViewModel.StockProductItems.FirstOrDefault(spi => spi.ProductId == stockInOrderItemVo.ProductId && spi.ProductFeatureId == stockInOrderItemVo.ProductFeatureId);
                                if (stockProductItem == null)
                                {
                                    stockProductItem = new StockInItemViewModel(stockInViewModel)
                                    {
                                        Sequence = Convert.ToString(cellNum),
                                        ProductId = stockInOrderItemVo.ProductId,
                                        ProductName = stockInOrderItemVo.ProductName,
                                        ProductFeatureId = stockInOrderItemVo.ProductFeatureId,
                                        ProductFeatureName = stockInOrderItemVo.ProductFeatureName,
                                        Amount = stockInOrderItemVo.Amount,
                                        Volume = stockInOrderItemVo.Volume,
                                        SingleVolume = stockInOrderItemVo.SingleVolume
                                    };
                                    stockInViewModel.StockProductItems.Add(stockProductItem);

                                    cellNum++;
                                }
                            }

                            stockInViewModel.Summary();

                            if (this.DgStockInOrders.SelectedIndex < 0 && this.DgStockInOrders.Items.Count > 0)
                            {
                                this.DgStockInOrders.SelectedIndex = 0;
                            }
                        });
                    });
                }
            }
            else
            {
                // New-order path. The last-used account id is read on this worker while the
                // account load may still be running, then GetResult blocks until Accounts has been
                // refilled.
                FutureUtils.QueueWorkItem(() =>
                {
                    string defaultAccountId = GBiz.DataConfigService.GetStockInLastAccountId();
                    // GetResult returns object, so the result is cast back to the BizVo type that
                    // accountWir produced.
                    BizVo<List<AccountVo>> accountVo = accountWir.GetResult() as BizVo<List<AccountVo>>;
                    if (!accountVo.Flag)
                    {
                        Dispatcher.Invoke(() =>
                        {
                            return UIHelper.HandleRemoteResult(accountVo);
                        });
                        return;
                    }

                    Dispatcher.Invoke(() =>
                    {
                        // Chooses the stored last-used account if it is in the list, otherwise the
                        // first account, and leaves the selection unchanged when the list is
                        // empty. Example: stored "a2" with accounts a1, a2 selects a2; stored "a9"
                        // selects a1.
                        if (stockInViewModel.Accounts.Count > 0)
                        {
                            AccountViewModel accountViewModel = stockInViewModel.Accounts.FirstOrDefault(a => a.Id == defaultAccountId);
                            if (accountViewModel == null)
                            {
                                accountViewModel = stockInViewModel.Accounts.FirstOrDefault();
                            }

                            if (accountViewModel != null)
                            {
                                stockInViewModel.SelectedAccountId = accountViewModel.Id;
                            }
                        }
                    });
                });
            }
        }

        /// <summary>
        /// Fires when a product is picked in a row's drop-down. It opens the product-choosing
        /// dialog, seeded with the page's currently selected stock and customer, for that product
        /// and that row. The row is null when the drop-down's DataContext is not a
        /// StockInItemViewModel.
        /// </summary>
        private void ProductItem_OnItemSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            DropDownBox dropDownBox = sender as DropDownBox;
            if (e.Item != null)
            {
                StockInViewModel stockInViewModel = this.DataContext as StockInViewModel;

                ProductViewModel productViewModel = e.Item as ProductViewModel;

                if (dropDownBox != null)
                {
                    StockInItemViewModel stockInItemVo = dropDownBox.DataContext as StockInItemViewModel;

                    if (_stockInChooseProductDialog == null)
                    {
                        _stockInChooseProductDialog = new StockInChooseProductDialog(this);
                    }
                    StockInChooseProductViewModel stockInChooseProductViewModel =
                        _stockInChooseProductDialog.DataContext as StockInChooseProductViewModel;
                    // The stock and customer ids are copied into the dialog's view model on every
                    // pick, because the dialog instance is reused while the page's selections may
                    // have changed.
                    stockInChooseProductViewModel.SelectedStockId = stockInViewModel.SelectedStockId;
                    stockInChooseProductViewModel.SelectedCustomerId = stockInViewModel.SelectedCustomerId;
                    // The dialog is given this page in its constructor, and here it receives the
                    // sending control, the product and the row before it is shown.
                    _stockInChooseProductDialog.PrepareAdd(sender, productViewModel, stockInItemVo);
                    DialogHost.Show(_stockInChooseProductDialog);
                }
            }
            //防止多次选择
            ((DropDownBox) sender).SelectedItem = null;
            e.Handled = true;
        }

        /// <summary>
        /// Merges the chosen feature amounts into the rows and marks the page as having input. A
        /// null list changes no rows but still runs Summary and the first-row selection. Each
        /// feature matches a row by product id and feature id: a match has its Amount overwritten,
        /// and a feature without a match gets a new row with SingleVolume 0 and no Volume.
        /// </summary>
        public void AddProductItemFrom(ProductViewModel productViewModel, List<StockInChooseFeatureViewModel> stockChFeatureAmountList)
        {
            StockInViewModel stockInViewModel = this.DataContext as StockInViewModel;

            haveInput = true;

            if (stockChFeatureAmountList != null)
            {
                int cellNum = 0;
                if (stockInViewModel.StockProductItems.Count > 0)
                {
                    // Numbering continues from the highest existing Sequence rather than from the
                    // row count, so a deletion cannot cause a duplicate. Example: with rows "1"
                    // and "3" left after deleting "2", the next new row is "4", not "3". A
                    // non-numeric Sequence makes Convert.ToInt32 throw.
                    cellNum = stockInViewModel.StockProductItems.Max(x => Convert.ToInt32(x.Sequence));
                }

                foreach (StockInChooseFeatureViewModel stockChFeatureAmountViewModel in stockChFeatureAmountList)
                {
                    StockInItemViewModel stockItemViewModel =
                        stockInViewModel.StockProductItems.FirstOrDefault(
                            spi =>
                                spi.ProductId == productViewModel.Id &&
                                spi.ProductFeatureId == stockChFeatureAmountViewModel.FeatureId);
                    if (stockItemViewModel == null)
                    {
                        cellNum++;
                        stockItemViewModel = new StockInItemViewModel(stockInViewModel)
                        {
                            Sequence = Convert.ToString(cellNum),
                            ProductId = productViewModel.Id,
                            ProductName = productViewModel.Name,
                            ProductFeatureId = stockChFeatureAmountViewModel.FeatureId,
                            ProductFeatureName = stockChFeatureAmountViewModel.FeatureName,
                            Amount = stockChFeatureAmountViewModel.Amount.ToLong(),
                            SingleVolume = 0
                        };
                        stockInViewModel.StockProductItems.Add(stockItemViewModel);
                    }
                    else
                    {
                        // Replaces, does not add: a row holding 5 that receives 3 from the dialog
                        // ends up with 3.
                        stockItemViewModel.Amount = stockChFeatureAmountViewModel.Amount.ToLong();
                    }
                }
            }
            stockInViewModel.Summary();

            // Selects the first row only when nothing is selected yet.
            if (this.DgStockInOrders.SelectedIndex < 0 && this.DgStockInOrders.Items.Count > 0)
            {
                this.DgStockInOrders.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// The remaining rows are not renumbered, so their Sequence values can have gaps;
        /// AddProductItemFrom and the saved order both keep those values.
        /// </summary>
        private void BtnProductItemDelete_Click(object sender, RoutedEventArgs e)
        {
            StockInItemViewModel stockInItemViewModel = (sender as Button).DataContext as StockInItemViewModel;
            if (stockInItemViewModel != null)
            {
                StockInViewModel stockInViewModel = this.DataContext as StockInViewModel;
                stockInViewModel.StockProductItems.Remove(stockInItemViewModel);
                stockInViewModel.Summary();

                // If removing the row left nothing selected, the last remaining row is selected.
                if (this.DgStockInOrders.SelectedIndex < 0 && this.DgStockInOrders.Items.Count > 0)
                {
                    this.DgStockInOrders.SelectedIndex = this.DgStockInOrders.Items.Count - 1;
                }
            }
        }

        /// <summary>
        /// Validates the header fields one at a time and stops at the first failure with an error
        /// toast. The order is stock, customer, account, time, then the other-price text. It then
        /// checks the rows, builds the order with status 2, and sends it on a worker thread,
        /// guarded by saving and saveLock.
        /// </summary>
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            StockInViewModel stockInViewModel = this.DataContext as StockInViewModel;

            //验证必填
            string id = stockInViewModel.OrderId;
            string stockId = stockInViewModel.SelectedStockId;
            string customerId = stockInViewModel.SelectedCustomerId;
            string accountId = stockInViewModel.SelectedAccountId;
            DateTime? orderTime = stockInViewModel.OrderTime;
            string workerId = stockInViewModel.WorkerId;
            string workerName = stockInViewModel.WorkerName;
            string remark = stockInViewModel.Remark;
            string otherPrice = stockInViewModel.OtherPrice;
            if (string.IsNullOrWhiteSpace(stockId))
            {
                Growl.Error("库存名称不能为空");
                return;
            }

            if (string.IsNullOrWhiteSpace(customerId))
            {
                Growl.Error("入库客户不能为空");
                return;
            }

            if (string.IsNullOrWhiteSpace(accountId))
            {
                Growl.Error("付款方式不能为空");
                return;
            }

            if (!orderTime.HasValue)
            {
                Growl.Error("时间不能为空");
                return;
            }

            if (!NumberUtils.IsNumericWithBlank(otherPrice))
            {
                Growl.Error("其他费用只能输入数字");
                return;
            }

            // Rows whose ProductName is blank are left out of both the checks and the saved order,
            // and at least one named row is required.
            List<StockInItemViewModel> productItems = stockInViewModel.StockProductItems.Where(x => !string.IsNullOrWhiteSpace(x.ProductName)).ToList();
            if (productItems == null || productItems.Count == 0)
            {
                Growl.Error("至少要有一个商品");
                return;
            }

            // Any named row whose Volume is missing or not positive stops the save. The message
            // says which field to fill: SingleVolume first, then Amount, otherwise Volume itself.
            // Example: Volume 0, SingleVolume 2.5, Amount 4 gives the third message. A save
            // therefore needs every named row to have a positive Volume.
            foreach (var product in productItems)
            {
                if (product.Volume.GetValueOrDefault() <= 0.0)
                {
                    if (product.SingleVolume.GetValueOrDefault() <= 0.0)
                    {
                        Growl.Error("每件重量不可为空");
                        return;
                    }
                    if (product.Amount.GetValueOrDefault() <= 0L)
                    {
                        Growl.Error("数量不可为空");
                        return;
                    }
                    
                    Growl.Error("重量不可为空");
                    return;
                }
            }

            // Id is null for a new order and holds the existing id after a mode 1 load. Sn is not
            // sent on save, unlike in BtnHangOrder_Click.
            StockInOrderVo stockInOrderVo = new StockInOrderVo();
            stockInOrderVo.Id = id;
            stockInOrderVo.StockId = stockId;
            stockInOrderVo.StockCustomerId = customerId;
            stockInOrderVo.AccountId = accountId;
            stockInOrderVo.WorkerId = workerId;
            stockInOrderVo.OrderTime = DateUtils.FormatYmh(orderTime.Value);
            stockInOrderVo.WorkerName = workerName;
            stockInOrderVo.Remark = remark;
            stockInOrderVo.OtherPrice = otherPrice.ToDecimal();
            stockInOrderVo.Status = 2;

            List<StockInOrderItemVo> stockInOrderItemVoList = new List<StockInOrderItemVo>();
            foreach (var stockItem in productItems)
            {
                stockInOrderItemVoList.Add(new StockInOrderItemVo()
                {
                    Sequence = Convert.ToInt32(stockItem.Sequence),
                    ProductId = stockItem.ProductId,
                    ProductName = stockItem.ProductName,
                    ProductFeatureId = stockItem.ProductFeatureId,
                    ProductFeatureName = stockItem.ProductFeatureName,
                    Amount = stockItem.Amount.GetValueOrDefault(),
                    Volume = stockItem.Volume.GetValueOrDefault(),
                    SingleVolume = stockItem.SingleVolume.GetValueOrDefault()
                });
            }
            stockInOrderVo.StockInOrderItemList = stockInOrderItemVoList;

            // The quick check skips the lock on repeated clicks. The check inside the lock repeats
            // it because the worker clears saving without taking saveLock.
            if (saving)
            {
                return;
            }

            lock (saveLock)
            {
                if (saving)
                {
                    return;
                }
                saving = true;
                // The busy indicator is shown before the work is queued and hidden on the UI
                // thread once the service returns, whether the call succeeded or failed.
                BusyIndicator.Show();
                FutureUtils.QueueWorkItem(() =>
                {
                    var addVo = GBiz.StockInOrderService.AddStockInOrder(stockInOrderVo);

                    Dispatcher.Invoke(() =>
                    {
                        BusyIndicator.Hide();
                    });
                    // Cleared before the result is examined, so a failed save can be retried at
                    // once.
                    saving = false;

                    if (!addVo.Flag)
                    {
                        Dispatcher.Invoke(() =>
                        {
                            return UIHelper.HandleRemoteResult(addVo);
                        });
                        return;
                    }

                    Dispatcher.Invoke(() =>
                    {
                        // ClearData also clears OrderId, so the next save starts a new order. It
                        // does not touch SelectedAccountId, which the nested work item below sets
                        // again from the stored last-used account.
                        ClearData();

                        FutureUtils.QueueWorkItem(() =>
                        {
                            string defaultAccountId = GBiz.DataConfigService.GetStockInLastAccountId();
                            Dispatcher.Invoke(() =>
                            {
                                if (stockInViewModel.Accounts.Count > 0)
                                {
                                    AccountViewModel accountViewModel = stockInViewModel.Accounts.FirstOrDefault(a => a.Id == defaultAccountId);
                                    if (accountViewModel == null)
                                    {
                                        accountViewModel = stockInViewModel.Accounts.FirstOrDefault();
                                    }

                                    if (accountViewModel != null)
                                    {
                                        stockInViewModel.SelectedAccountId = accountViewModel.Id;
                                    }
                                }
                            });
                        });

                        // Shown without waiting for the account re-selection, which finishes later
                        // on another worker.
                        Growl.Success("保存成功");
                    });

                    // Static flag on StockInDetailPage. It is set from the worker thread and only
                    // after a successful save, because the failure path returns earlier.
                    StockInDetailPage.NeedReset = true;
                });
            }
        }

        /// <summary>
        /// Resets the order header and rows but keeps the worker, the company details, the selected
        /// account and the loaded lookup lists. OtherPrice becomes "0" so it passes the numeric
        /// check on the next save.
        /// </summary>
        public void ClearData()
        {
            StockInViewModel stockInViewModel = this.DataContext as StockInViewModel;
            stockInViewModel.OrderId = null;
            stockInViewModel.Sn = null;
            stockInViewModel.SelectedCustomerId = null;
            stockInViewModel.SelectedStockId = null;
            stockInViewModel.OrderTime = DateTime.Now;
            stockInViewModel.OtherPrice = "0";
            stockInViewModel.Remark = null;
            stockInViewModel.StockProductItems.Clear();
            stockInViewModel.Summary();

            haveInput = false;
        }

        private void BtnClear_Click(object sender, RoutedEventArgs e)
        {
            this.ClearData();
        }

        /// <summary>
        /// Applies the same header checks as BtnSave_Click but no row checks, so an order with no
        /// rows or rows without volume can be hung. Unlike a save, it sends Sn and each row's Id,
        /// uses status 1, shows no busy indicator and does not set StockInDetailPage.NeedReset.
        /// </summary>
        private void BtnHangOrder_Click(object sender, RoutedEventArgs e)
        {
            StockInViewModel stockInViewModel = this.DataContext as StockInViewModel;

            //验证必填
            string id = stockInViewModel.OrderId;
            string sn = stockInViewModel.Sn;
            string stockId = stockInViewModel.SelectedStockId;
            string customerId = stockInViewModel.SelectedCustomerId;
            string accountId = stockInViewModel.SelectedAccountId;
            DateTime? orderTime = stockInViewModel.OrderTime;
            string workerId = stockInViewModel.WorkerId;
            string workerName = stockInViewModel.WorkerName;
            string remark = stockInViewModel.Remark;
            string otherPrice = stockInViewModel.OtherPrice;
            if (string.IsNullOrWhiteSpace(stockId))
            {
                Growl.Error("库存名称不能为空");
                return;
            }

            if (string.IsNullOrWhiteSpace(customerId))
            {
                Growl.Error("入库客户不能为空");
                return;
            }

            if (string.IsNullOrWhiteSpace(accountId))
            {
                Growl.Error("付款方式不能为空");
                return;
            }

            if (!orderTime.HasValue)
            {
                Growl.Error("时间不能为空");
                return;
            }

            if (!NumberUtils.IsNumericWithBlank(otherPrice))
            {
                Growl.Error("其他费用只能输入数字");
                return;
            }

            // The same ProductName filter as in save, but an empty result is allowed here.
            List<StockInItemViewModel> productItems = stockInViewModel.StockProductItems.Where(x => !string.IsNullOrWhiteSpace(x.ProductName)).ToList();

            StockInOrderVo stockInOrderVo = new StockInOrderVo();
            stockInOrderVo.Id = id;
            stockInOrderVo.Sn = sn;
            stockInOrderVo.StockId = stockId;
            stockInOrderVo.StockCustomerId = customerId;
            stockInOrderVo.AccountId = accountId;
            stockInOrderVo.WorkerId = workerId;
            stockInOrderVo.OrderTime = DateUtils.FormatYmh(orderTime.Value);
            stockInOrderVo.WorkerName = workerName;
            stockInOrderVo.Remark = remark;
            stockInOrderVo.OtherPrice = otherPrice.ToDecimal();
            stockInOrderVo.Status = 1;

            List<StockInOrderItemVo> stockInOrderItemVoList = new List<StockInOrderItemVo>();
            foreach (var stockItem in productItems)
            {
                stockInOrderItemVoList.Add(new StockInOrderItemVo()
                {
                    Sequence = Convert.ToInt32(stockItem.Sequence),
                    Id = stockItem.Id,
                    ProductId = stockItem.ProductId,
                    ProductName = stockItem.ProductName,
                    ProductFeatureId = stockItem.ProductFeatureId,
                    ProductFeatureName = stockItem.ProductFeatureName,
                    Amount = stockItem.Amount.GetValueOrDefault(),
                    Volume = stockItem.Volume.GetValueOrDefault(),
                    SingleVolume = stockItem.SingleVolume.GetValueOrDefault()
                });
            }
            stockInOrderVo.StockInOrderItemList = stockInOrderItemVoList;

            // Same double check as in BtnSave_Click, using hanging and hangLock instead.
            if (hanging)
            {
                return;
            }

            lock (hangLock)
            {
                if (hanging)
                {
                    return;
                }

                hanging = true;
                FutureUtils.QueueWorkItem(() =>
                {
                    var hangVo = GBiz.StockInOrderService.HangStockInOrder(stockInOrderVo);
                    // Cleared before the result is examined, so a failed hang can be retried at
                    // once.
                    hanging = false;

                    if (!hangVo.Flag)
                    {
                        Dispatcher.Invoke(() =>
                        {
                            return UIHelper.HandleRemoteResult(hangVo);
                        });
                        return;
                    }

                    Dispatcher.Invoke(() =>
                    {
                        // As after a save, the form is cleared and the last-used account is
                        // selected again. Here the success toast comes before that re-selection is
                        // queued.
                        ClearData();
                        Growl.Success("挂单成功");

                        FutureUtils.QueueWorkItem(() =>
                        {
                            string defaultAccountId = GBiz.DataConfigService.GetStockInLastAccountId();
                            Dispatcher.Invoke(() =>
                            {
                                if (stockInViewModel.Accounts.Count > 0)
                                {
                                    AccountViewModel accountViewModel = stockInViewModel.Accounts.FirstOrDefault(a => a.Id == defaultAccountId);
                                    if (accountViewModel == null)
                                    {
                                        accountViewModel = stockInViewModel.Accounts.FirstOrDefault();
                                    }

                                    if (accountViewModel != null)
                                    {
                                        stockInViewModel.SelectedAccountId = accountViewModel.Id;
                                    }
                                }
                            });
                        });
                    });
                });
            }
        }

        /// <summary>
        /// Prints the form as it is, with no validation. The shipper and stock names are looked up
        /// from the selected ids and become empty strings when no match is found. Only the date
        /// part of the order time, "yyyy-MM-dd", is printed.
        /// </summary>
        private void BtnPrinter_Click(object sender, RoutedEventArgs e)
        {
            StockInViewModel stockInViewModel = this.DataContext as StockInViewModel;

            ShipperViewModel selectedShipper = stockInViewModel.Shippers.FirstOrDefault(x => x.Id == stockInViewModel.SelectedCustomerId);
            StockViewModel selectedStock = stockInViewModel.Stocks.FirstOrDefault(x => x.Id == stockInViewModel.SelectedStockId);
            StockInOrderPrintVo stockInOrderPrintVo = new StockInOrderPrintVo();
            stockInOrderPrintVo.StockCustomerName = selectedShipper != null ? selectedShipper.Name : "";
            stockInOrderPrintVo.StockCustomerPhone = selectedShipper != null ? selectedShipper.Phone : "";
            stockInOrderPrintVo.StockName = selectedStock != null ? selectedStock.Name : "";
            stockInOrderPrintVo.Sn = stockInViewModel.Sn;
            stockInOrderPrintVo.OrderTime = stockInViewModel.OrderTime.HasValue ? stockInViewModel.OrderTime.Value.ToString("yyyy-MM-dd") : "";
            stockInOrderPrintVo.Remark = stockInViewModel.Remark;
            stockInOrderPrintVo.OtherPrice = stockInViewModel.OtherPrice.ToDecimal();

            List<StockInOrderItemPrintVo> itemList = new List<StockInOrderItemPrintVo>();
            // Only rows with a non-blank ProductFeatureId are printed, a different filter from the
            // ProductName filter used by save and hang.
            foreach (var itemModel in stockInViewModel.StockProductItems)
            {
                if (!string.IsNullOrWhiteSpace(itemModel.ProductFeatureId))
                {
                    StockInOrderItemPrintVo itemPrintVo = new StockInOrderItemPrintVo();
                    itemPrintVo.ProductName = itemModel.ProductName;
                    itemPrintVo.ProductFeatureName = itemModel.ProductFeatureName;
                    itemPrintVo.SingleVolume = itemModel.SingleVolume.GetValueOrDefault();
                    itemPrintVo.Amount = itemModel.Amount.GetValueOrDefault();
                    itemPrintVo.Volume = itemModel.Volume.GetValueOrDefault();
                    itemList.Add(itemPrintVo);
                }
            }

            StockInOrderItemPrintSumVo stockInOrderItemPrintSumVo = new StockInOrderItemPrintSumVo();
            // FeatureCount counts distinct feature ids, not rows. Example: rows P1/F1, P2/F1,
            // P2/F2 print three lines with FeatureCount 2. The totals skip missing values: volumes
            // 1.5, missing and 2 give TotalVolume 3.5.
            int featureCount = stockInViewModel.StockProductItems.Where(x => !string.IsNullOrWhiteSpace(x.ProductFeatureId)).Select(x => x.ProductFeatureId).Distinct().Count();
            double totalVolume = stockInViewModel.StockProductItems.Where(x => !string.IsNullOrWhiteSpace(x.ProductFeatureId) && x.Volume.HasValue).Select(x => x.Volume.Value).Sum();
            long totalAmount = stockInViewModel.StockProductItems.Where(x => !string.IsNullOrWhiteSpace(x.ProductFeatureId) && x.Amount.HasValue).Select(x => x.Amount.Value).Sum();
            stockInOrderItemPrintSumVo.FeatureCount = featureCount;
            stockInOrderItemPrintSumVo.TotalAmount = totalAmount;
            stockInOrderItemPrintSumVo.TotalVolume = totalVolume;
            stockInOrderPrintVo.StockInOrderItemList = itemList;
            stockInOrderPrintVo.StockInOrderItemPrintSum = stockInOrderItemPrintSumVo;

            // The print request runs on a worker thread. Success is silent, and only a failure is
            // shown through UIHelper.HandleRemoteResult.
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo printVo = GBiz.StockInOrderService.PrintStockInOrder(stockInOrderPrintVo);

                if (!printVo.Flag)
                {
                    Dispatcher.Invoke(() =>
                    {
                        return UIHelper.HandleRemoteResult(printVo);
                    });
                }
            });
        }

        /// <summary>
        /// Reuses one info dialog and calls Load with the given id every time before showing it.
        /// </summary>
        public void ShowOrderDetail(string id)
        {
            if (this.stockInOrderInfoDialog == null)
            {
                this.stockInOrderInfoDialog = new StockInOrderInfoDialog();
            }
            this.stockInOrderInfoDialog.Load(id);
            DialogHost.Show(this.stockInOrderInfoDialog);
            return;
        }

        /// <summary>
        /// Enter moves to the same column in the next row. From the last row it wraps to row 0 and
        /// moves to the next column that is not read-only, or to the first such column when none
        /// follows. Example: 6 columns with only 2 and 4 editable: Enter on the last row in column
        /// 2 goes to row 0, column 4; from column 4 it goes to row 0, column 2. DisplayIndex is
        /// used as an index into Columns, which matches only while the columns keep their declared
        /// order.
        /// </summary>
        private void DgStockInOrders_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGrid dataGrid = sender as DataGrid;
            if (e.Key == Key.Return && dataGrid.CurrentItem != null)
            {
                // Marking the key handled stops the DataGrid's own Enter handling, so only the
                // movement below happens.
                e.Handled = true;
                int columnCount = dataGrid.Columns.Count;
                int cIndex = dataGrid.Items.IndexOf(dataGrid.CurrentItem); //当前行
                int ciIndex = dataGrid.CurrentCell.Column.DisplayIndex; //当前列
                int nIndex = cIndex;
                int niIndex = ciIndex;
                if (cIndex == dataGrid.Items.Count - 1)
                {
                    nIndex = 0;
                    do
                    {
                        niIndex++;
                    } while (niIndex <= columnCount - 1 && dataGrid.Columns[niIndex].IsReadOnly);
                    if (niIndex >= columnCount)
                    {
                        for (int i = 0; i < columnCount; i++)
                        {
                            if (!dataGrid.Columns[i].IsReadOnly)
                            {
                                niIndex = i;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    nIndex = cIndex + 1;
                }

                dataGrid.SelectedItem = dataGrid.Items[nIndex];
                // ContainerFromIndex returns null for rows that have no generated container, such
                // as virtualized rows off screen. In that case only the selection moves and
                // nothing is focused.
                DataGridRow row = dataGrid.ItemContainerGenerator.ContainerFromIndex(nIndex) as DataGridRow;
                if (row != null)
                {
                    DataGridCellsPresenter dataGridCellsPresenter = row.GetChild<DataGridCellsPresenter>();
                    if (dataGridCellsPresenter != null)
                    {
                        var cell = dataGridCellsPresenter.ItemContainerGenerator.ContainerFromIndex(niIndex) as DataGridCell;
                        if (cell != null)
                        {
                            // Focus goes to the NumericUpDown inside the target cell; cells
                            // without one are selected but not focused.
                            var numericUpDown = cell.GetChild<NumericUpDown>();
                            if (numericUpDown != null)
                            {
                                numericUpDown.Focus();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Changing the stock or shipper selection counts as user input, as do key presses.
        /// </summary>
        private void ChkCboStocks_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            haveInput = true;
        }

        private void ChkCboShippers_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            haveInput = true;
        }

        /// <summary>
        /// Refreshes the stock list each time the drop-down opens, showing a loading state during
        /// the fetch. A failed fetch only ends the loading state. The list is rebuilt only when the
        /// id sets differ, so a stock renamed under the same id does not trigger a rebuild.
        /// </summary>
        private void ChkCboStocks_DropDownOpened(object sender, EventArgs e)
        {
            StockInViewModel stockInViewModel = this.DataContext as StockInViewModel;

            ChkCboStocks.IsLoading = true;
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<StockVo>> stockVo = GBiz.StockService.GetSimpleAll();
                Dispatcher.Invoke(() => ChkCboStocks.IsLoading = false);

                if (!stockVo.Flag)
                {
                    return;
                }

                List<StockVo> stockVoList = stockVo.Data;
                Dispatcher.Invoke(() =>
                {
                    // The selected id is read before Stocks is cleared and assigned again after
                    // the refill, even if that id is no longer in the new list.
                    string selectedStockId = stockInViewModel.SelectedStockId;
                    bool diff = false;
                    if (stockVoList != null && stockVoList.Count > 0)
                    {
                        // Compares both ways: a server id missing locally, or a local id missing
                        // on the server, marks a difference. Example: local {s1, s2} and server
                        // {s1, s3} differ at s3 in the first loop.
                        foreach (StockVo stockVo1 in stockVoList)
                        {
                            if (!stockInViewModel.Stocks.Any(x => x.Id == stockVo1.Id))
                            {
                                diff = true;
                                break;
                            }
                        }
                        foreach (StockViewModel stockViewModel in stockInViewModel.Stocks.ToList())
                        {
                            if (stockVoList.All(x => x.Id != stockViewModel.Id))
                            {
                                diff = true;
                                break;
                            }
                        }
                    }
                    else if (stockInViewModel.Stocks != null && stockInViewModel.Stocks.Count > 0)
                    {
                        diff = true;
                    }

                    if (diff)
                    {
                        stockInViewModel.Stocks.Clear();
                        if (stockVoList != null && stockVoList.Count > 0)
                        {
                            foreach (StockVo vo in stockVoList)
                            {
                                StockViewModel stockViewModel = new StockViewModel();
                                stockViewModel.Id = vo.Id;
                                stockViewModel.Name = vo.Name;
                                stockInViewModel.Stocks.Add(stockViewModel);
                            }
                        }
                        stockInViewModel.SelectedStockId = selectedStockId;
                    }
                });
            });
        }

        /// <summary>
        /// Same refresh-on-open logic as the stock drop-down, applied to shippers. GetSimpleList is
        /// called with 1 here, where PrepareData passes -1.
        /// </summary>
        private void ChkCboShippers_DropDownOpened(object sender, EventArgs e)
        {
            StockInViewModel stockInViewModel = this.DataContext as StockInViewModel;

            ChkCboShippers.IsLoading = true;
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<ShipperVo>> shipperVo = GBiz.ShipperService.GetSimpleList(1);
                Dispatcher.Invoke(() => ChkCboShippers.IsLoading = false);
                if (!shipperVo.Flag)
                {
                    return;
                }

                List<ShipperVo> shipperVoList = shipperVo.Data;
                Dispatcher.Invoke(() =>
                {
                    bool diff = false;
                    // Kept across the rebuild, as with the stock id, and assigned again even if it
                    // is no longer in the list.
                    string selectedshipperId = stockInViewModel.SelectedCustomerId;
                    if (shipperVoList != null && shipperVoList.Count > 0)
                    {
                        foreach (ShipperVo shipperVo1 in shipperVoList)
                        {
                            if (!stockInViewModel.Shippers.Any(x => x.Id == shipperVo1.Id))
                            {
                                diff = true;
                                break;
                            }
                        }
                        foreach (ShipperViewModel delSV in stockInViewModel.Shippers.ToList())
                        {
                            if (shipperVoList.All(x => x.Id != delSV.Id))
                            {
                                diff = true;
                                break;
                            }
                        }
                    }
                    else if (stockInViewModel.Shippers != null && stockInViewModel.Shippers.Count > 0)
                    {
                        diff = true;
                    }
                    
                    if (diff)
                    {
                        stockInViewModel.Shippers.Clear();
                        if (shipperVoList != null && shipperVoList.Count > 0)
                        {
                            foreach (ShipperVo vo in shipperVoList)
                            {
                                ShipperViewModel shipperViewModel = new ShipperViewModel();
                                shipperViewModel.Id = vo.Id;
                                shipperViewModel.Name = vo.Name;
                                shipperViewModel.Phone = vo.Phone;
                                stockInViewModel.Shippers.Add(shipperViewModel);
                            }
                        }
                        stockInViewModel.SelectedCustomerId = selectedshipperId;
                    }
                });
            });
        }

        /// <summary>
        /// Refreshes the product list of the drop-down that opened. Unlike the stock and shipper
        /// handlers, the id comparison runs on the worker thread against a snapshot of Products
        /// taken there. The rebuild is the only code in this class that fills each product's
        /// feature list.
        /// </summary>
        private void ChkCboProducts_OnDropDownOpened(object sender, EventArgs e)
        {
            DropDownBox dropDownBox = sender as DropDownBox;
            StockInViewModel stockInViewModel = this.DataContext as StockInViewModel;

            dropDownBox.IsLoading = true;
            // Both the control's IsLoading property and the attached DropDownAttach.IsLoading are
            // set here. Dispatcher.Invoke on the UI thread runs its delegate at once.
            Dispatcher.Invoke(() => dropDownBox.SetValue(DropDownAttach.IsLoadingProperty, true));

            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<ProductVo>> productVo = GBiz.ProductService.GetSimpleList();
                Dispatcher.Invoke(() => dropDownBox.IsLoading = false);
                if (!productVo.Flag)
                {
                    return;
                }

                List<ProductVo> productVoList = productVo.Data;
                List<ProductViewModel> viewModelList = stockInViewModel.Products.ToList();
                bool diff = false;
                // Only ids are compared, so products that PrepareData created without features are
                // replaced, and so gain features, only when the id sets differ.
                if (productVoList != null && productVoList.Count > 0)
                {
                    foreach (ProductVo productVo1 in productVoList)
                    {
                        if (!viewModelList.Any(x => x.Id == productVo1.Id))
                        {
                            diff = true;
                            break;
                        }
                    }

                    foreach (ProductViewModel productViewModel in viewModelList)
                    {
                        if (productVoList.All(x => x.Id != productViewModel.Id))
                        {
                            diff = true;
                            break;
                        }
                    }
                }
                else if (viewModelList != null && viewModelList.Count > 0)
                {
                    diff = true;
                }
                
                if (diff)
                {
                    Dispatcher.Invoke(() =>
                    {
                        stockInViewModel.Products.Clear();
                        if (productVoList != null && productVoList.Count > 0)
                        {
                            foreach (ProductVo vo in productVoList)
                            {
                                ProductViewModel productViewModel = new ProductViewModel();
                                productViewModel.Id = vo.Id;
                                productViewModel.Name = vo.Name;

                                foreach (ProductFeatureVo productFeatureVo in vo.ProductFeatures)
                                {
                                    ProductFeatureViewModel productFeatureViewModel = new ProductFeatureViewModel();
                                    productFeatureViewModel.FeatureId = productFeatureVo.Id;
                                    productFeatureViewModel.FeatureName = productFeatureVo.Name;
                                    productFeatureViewModel.Sequence = productFeatureVo.Sequence;
                                    // DisplayName joins the feature name and the product name in
                                    // parentheses: feature "F" of product "P" becomes "F(P)".
                                    productFeatureViewModel.DisplayName = productFeatureVo.Name + "(" + productViewModel.Name + ")";
                                    productViewModel.ProductFeatures.Add(productFeatureViewModel);
                                }

                                stockInViewModel.Products.Add(productViewModel);
                            }
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Blocks editing of any row that has no ProductId. The edit is cancelled and the input
        /// event that started it is marked handled, so that input does not carry on into the cell.
        /// </summary>
        private void DgStockInOrders_PreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
        {
            DataGrid dataGrid = sender as DataGrid;
            StockInItemViewModel stockInItemViewModel = e.Row.Item as StockInItemViewModel;
            if (stockInItemViewModel == null || string.IsNullOrWhiteSpace(stockInItemViewModel.ProductId))
            {
                dataGrid.CancelEdit();
                e.EditingEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// Finds the first ScrollViewer under DgStockInOrders and caches it. If none is found the
        /// cache stays null and the search runs again on the next call.
        /// </summary>
        private ScrollViewer GetDataGridScrollViewer()
        {
            if (dataGridScrollViewer == null)
            {
                this.dataGridScrollViewer = this.DgStockInOrders.GetChild<ScrollViewer>();
            }

            return this.dataGridScrollViewer;
        }

        /// <summary>
        /// When the grid's own ScrollViewer scrolls by items, the wheel instead scrolls the outer
        /// DgScrollViewer by a third of the wheel delta, using integer division. Example: Delta 120
        /// lowers the offset by 40, and -120 raises it by 40. The event is not marked handled.
        /// </summary>
        private void DataGrid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (GetDataGridScrollViewer().CanContentScroll)
            {
                this.DgScrollViewer.ScrollToVerticalOffset(this.DgScrollViewer.VerticalOffset - e.Delta * 1 / 3);
            }
        }

        /// <summary>
        /// Grid keyboard navigation that treats display indexes 3 to 4 as the editable range. Enter
        /// from a row other than the last moves down in the same column. From the last row it wraps
        /// to row 0 and the next column, wrapping 4 back to 3. Example: Enter on the last row in
        /// column 3 goes to row 0, column 4, and from column 4 to row 0, column 3.
        /// </summary>
        private void DataGrid_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGrid dataGrid = sender as DataGrid;
            if (e.Key == Key.Return)
            {
                if (dataGrid.CurrentItem != null)
                {
                    e.Handled = true;
                    int cIndex = dataGrid.Items.IndexOf(dataGrid.CurrentItem);
                    int ciIndex = dataGrid.CurrentCell.Column.DisplayIndex;
                    int colBegin = 3;
                    int colEnd = 4;
                    int nIndex = cIndex;
                    int niIndex = ciIndex;
                    if (cIndex == dataGrid.Items.Count - 1)
                    {
                        nIndex = 0;
                        niIndex++;
                        if (niIndex > colEnd)
                        {
                            niIndex = colBegin;
                        }
                    }
                    else
                    {
                        nIndex = cIndex + 1;
                    }
                    dataGrid.SelectedItem = dataGrid.Items[nIndex];

                    DataGridRow row = dataGrid.ItemContainerGenerator.ContainerFromIndex(nIndex) as DataGridRow;
                    if (row != null)
                    {
                        DataGridCellsPresenter dataGridCellsPresenter = row.GetChild<DataGridCellsPresenter>();
                        if (dataGridCellsPresenter != null)
                        {
                            var cell = dataGridCellsPresenter.ItemContainerGenerator.ContainerFromIndex(niIndex) as DataGridCell;
                            if (cell != null)
                            {
                                var numericUpDown = cell.GetChild<NumericUpDown>();
                                if (numericUpDown != null)
                                {
                                    numericUpDown.Focus();
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            else if (e.Key == Key.Tab)
            {
                if (dataGrid.CurrentItem != null)
                {
                    e.Handled = true;
                    int cIndex = dataGrid.Items.IndexOf(dataGrid.CurrentItem);
                    int ciIndex = dataGrid.CurrentCell.Column.DisplayIndex;
                    int colBegin = 3;
                    int colEnd = 4;
                    int totalRow = dataGrid.Items.Count;
                    int nIndex = cIndex;
                    int niIndex = ciIndex;

                    if (ciIndex <= colEnd)
                    {
                        niIndex++;
                        if (niIndex > colEnd)
                        {
                            nIndex = cIndex + 1;

                            if (nIndex >= totalRow)
                            {
                                nIndex = 0;
                            }

                            niIndex = colBegin;
                        }
                    }
                    // As with Enter, only the selection changes when the target row has no
                    // generated container.
                    dataGrid.SelectedItem = dataGrid.Items[nIndex];
                    DataGridRow row = dataGrid.ItemContainerGenerator.ContainerFromIndex(nIndex) as DataGridRow;
                    if (row != null)
                    {
                        DataGridCellsPresenter dataGridCellsPresenter = row.GetChild<DataGridCellsPresenter>();
                        if (dataGridCellsPresenter != null)
                        {
                            var cell = dataGridCellsPresenter.ItemContainerGenerator.ContainerFromIndex(niIndex) as DataGridCell;
                            if (cell != null)
                            {
                                var numericUpDown = cell.GetChild<NumericUpDown>();
                                if (numericUpDown != null)
                                {
                                    numericUpDown.Focus();
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
