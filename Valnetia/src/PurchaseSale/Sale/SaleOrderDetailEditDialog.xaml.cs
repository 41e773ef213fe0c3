/*
 * Edits an existing sale order in a dialog. PrepareEditSaleOrder resets the view model, stores the
 * order id and queues background fetches for the order detail, products, accounts, shippers and
 * order config, keeping each handle in a work-item field. When the dialog loads, LoadData waits on
 * those handles and reads them, so the Refresh methods must have run first. It stops at the first
 * failed result, then fills the view model through the Dispatcher. Grid key and cell-edit handlers
 * move the current cell, check entered values against warning thresholds and toggle CanExecuted.
 * BtnSave_Click reads CanExecuted before it builds and sends the edited order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SeldaTro.Model;
using SeldaTro.Model.Entity;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.Pages.Common;
using Valnetia.Pages.PurchaseSale.Collect;
using Valnetia.Pages.PurchaseSale.Remain;
using Valnetia.SDK.Extension;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Common;
using Valnetia.ViewModels.PurchaseSale.Sale;
using Action = System.Action;

namespace Valnetia.Pages.PurchaseSale.Sale {
    /// <summary>
    /// SaleOrderDetailEditDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SaleOrderDetailEditDialog {
        /// <summary>
        /// Owner passed to the constructor; after a successful save its runtime type decides which
        /// page or dialog is refreshed and whether a success message is shown.
        /// </summary>
        private readonly object _own;

        /// <summary>
        /// Created on the first threshold warning and reused for every later one, with its message
        /// and target cell overwritten each time.
        /// </summary>
        private SaleWarningConfirmDialog _saleWarningConfirmDialog;
        /// <summary>
        /// Thresholds copied from the order config in LoadData; while it is null no warning check
        /// in DataGrid_CellEditEnding fires, and a threshold of zero or less disables its own
        /// check.
        /// </summary>
        private WarnConfigVo _warnConfigVo;
        /// <summary>
        /// Set by any key press on the dialog and cleared in the Loaded handler; BtnClose_OnClick
        /// uses it to choose between the leave-confirm dialog and closing at once.
        /// </summary>
        private bool _haveInput;

        /// <summary>
        /// Leave-confirm dialog, created on first use and reused afterwards.
        /// </summary>
        private SaleOrderLeaveConfirmDialog _saleOrderLeaveConfirmDialog;
        /// <summary>
        /// Click count of the last mouse press on the grid; arrow-key navigation in
        /// DataGrid_OnPreviewKeyDown only acts when it is 0 or 1, and DataGrid_CellEditEnding
        /// resets it to 0.
        /// </summary>
        private int _clickCount;
        /// <summary>
        /// True from DataGridSaleOrder_PreparingCellForEdit until an edit ends normally; arrow keys
        /// only move the current cell while it is true.
        /// </summary>
        private bool _cellEditing;

        /// <summary>
        /// Cleared by PrepareEditSaleOrder and set at the end of LoadData; while false,
        /// CboxProduct_SelectionChanged does nothing, so product selections made during loading do
        /// not rebuild the rows.
        /// </summary>
        private bool _canFeatureLoad;
        /// <summary>
        /// Lock and flag for saving: _editing is checked before and inside the lock, so only one
        /// save request is queued at a time, and the worker clears it once the remote call returns.
        /// </summary>
        private object _editLock = new object();
        private bool _editing;
        /// <summary>
        /// While false, TxtBuyerName_TextChanged does not refresh the buyer suggestion popup; it is
        /// cleared while code itself writes the buyer name.
        /// </summary>
        private bool _canDropList;

        /// <summary>
        /// Lock and flag for printing: _canPrint is true while a print request is running, and a
        /// print click during that time does nothing.
        /// </summary>
        private object _printLock = new object();
        private bool _canPrint;

        /// <summary>
        /// Copies of the rows loaded with the order, used to restore them when the product combo
        /// box is switched back to the order's own product.
        /// </summary>
        private List<SaleOrderDetailItemViewModel> _selfItemList = new List<SaleOrderDetailItemViewModel>();
        /// <summary>
        /// Product id of the loaded order, compared against the selected product in
        /// CboxProduct_SelectionChanged.
        /// </summary>
        private string _seftProductId;
        /// <summary>
        /// Cleared while a grid cell is being edited; BtnSave_Click returns at once while it is
        /// false.
        /// </summary>
        public bool CanExecuted { get; set; } = true;

        /// <summary>
        /// Handles to the background fetches queued by the Refresh methods; LoadData waits on all
        /// five and casts each result to its BizVo type.
        /// </summary>
        private IWorkItemResult _detailWir;
        private IWorkItemResult _productWir;
        private IWorkItemResult _accountWir;
        private IWorkItemResult _shipperWir;
        private IWorkItemResult _orderConfigWir;

        /// <summary>
        /// Any key press inside the dialog counts as user input for the close confirmation.
        /// </summary>
        public SaleOrderDetailEditDialog(object own) {
            InitializeComponent();
            _own = own;
            KeyDown += (o, args) => { _haveInput = true; };
        }

        /// <summary>
        /// _editing is reset so a save left unfinished by an earlier showing cannot block this one.
        /// _haveInput is cleared after LoadData only queues its work, so key presses before the
        /// dialog opened do not count.
        /// </summary>
        private void PurchaseDetailDialog_OnLoaded(object sender, RoutedEventArgs e) {
            _editing = false;
            LoadData();
            _haveInput = false;
        }

        /// <summary>
        /// Runs on a worker thread: it waits for all five fetches, reports the first failure and
        /// stops, and otherwise fills the header, the combo box lists, the rows, the placeholder
        /// rows and the warning thresholds. Each of these is done through Dispatcher.Invoke or
        /// BeginInvoke.
        /// </summary>
        private void LoadData() {
            // The view model is read on the UI thread and captured by the worker delegate below.
            var vm = DataContext as SaleOrderDetailViewModel;

            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(delegate {
                // Blocks the worker thread until every queued fetch has finished, so each
                // GetResult below returns without waiting.
                FutureThreadPool.WaitAll(_detailWir, _productWir, _accountWir, _shipperWir, _orderConfigWir);

                Dispatcher.Invoke(() => { BusyIndicator.Hide(); });

                // Results are checked in a fixed order: detail, products, accounts, shippers,
                // config. Only the first failure is shown; the first three are passed to
                // UIHelper.HandleRemoteResult, while shipper and config failures show their
                // Mistake text through Growl.Error.
                var detailBizVo = _detailWir.GetResult() as BizVo<ExchangeSaleOrderVo>;
                if (!detailBizVo.Flag) {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(detailBizVo));
                    return;
                }

                var productBizVo = _productWir.GetResult() as BizVo<List<ProductVo>>;
                if (!productBizVo.Flag) {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(productBizVo));
                    return;
                }

                var accountBizVo = _accountWir.GetResult() as BizVo<List<AccountVo>>;
                if (!accountBizVo.Flag) {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(accountBizVo));
                    return;
                }

                var shipperBizVo = _shipperWir.GetResult() as BizVo<List<ShipperVo>>;
                if (!shipperBizVo.Flag) {
                    Dispatcher.Invoke(() => { Growl.Error(shipperBizVo.Mistake); });
                    return;
                }

                var orderConfigBizVo = _orderConfigWir.GetResult() as BizVo<OrderConfigVo>;
                if (!orderConfigBizVo.Flag) {
                    Dispatcher.Invoke(() => { Growl.Error(orderConfigBizVo.Mistake); });
                    return;
                }

                // Cleared so that writing the buyer name into the view model does not open the
                // buyer suggestion popup.
                _canDropList = false;

                //预警配置
                OrderConfigVo orderConfigVo = orderConfigBizVo.Data;
                // Thresholds are only replaced when the config carries data, and an existing
                // WarnConfigVo is updated in place rather than recreated.
                if (orderConfigVo != null) {
                    if (_warnConfigVo == null) {
                        _warnConfigVo = new WarnConfigVo();
                    }
                    // ToLong(0) falls back to 0 for the amount threshold, which leaves that
                    // warning disabled.
                    _warnConfigVo.AmountWarning = orderConfigVo.AmountWarning.ToLong(0);
                    _warnConfigVo.PriceWarning = orderConfigVo.PriceWarning.ToDecimal();
                    _warnConfigVo.VolumeWarning = orderConfigVo.VolumeWarning.ToDouble();
                    _warnConfigVo.RemnantVolumeWarning = orderConfigVo.RemnantVolumeWarning.ToDouble();
                }

                var saleOrderVo = detailBizVo.Data;
                var productVoList = productBizVo.Data;
                var accountVoList = accountBizVo.Data;
                var shipperVoList = shipperBizVo.Data;
                var saleOrderItemVoList = saleOrderVo.ExchangeOrderItemList;
                // Kept for CboxProduct_SelectionChanged, which restores the loaded rows when this
                // product is selected again.
                _seftProductId = saleOrderVo.ProductId;

                // Invoke is synchronous, so the rows and _selfItemList are cleared and the header
                // fields set before the worker goes on.
                Dispatcher.Invoke(() => {
                    vm.SaleDetailItems.Clear();
                    _selfItemList.Clear();

                    vm.OrderSn = saleOrderVo.Sn;
                    vm.WorkerName = saleOrderVo.WorkerName;
                    vm.BuyerId = saleOrderVo.BuyerId;
                    vm.BuyerName = saleOrderVo.BuyerName;
                    vm.BuyerPhone = saleOrderVo.BuyerPhone;
                    vm.ClearingMode = Convert.ToString(saleOrderVo.ClearingMode);
                    vm.OrderTime = Convert.ToDateTime(saleOrderVo.OrderTime);
                    vm.Remark = saleOrderVo.Remark;
                });

                Dispatcher.BeginInvoke(new Action(() => {
                    vm.Products.Clear();
                    if (productVoList != null && productVoList.Count > 0) {
                        foreach (var item in productVoList) {
                            // Every product becomes a ProductViewModel with one feature entry per
                            // product feature. DisplayName joins both names; for example, feature
                            // "A" of product "P" gives "A(P)".
                            var productFeatureViewModel = new ProductViewModel {Id = item.Id, Name = item.Name};

                            foreach (var productFeatureVo in item.ProductFeatures) {
                                var featureViewModel = new ProductFeatureViewModel {
                                    FeatureId = productFeatureVo.Id,
                                    FeatureName = productFeatureVo.Name,
                                    Sequence = productFeatureVo.Sequence,
                                    DisplayName = productFeatureVo.Name + "(" + productFeatureViewModel.Name + ")",
                                    FixSinglePrice = productFeatureVo.FixSinglePrice,
                                    RankDifferPrice = productFeatureVo.RankDifferPrice,
                                    PrepareSingleVolume = productFeatureVo.PrepareSingleVolume
                                };
                                productFeatureViewModel.ProductFeatures.Add(featureViewModel);
                            }

                            vm.Products.Add(productFeatureViewModel);
                        }
                    }
                    //可能商品被删 添加原来商品
                    if (!vm.Products.Any(x => x.Id == saleOrderVo.ProductId)) {
                        vm.Products.Add(new ProductViewModel {Id = saleOrderVo.ProductId, Name = saleOrderVo.ProductName});
                    }
                    vm.ProductId = saleOrderVo.ProductId;
                }));

                // Accounts follow the same pattern as products: rebuild the list, add the order's
                // account if it is absent, then select it.
                Dispatcher.BeginInvoke(new Action(() => {
                    vm.Accounts.Clear();
                    if (accountVoList != null && accountVoList.Count > 0) {
                        foreach (var d in accountVoList) {
                            var viewModel = new AccountViewModel {Id = d.Id, Name = d.Name};
                            vm.Accounts.Add(viewModel);
                        }
                    }
                    //可能账户被删 添加原来账户
                    if (!vm.Accounts.Any(x => x.Id == saleOrderVo.AccountId)) {
                        vm.Accounts.Add(new AccountViewModel {Id = saleOrderVo.AccountId, Name = saleOrderVo.AccountName});
                    }
                    vm.AccountId = saleOrderVo.AccountId;
                }));

                // Shippers follow the same pattern: rebuild, add the order's shipper if it is
                // absent, then select it.
                Dispatcher.BeginInvoke(new Action(() => {
                    vm.Shippers.Clear();
                    if (shipperVoList != null && shipperVoList.Count > 0) {
                        foreach (var d in shipperVoList) {
                            var viewModel = new ShipperViewModel {Id = d.Id, Name = d.Name};
                            vm.Shippers.Add(viewModel);
                        }
                    }
                    //可能供应商被删 添加原来供应商
                    if (!vm.Shippers.Any(x => x.Id == saleOrderVo.ShipperId)) {
                        vm.Shippers.Add(new ShipperViewModel {Id = saleOrderVo.ShipperId, Name = saleOrderVo.ShipperName});
                    }
                    vm.ShipperId = saleOrderVo.ShipperId;
                }));

                Dispatcher.Invoke(() => {
                    // RankExecuted is held true while the rows are added and the summary
                    // recomputed, and is set back to false after that.
                    vm.RankExecuted = true;

                    // Numeric item values are turned into strings with ToStr for the text columns.
                    // Each row goes both into the grid collection and into _selfItemList, which
                    // keeps them for a later restore.
                    foreach (var d in saleOrderItemVoList) {
                        var itemViewModel = new SaleOrderDetailItemViewModel {
                            Id = d.Id,
                            FeatureId = d.FeatureId,
                            FeatureName = d.FeatureName,
                            SingleVolume = d.SingleVolume.ToStr(),
                            UnitPrice = d.UnitPrice.ToStr(),
                            Amount = d.Amount.ToStr(),
                            Volume = d.Volume,
                            Price = d.Price,
                            RemnantVolume = d.RemnantVolume.ToStr(),
                            SaleOrderDetail = vm,
                        };
                        vm.SaleDetailItems.Add(itemViewModel);
                        _selfItemList.Add(itemViewModel);
                    }

                    vm.RefreshSummary();

                    vm.RankExecuted = false;

                    // The placeholder collection pads the grid to six rows: four items give two
                    // placeholders, and six or more items give none.
                    vm.SaleDetailItemHolds.Clear();
                    for (int i = vm.SaleDetailItems.Count; i < 6; i++) {
                        var itemViewModel = new SaleOrderDetailItemViewModel();
                        vm.SaleDetailItemHolds.Add(itemViewModel);
                    }
                });

                // Remaining volumes are only fetched when the display-remain option is on, for the
                // order's product and the shipper now in the view model.
                if (GBiz.PurchaserConfigService.IsOpenOrderDisplayRemain()) {
                    InitDisplayRemain(saleOrderVo.ProductId, vm.ShipperId);
                }

                // When the order has no clearing mode, the Payment value from the order config
                // becomes the default.
                Dispatcher.Invoke(() => {
                    if (string.IsNullOrWhiteSpace(vm.ClearingMode)) {
                        vm.ClearingMode = Convert.ToString(orderConfigVo.Payment);
                    }
                });

                // Both flags are set from the worker thread after the UI work above has been
                // invoked or queued.
                _canFeatureLoad = true;
                _canDropList = true;
            }, WorkItemPriority.AboveNormal);
        }

        /// <summary>
        /// Rebuilds the grid rows for the newly selected product and then refreshes the summary,
        /// the placeholder rows and, when enabled, the remaining volumes. It does nothing until
        /// LoadData has finished.
        /// </summary>
        private void CboxProduct_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (e.AddedItems != null && e.AddedItems.Count > 0 && _canFeatureLoad) {
                SaleOrderDetailViewModel vm = DataContext as SaleOrderDetailViewModel;

                vm.RankExecuted = true;

                ProductViewModel productViewModel = e.AddedItems[0] as ProductViewModel;

                #region 详情商品和供货商异常则重新加载

                // Selecting the order's own product again restores its loaded rows. The restored
                // rows are fresh copies, so editing them leaves the saved values in _selfItemList
                // unchanged.
                if (productViewModel.Id == _seftProductId) {
                    vm.SaleDetailItems.Clear();
                    foreach (var it in _selfItemList) {
                        var itemViewModel = new SaleOrderDetailItemViewModel {
                            Id = it.Id,
                            FeatureId = it.FeatureId,
                            FeatureName = it.FeatureName,
                            SingleVolume = it.SingleVolume,
                            UnitPrice = it.UnitPrice,
                            Amount = it.Amount,
                            Volume = it.Volume,
                            Price = it.Price,
                            RemnantVolume = it.RemnantVolume,
                            SaleOrderDetail = vm,
                            DataType = 1
                        };
                        vm.SaleDetailItems.Add(itemViewModel);
                        itemViewModel.RefreshZeroForNull();
                    }
                } else {
                    // At most the first six features become rows, which matches the six-row grid
                    // padded by the placeholder rows.
                    var productFeatureList = productViewModel.ProductFeatures.Take(6).ToList();
                    if (productFeatureList != null && productFeatureList.Count > 0) {
                        #region 处理FeatureItem

                        int rowId = 0;
                        int itemCount = vm.SaleDetailItems.Count;
                        int productFeatureCount = productFeatureList.Count;

                        // Rows beyond the feature count are removed; with five rows and three
                        // features, the rows at indexes 3 and 4 go.
                        if (itemCount > productFeatureCount) {
                            foreach (SaleOrderDetailItemViewModel itemViewModel in vm.SaleDetailItems.Skip(productFeatureCount).ToList()) {
                                vm.SaleDetailItems.Remove(itemViewModel);
                            }
                        }

                        foreach (ProductFeatureViewModel productFeatureViewModel in productFeatureList) {
                            SaleOrderDetailItemViewModel itemViewModel = null;
                            // Existing rows are reused, and only their row id, feature id and
                            // feature name change, so amounts and prices already entered stay.
                            // Missing rows are created with zero price and weight and the
                            // feature's configured prices. With two rows and four features, rows 0
                            // and 1 are relabelled and rows 2 and 3 are new.
                            if (rowId < itemCount) {
                                itemViewModel = vm.SaleDetailItems[rowId];

                                itemViewModel.RowId = rowId;
                                itemViewModel.FeatureName = productFeatureViewModel.FeatureName;
                                itemViewModel.FeatureId = productFeatureViewModel.FeatureId;
                            } else {
                                itemViewModel = new SaleOrderDetailItemViewModel {
                                    RowId = rowId,
                                    SaleOrderDetail = vm,
                                    Id = null,
                                    FeatureName = productFeatureViewModel.FeatureName,
                                    FeatureId = productFeatureViewModel.FeatureId,
                                    RankDifferPrice = productFeatureViewModel.RankDifferPrice ?? 0,
                                    FixSinglePrice = productFeatureViewModel.FixSinglePrice ?? 0,
                                    PrepareSingleVolume = productFeatureViewModel.PrepareSingleVolume ?? 0,
                                    UnitPrice = "0",
                                    SingleVolume = "0",
                                    DataType = 1
                                };
                                vm.SaleDetailItems.Add(itemViewModel);
                            }
                            // RefreshZeroForNull is called on every row, both reused and new,
                            // after its fields are set.
                            itemViewModel.RefreshZeroForNull();

                            rowId++;
                        }

                        #endregion
                    } else {
                        // A product with no features leaves the grid with no data rows, so the
                        // placeholder loop below fills all six.
                        vm.SaleDetailItems.Clear();
                    }
                }

                // Summary and placeholder rows are recomputed the same way as in LoadData, after
                // the rows change.
                vm.RefreshSummary();

                vm.SaleDetailItemHolds.Clear();
                for (int i = vm.SaleDetailItems.Count; i < 6; i++) {
                    var itemViewModel = new SaleOrderDetailItemViewModel();
                    vm.SaleDetailItemHolds.Add(itemViewModel);
                }

                #endregion

                vm.RankExecuted = false;

                // Remaining volumes are fetched for the newly selected product with the current
                // shipper.
                if (GBiz.PurchaserConfigService.IsOpenOrderDisplayRemain()) {
                    InitDisplayRemain(productViewModel.Id, vm.ShipperId);
                }
            }
        }

        /// <summary>
        /// When the display-remain option is on, a new shipper selection refetches remaining
        /// volumes for the current product.
        /// </summary>
        private void CboShipper_OnSelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (e.AddedItems != null && e.AddedItems.Count > 0) {
                SaleOrderDetailViewModel vm = DataContext as SaleOrderDetailViewModel;
                ShipperViewModel shipperViewModel = e.AddedItems[0] as ShipperViewModel;
                if (GBiz.PurchaserConfigService.IsOpenOrderDisplayRemain()) {
                    InitDisplayRemain(vm.ProductId, shipperViewModel.Id);
                }
            }
        }

        /// <summary>
        /// Fetches per-feature remaining volumes on a worker thread; a failed result is dropped
        /// without any message. On the UI thread, each record updates the first row whose FeatureId
        /// matches. Records without a row are skipped, and rows without a record keep their
        /// previous RemainVolume.
        /// </summary>
        public void InitDisplayRemain(string productId, string shipperId) {
            FutureUtils.QueueWorkItem(delegate {
                var featureRemainListBy = GBiz.ExchangeRemainService.GetFeatureRemainListBy(productId, shipperId);
                if (!featureRemainListBy.Flag) {
                    return;
                }
                var productFeatureRemainSummaryVoList = featureRemainListBy.Data;

                Dispatcher.BeginInvoke(new Action(() => {
                    var vm = DataContext as SaleOrderDetailViewModel;

                    foreach (var productFeatureRemainSummaryVo in productFeatureRemainSummaryVoList) {
                        var item = vm.SaleDetailItems.FirstOrDefault(x => x.FeatureId == productFeatureRemainSummaryVo.ProductFeatureId);
                        if (item != null) {
                            item.RemainVolume = productFeatureRemainSummaryVo.RemainVolume;
                        }
                    }
                }));
            }, WorkItemPriority.AboveNormal);
        }

        #region 表格事件
        /// <summary>
        /// Replaces the grid's Enter, Tab and arrow-key movement so that the current cell moves
        /// among editable columns and opens for editing.
        /// </summary>
        private void DataGrid_OnPreviewKeyDown(object sender, KeyEventArgs e) {
            DataGrid dataGrid = sender as DataGrid;

            if (e.Key == Key.Enter) {
                if (dataGrid.CurrentItem != null) {
                    // Marking the event handled stops the grid's own Enter handling from moving
                    // the cell a second time.
                    e.Handled = true;

                    // 默认情况下，当enter操作结束时切换到下一行，如果是当选中行是最后一行时，切换到第一行 
                    int currentSelectedRowIndex = dataGrid.Items.IndexOf(dataGrid.CurrentItem);
                    int currentSelectedColumnIndexInDisplayOrder = dataGrid.CurrentCell.Column.DisplayIndex;

                    int nextSelectedRowIndex = currentSelectedRowIndex;
                    int nextSelectedColumnIndexInDisplayOrder = currentSelectedColumnIndexInDisplayOrder;

                    // On the last row, Enter wraps to the first row and the next editable column
                    // to the right, or else the leftmost editable column. With three rows and
                    // columns 0 to 4 where column 2 is read-only, Enter in the last row at column
                    // 1 goes to row 0, column 3.
                    if (currentSelectedRowIndex == dataGrid.Items.Count - 1) {
                        nextSelectedRowIndex = 0; //首行

                        do {
                            ++nextSelectedColumnIndexInDisplayOrder;
                        } while (nextSelectedColumnIndexInDisplayOrder <= dataGrid.Columns.Count - 1 && dataGrid.Columns[nextSelectedColumnIndexInDisplayOrder].IsReadOnly);

                        if (nextSelectedColumnIndexInDisplayOrder >= dataGrid.Columns.Count) {
                            for (int i = 0; i < dataGrid.Columns.Count; i++) {
                                if (dataGrid.Columns[i].IsReadOnly == false) {
                                    nextSelectedColumnIndexInDisplayOrder = i;
                                    break;
                                }
                            }
                        }
                    } else {
                        nextSelectedRowIndex += 1;
                    }

                    dataGrid.CurrentCell = new DataGridCellInfo(dataGrid.Items[nextSelectedRowIndex], dataGrid.Columns[nextSelectedColumnIndexInDisplayOrder]);

                    // The new cell opens for editing at once and is added to the selected cells so
                    // that it shows as selected.
                    dataGrid.BeginEdit();
                    dataGrid.SelectedCells.Add(dataGrid.CurrentCell);
                }
            } else if (e.Key == Key.Tab) {
                if (dataGrid.CurrentItem != null) {
                    e.Handled = true;

                    // 默认情况下，tab操作结束时切换到下一个单元格，如果是当前选中行最后一列时，并且没有达到数据网格的底部,切换到下一行 
                    int currentSelectedRowIndex = dataGrid.Items.IndexOf(dataGrid.CurrentItem);
                    int currentSelectedColumnIndexInDisplayOrder = dataGrid.CurrentCell.Column.DisplayIndex;

                    int columnCount = dataGrid.Columns.Count;
                    int rowCount = dataGrid.Items.Count;

                    int nextSelectedRowIndex = currentSelectedRowIndex;
                    int nextSelectedColumnIndexInDisplayOrder = currentSelectedColumnIndexInDisplayOrder;

                    if (currentSelectedColumnIndexInDisplayOrder < columnCount) {
                        do {
                            ++nextSelectedColumnIndexInDisplayOrder;
                        } while (nextSelectedColumnIndexInDisplayOrder <= columnCount - 1 && dataGrid.Columns[nextSelectedColumnIndexInDisplayOrder].IsReadOnly);

                        if (nextSelectedColumnIndexInDisplayOrder >= columnCount) {
                            nextSelectedRowIndex = currentSelectedRowIndex + 1;
                            if (nextSelectedRowIndex >= rowCount) {
                                nextSelectedRowIndex = 0; //首行
                            }
                            if (nextSelectedColumnIndexInDisplayOrder >= dataGrid.Columns.Count) {
                                for (int i = 0; i < columnCount; i++) {
                                    if (dataGrid.Columns[i].IsReadOnly == false) {
                                        nextSelectedColumnIndexInDisplayOrder = i;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    dataGrid.CurrentCell = new DataGridCellInfo(dataGrid.Items[nextSelectedRowIndex], dataGrid.Columns[nextSelectedColumnIndexInDisplayOrder]);

                    dataGrid.BeginEdit();
                }
            } else if (e.Key == Key.Down || e.Key == Key.Up || e.Key == Key.Right || e.Key == Key.Left) {
                // Arrow keys are only taken over while a cell is being edited after a single click
                // or none. After a double click the grid's default handling stays in effect.
                if (_clickCount == 0 || _clickCount == 1) {
                    if (_cellEditing && dataGrid.CurrentItem != null) {
                        e.Handled = true;

                        // 默认情况下，当方向操作结束时切换至下一行或列 
                        int currentSelectedRowIndex = dataGrid.Items.IndexOf(dataGrid.CurrentItem);
                        int currentSelectedColumnIndexInDisplayOrder = dataGrid.CurrentCell.Column.DisplayIndex;

                        int columnCount = dataGrid.Columns.Count;
                        int rowCount = dataGrid.Items.Count;

                        int nextSelectedRowIndex = currentSelectedRowIndex;
                        int nextSelectedColumnIndexInDisplayOrder = currentSelectedColumnIndexInDisplayOrder;

                        // Moves go one step and clamp at the grid edges without wrapping; for
                        // example, Down on the last row stays on it.
                        if (e.Key == Key.Down) {
                            if (nextSelectedRowIndex < rowCount - 1) {
                                nextSelectedRowIndex += 1;
                            } else {
                                nextSelectedRowIndex = rowCount - 1;
                            }
                        } else if (e.Key == Key.Up) {
                            if (nextSelectedRowIndex > 0) {
                                nextSelectedRowIndex -= 1;
                            } else {
                                nextSelectedRowIndex = 0;
                            }
                        }

                        if (e.Key == Key.Right) {
                            if (nextSelectedColumnIndexInDisplayOrder < columnCount - 1) {
                                nextSelectedColumnIndexInDisplayOrder += 1;
                            } else {
                                nextSelectedColumnIndexInDisplayOrder = columnCount - 1;
                            }
                        } else if (e.Key == Key.Left) {
                            if (nextSelectedColumnIndexInDisplayOrder > 0) {
                                nextSelectedColumnIndexInDisplayOrder -= 1;
                            } else {
                                nextSelectedColumnIndexInDisplayOrder = 0;
                            }
                        }

                        dataGrid.CurrentCell = new DataGridCellInfo(dataGrid.Items[nextSelectedRowIndex], dataGrid.Columns[nextSelectedColumnIndexInDisplayOrder]);

                        // CommitEdit is called after the current cell is moved.
                        dataGrid.CommitEdit();
                    }
                }
            }
        }

        /// <summary>
        /// Blocks saving while a cell is being edited and marks the edit as in progress for the
        /// arrow-key handling. CanRankExecuted becomes true only when the edited column's header
        /// equals the header text that DataGrid_CellEditEnding uses for the unit price.
        /// </summary>
        private void DataGridSaleOrder_PreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e) {
            DataGrid dataGrid = sender as DataGrid;

            CanExecuted = false;

            _cellEditing = true;
            SaleOrderDetailViewModel vm = DataContext as SaleOrderDetailViewModel;

            if (e.Row.Item != null) {
                var header = Convert.ToString(e.Column.Header);
                vm.CanRankExecuted = header == ("单价");
            }

            // Clearing the selected cells keeps an earlier Enter-key selection from staying
            // highlighted while this cell is edited.
            dataGrid.SelectedCells.Clear();
        }

        /// <summary>
        /// After an edit, it normalises the row with RefreshZeroForNull and compares the edited
        /// column's value with its warning threshold. If the value is over, it shows the warning
        /// dialog aimed at the same cell. These checks only run when the row's UnitPrice is not
        /// blank.
        /// </summary>
        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e) {
            if (e.Row.Item != null) {
                var vm = DataContext as SaleOrderDetailViewModel;
                var item = e.Row.Item as SaleOrderDetailItemViewModel;
                var header = Convert.ToString(e.Column.Header);

                item.RefreshZeroForNull();
                if (item != null && item.UnitPrice.IsNoneBlank()) {
                    //要用值 不然可能是一个不完整的情况
                    if (header == "单价") {
                        if (item != null && item.UnitPrice.IsNoneBlank()) {
                            // Ending a unit-price edit sets RankExecuted to true; nothing in this
                            // handler sets it back.
                            vm.RankExecuted = true;

                            //单价预警
                            if (_warnConfigVo != null && _warnConfigVo.PriceWarning > 0 &&
                                item.UnitPrice.ToDecimal() > _warnConfigVo.PriceWarning) {
                                if (_saleWarningConfirmDialog == null) {
                                    _saleWarningConfirmDialog = new SaleWarningConfirmDialog(this);
                                }
                                _saleWarningConfirmDialog.setMessage("单价", "设置-预警设置");
                                // The warning dialog is given the edited cell's position so that
                                // it can refer back to that cell.
                                _saleWarningConfirmDialog.DataGridCellInfo = new DataGridCellInfo(e.Row.Item, e.Column);
                                DialogHost.Show(_saleWarningConfirmDialog);
                            }
                        }
                    } else if (header == "件数") {
                        //件数预警
                        if (_warnConfigVo != null && _warnConfigVo.AmountWarning > 0 &&
                            item.Amount.ToLong() > _warnConfigVo.AmountWarning) {
                            if (_saleWarningConfirmDialog == null) {
                                _saleWarningConfirmDialog = new SaleWarningConfirmDialog(this);
                            }
                            _saleWarningConfirmDialog.setMessage("件数", "设置-预警设置");
                            _saleWarningConfirmDialog.DataGridCellInfo = new DataGridCellInfo(e.Row.Item, e.Column);
                            DialogHost.Show(_saleWarningConfirmDialog);
                        }
                    } else if (header == "每件重量") {
                        //单重预警
                        if (_warnConfigVo != null && _warnConfigVo.VolumeWarning > 0 &&
                            item.SingleVolume.ToDouble() > _warnConfigVo.VolumeWarning) {
                            if (_saleWarningConfirmDialog == null) {
                                _saleWarningConfirmDialog = new SaleWarningConfirmDialog(this);
                            }
                            _saleWarningConfirmDialog.setMessage("每件重量", "设置-预警设置");
                            _saleWarningConfirmDialog.DataGridCellInfo = new DataGridCellInfo(e.Row.Item, e.Column);
                            DialogHost.Show(_saleWarningConfirmDialog);
                        }
                    } else if (header == "零头") {
                        //零头预警
                        if (_warnConfigVo != null && _warnConfigVo.RemnantVolumeWarning > 0 &&
                            item.RemnantVolume.ToDouble() > _warnConfigVo.RemnantVolumeWarning) {
                            if (_saleWarningConfirmDialog == null) {
                                _saleWarningConfirmDialog = new SaleWarningConfirmDialog(this);
                            }
                            _saleWarningConfirmDialog.setMessage("零头", "设置-预警设置");
                            _saleWarningConfirmDialog.DataGridCellInfo = new DataGridCellInfo(e.Row.Item, e.Column);
                            DialogHost.Show(_saleWarningConfirmDialog);
                            return;
                        }
                    }
                }
            }

            // Re-enables saving and clears the click count and editing flag, so arrow keys fall
            // back to the grid's default behaviour.
            CanExecuted = true;

            _clickCount = 0;
            _cellEditing = false;
        }
        #endregion
        
        /// <summary>
        /// Call order matters here: feature loading is turned off, the view model is reset, and
        /// OrderId is set before RefreshDetail reads it. Then every fetch that LoadData waits on is
        /// queued.
        /// </summary>
        public void PrepareEditSaleOrder(string orderId) {
            _canFeatureLoad = false;
            var vm = DataContext as SaleOrderDetailViewModel;
            vm.Reset();
            vm.OrderId = orderId;

            RefreshDisplayRemainVolume();
            RefreshDetail();
            RefreshPurchaser();
            RefreshProducts();
            RefreshAccounts();
            RefreshShippers();
            RefreshOrderConfig();
        }

        /// <summary>
        /// Reads the display-remain option on a worker thread, then shows or collapses the six
        /// remaining-volume columns together on the UI thread, so the row, sum and hold grids stay
        /// matched.
        /// </summary>
        public void RefreshDisplayRemainVolume() {
            FutureUtils.QueueWorkItem(delegate {
                //显示剩货量(商品特征的累加剩货量)
                var isDisplayRemain = GBiz.PurchaserConfigService.IsOpenOrderDisplayRemain();

                Dispatcher.BeginInvoke(new Action(() => {
                    var vm = DataContext as SaleOrderDetailViewModel;
                    vm.IsDisplayRemain = isDisplayRemain;
                    if (vm.IsDisplayRemain) {
                        DgtcRemainVolume.Visibility = Visibility.Visible;
                        DgtcAfterRemainVolume.Visibility = Visibility.Visible;
                        DgtcSumRemainVolume.Visibility = Visibility.Visible;
                        DgtcSumAfterRemainVolume.Visibility = Visibility.Visible;
                        DgtcHoldAfterRemainVolume.Visibility = Visibility.Visible;
                        DgtcHoldRemainVolume.Visibility = Visibility.Visible;
                    } else {
                        DgtcRemainVolume.Visibility = Visibility.Collapsed;
                        DgtcAfterRemainVolume.Visibility = Visibility.Collapsed;
                        DgtcSumRemainVolume.Visibility = Visibility.Collapsed;
                        DgtcSumAfterRemainVolume.Visibility = Visibility.Collapsed;
                        DgtcHoldAfterRemainVolume.Visibility = Visibility.Collapsed;
                        DgtcHoldRemainVolume.Visibility = Visibility.Collapsed;
                    }
                }));
            }, WorkItemPriority.AboveNormal);
        }

        /// <summary>
        /// The result is read by LoadData as BizVo&lt;OrderConfigVo&gt; for the warning thresholds
        /// and the default clearing mode.
        /// </summary>
        public void RefreshOrderConfig() {
            _orderConfigWir = FutureUtils.QueueWorkItem(delegate { return GBiz.CommonService.GetOrderConfig(); });
        }

        /// <summary>
        /// The order id is read on the calling thread and captured by the delegate.
        /// </summary>
        public void RefreshDetail() {
            var vm = DataContext as SaleOrderDetailViewModel;
            var orderId = vm.OrderId;
            _detailWir = FutureUtils.QueueWorkItem(delegate { return GBiz.ExchangeSaleOrderService.GetOrderDetail(orderId); });
        }

        /// <summary>
        /// Fills the worker and company fields from LocalSession at once; LoadData later overwrites
        /// WorkerName with the order's own worker name, while WorkerId keeps the session value.
        /// </summary>
        public void RefreshPurchaser() {
            var vm = DataContext as SaleOrderDetailViewModel;
            vm.WorkerName = LocalSession.WorkerName;
            vm.WorkerId = LocalSession.WorkerId;
            vm.CompanyName = string.IsNullOrWhiteSpace(LocalSession.CompanyName) ? string.Empty : LocalSession.CompanyName;
            vm.ContactName = LocalSession.CompanyContact;
            vm.ContactPhone = LocalSession.CompanyPhone;
            vm.FullAddress = LocalSession.CompanyDetailAddress;
        }

        public void RefreshProducts() {
            _productWir = FutureUtils.QueueWorkItem(delegate { return GBiz.ProductService.GetSimpleListWithConfig(null, 1); });
        }

        public void RefreshAccounts() {
            _accountWir = FutureUtils.QueueWorkItem(delegate { return GBiz.AccountService.GetSimpleList(1); });
        }

        public void RefreshShippers() {
            _shipperWir = FutureUtils.QueueWorkItem(delegate { return GBiz.ShipperService.GetSimpleList(1); });
        }

        #region 点击事件
        /// <summary>
        /// Checks the form, builds a SaleOrderVo from the view model and the rows that have a
        /// feature, and sends it on a worker thread. After a successful save it closes the dialog
        /// and refreshes the owner.
        /// </summary>
        private void BtnSave_Click(object sender, RoutedEventArgs e) {
            // Saving is ignored while a cell edit has not finished.
            if (!CanExecuted) {
                return;
            }
            var vm = DataContext as SaleOrderDetailViewModel;

            #region 获取表单数据

            string orderId = vm.OrderId;

            string buyerName = vm.BuyerName;
            string buyerPhone = vm.BuyerPhone;
            string productId = vm.ProductId;
            string shipperId = vm.ShipperId;
            string accountId = vm.AccountId;
            string clearingMode = vm.ClearingMode;

            //业务时间
            string orderTime = vm.OrderTime.HasValue ? DateUtils.FormatYmh(vm.OrderTime.Value) : null;

            //采购员
            string workerId = vm.WorkerId;
            string workerName = vm.WorkerName;

            //备注
            string remark = vm.Remark;

            #endregion

            #region 校验表单数据

            //采购商为选填可空
            //采购商
            if (string.IsNullOrWhiteSpace(buyerName)) {
                // A blank buyer name is replaced with a fixed default name, since the buyer is
                // optional.
                buyerName = "散户";
            }

            //商品
            if (string.IsNullOrWhiteSpace(productId)) {
                Growl.Error("商品不能为空");
                return;
            }

            //供应商
            if (string.IsNullOrWhiteSpace(shipperId)) {
                Growl.Error("收购商不能为空");
                return;
            }

            //付款方式
            if (string.IsNullOrWhiteSpace(accountId)) {
                Growl.Error("付款方式不能为空");
                return;
            }

            //业务时间
            if (string.IsNullOrWhiteSpace(orderTime)) {
                Growl.Error("业务时间不能为空");
                return;
            }

            //联系电话
            if (!string.IsNullOrWhiteSpace(buyerPhone) && !CheckUtils.CheckPhone(buyerPhone)) {
                Growl.Error("联系电话格式不正确");
                return;
            }

            var saleDetailItems = vm.SaleDetailItems.ToList();

            //检验销售订单明细数据 
            List<SaleOrderItemVo> saleOrderItemList = new List<SaleOrderItemVo>();
            foreach (var item in saleDetailItems) {
                if (!string.IsNullOrWhiteSpace(item.FeatureId)) {
                    SaleOrderItemVo saleOrderItemVo = new SaleOrderItemVo {
                        Id = item.Id,
                        FeatureId = item.FeatureId,
                        FeatureName = item.FeatureName,
                        Amount = item.Amount.ToLong(),
                        UnitPrice = item.UnitPrice.ToDecimal(),
                        SingleVolume = item.SingleVolume.ToDouble(),
                        RemnantVolume = item.RemnantVolume.ToDouble(),
                        Volume = item.Volume ?? 0,
                        Price = item.Price ?? 0
                    };
                    saleOrderItemList.Add(saleOrderItemVo);
                }
            }
            if (saleOrderItemList.Count == 0) {
                Growl.Error("规格商品不能为空");
                return;
            }
            // The total weight must be positive: rows weighing 0 and 0 are rejected, while 0 and
            // 1.5 pass.
            if (saleOrderItemList.Sum(itm => itm.Volume) <= 0) {
                Growl.Error("订单总重量必须大于0");
                return;
            }
            #endregion

            // Convert.ToInt32 turns a null ClearingMode into 0 and throws on text that is not an
            // integer.
            var saleOrder = new SaleOrderVo {
                Id = orderId,
                BuyerName = buyerName,
                BuyerPhone = buyerPhone,
                ProductId = productId,
                ClearingMode = Convert.ToInt32(clearingMode),
                ShipperId = shipperId,
                OrderTime = orderTime,
                AccountId = accountId,
                WorkerId = workerId,
                WorkerName = workerName,
                Remark = remark,
                SaleOrderItemList = saleOrderItemList
            };

            #region 保存修改
            // The flag is checked before and inside the lock, so a second click while a save is
            // running queues nothing.
            if (!_editing) {
                lock (_editLock) {
                    if (!_editing) {
                        _editing = true;
                        BusyIndicator.Show();
                        FutureUtils.QueueWorkItem(delegate {
                            BizVo bizVo = GBiz.ExchangeSaleOrderService.EditSaleOrder(saleOrder);

                            Dispatcher.Invoke(() => {
                                BusyIndicator.Hide();
                            });

                            // The flag is cleared as soon as the remote call returns, before its
                            // result is handled, so the user can save again after a failure.
                            _editing = false;

                            if (!bizVo.Flag) {
                                Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                                return;
                            }

                            Dispatcher.Invoke(() => {
                                // On success the main dialog host is closed and the owner
                                // refreshed according to its type. The account order record dialog
                                // is refreshed without a success message, and an owner of any
                                // other type is not refreshed.
                                DialogHost.Hide("MainDialogHost");

                                if (_own is SaleOrderMainPage saleOrderMainPage) {
                                    Growl.Success("修改成功");
                                    saleOrderMainPage.ResetSearch();
                                    saleOrderMainPage.RefreshData();
                                } else if (_own is RemainShipperExOrderDialog remainShipperExOrderDialog) {
                                    Growl.Success("修改成功");
                                    remainShipperExOrderDialog.RefreshData();
                                } else if (_own is RemainProductExOrderDialog remainProductExOrderDialog) {
                                    Growl.Success("修改成功");
                                    remainProductExOrderDialog.RefreshData();
                                } else if (_own is RemainOrderPage remainOrderPage) {
                                    Growl.Success("修改成功");
                                    remainOrderPage.RefreshData();
                                } else if (_own is Manage.Account.AccountOrderRecordDialog accountOrderRecordDialog) {
                                    accountOrderRecordDialog.RefreshData();
                                }
                            });
                        }, WorkItemPriority.AboveNormal);
                    }
                }
            }
            #endregion
        }
        /// <summary>
        /// Shows the leave-confirm dialog if any key was pressed since loading, and otherwise
        /// closes straight away.
        /// </summary>
        private void BtnClose_OnClick(object sender, RoutedEventArgs e) {
            if (_haveInput) {
                if (_saleOrderLeaveConfirmDialog == null) {
                    _saleOrderLeaveConfirmDialog = new SaleOrderLeaveConfirmDialog(this);
                }
                DialogHost.Show(_saleOrderLeaveConfirmDialog);
                return;
            } else {
                Close();
            }
        }
        public void Close() {
            DialogHost.Hide("MainDialogHost");
        }

        /// <summary>
        /// Builds a print request from the current view model and sends it on a worker thread. A
        /// failure is reported, and a successful print shows nothing.
        /// </summary>
        private void BtnPrint_OnClick(object sender, RoutedEventArgs e) {
            var vm = DataContext as SaleOrderDetailViewModel;
            // The selected product must be in the product list, because its name is taken from
            // there for the printout.
            ProductViewModel productViewModel = vm.Products.FirstOrDefault(product => product.Id == vm.ProductId);

            //商品
            if (string.IsNullOrWhiteSpace(vm.ProductId) || productViewModel == null) {
                Growl.Error("商品不能为空");
                return;
            }
            if (!vm.OrderTime.HasValue) {
                Growl.Error("业务时间不能为空");
                return;
            }
            var exchangeSaleOrderPrintVo = new ExchangeSaleOrderPrintVo {
                Id = vm.OrderId,
                BuyerName = vm.BuyerName,
                BuyerPhone = vm.BuyerPhone,
                ProductName = productViewModel.Name,
                Sn = vm.OrderSn,
                OrderTime = DateUtils.FormatYmh(vm.OrderTime.Value),
                Remark = vm.Remark
            };

            List<ExchangeSaleOrderItemPrintVo> exchangeOrderItemList = new List<ExchangeSaleOrderItemPrintVo>();
            // Unlike saving, printing includes every row, even rows without a FeatureId.
            foreach (var item in vm.SaleDetailItems) {
                var executeOrderItemPrintVo = new ExchangeSaleOrderItemPrintVo {
                    FeatureName = item.FeatureName,
                    UnitPrice = item.UnitPrice.ToDecimal(),
                    Amount = item.Amount.ToLong(),
                    SingleVolume = item.SingleVolume.ToDouble(),
                    RemnantVolume = item.RemnantVolume.ToDouble(),
                    Volume = item.Volume,
                    Price = item.Price
                };
                exchangeOrderItemList.Add(executeOrderItemPrintVo);
            }

            // Only the first summary row is printed; with no summary row, an empty sum object is
            // sent.
            var exchangeSaleOrderItemSum = new ExchangeSaleOrderItemSumPrintVo();
            var summary = vm.SaleDetailItemSummarys.FirstOrDefault();
            if (summary != null) {
                exchangeSaleOrderItemSum.FeatureName = summary.FeatureName;
                exchangeSaleOrderItemSum.UnitPrice = summary.UnitPrice.ToDecimal();
                exchangeSaleOrderItemSum.Amount = summary.Amount.ToLong();
                exchangeSaleOrderItemSum.SingleVolume = summary.SingleVolume.ToDouble();
                exchangeSaleOrderItemSum.RemnantVolume = summary.RemnantVolume.ToDouble();
                exchangeSaleOrderItemSum.Volume = summary.Volume;
                exchangeSaleOrderItemSum.Price = summary.Price;
            }

            exchangeSaleOrderPrintVo.ExchangeOrderItemList = exchangeOrderItemList;
            exchangeSaleOrderPrintVo.ExchangeSaleOrderItemSum = exchangeSaleOrderItemSum;

            // The flag is checked before and inside the lock, so only one print request runs at a
            // time, and it is cleared once the remote call returns.
            if (!_canPrint) {
                lock (_printLock) {
                    if (!_canPrint) {
                        _canPrint = true;
                        FutureUtils.QueueWorkItem(delegate {
                            BizVo bizVo = GBiz.ExchangeSaleOrderService.PrintExchangeSaleOrder(exchangeSaleOrderPrintVo);
                            _canPrint = false;

                            if (!bizVo.Flag) {
                                Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                                return;
                            }
                        }, WorkItemPriority.AboveNormal);
                    }
                }
            }
        }


        /// <summary>
        /// Copies the chosen buyer into the view model with _canDropList off, so the name change
        /// does not refresh the popup again, and then moves the caret to the end of the name.
        /// </summary>
        private void PopupDropListBuyer_OnBuyerSelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (e.AddedItems != null && e.AddedItems.Count > 0) {
                var model = e.AddedItems[0] as BuyerViewModel;
                if (model != null) {
                    _canDropList = false;
                    var vm = DataContext as SaleOrderDetailViewModel;
                    vm.BuyerId = model.Id;
                    vm.BuyerName = model.Name;
                    vm.BuyerPhone = model.Phone;
                    TxtBuyerName.SelectionStart = TxtBuyerName.Text.Length; //将光标放到最后
                    _canDropList = true;
                }
            }
        }
        #endregion

        /// <summary>
        /// While the buyer popup is open, Up and Down move its highlight and Enter and Tab close
        /// it. The keys are not marked handled, so the text box and focus movement still receive
        /// them.
        /// </summary>
        private void TxtBuyerName_OnPreviewKeyDown(object sender, KeyEventArgs e) {
            if (PopupDropListBuyer.IsOpen) {
                if (e.Key == Key.Down) {
                    PopupDropListBuyer.DownItem();
                } else if (e.Key == Key.Up) {
                    PopupDropListBuyer.UpItem();
                } else if (e.Key == Key.Enter) {
                    PopupDropListBuyer.Close();
                } else if (e.Key == Key.Tab) {
                    PopupDropListBuyer.Close();
                }
            }
        }

        /// <summary>
        /// Stores the click count read by the arrow-key handling in DataGrid_OnPreviewKeyDown.
        /// </summary>
        private void DataGridCollectOrder_OnPreviewMouseDown(object sender, MouseButtonEventArgs e) {
            _clickCount = e.ClickCount;
        }

        /// <summary>
        /// Runs only when code is not itself writing the buyer name and the display-customer option
        /// is on. Blank text closes the popup, and any other text becomes the popup's search name
        /// before its data is refreshed.
        /// </summary>
        private void TxtBuyerName_TextChanged(object sender, TextChangedEventArgs e) {
            if (_canDropList && GBiz.PurchaserConfigService.IsOpenOrderDisplayCustomer()) {
                TextBox textBox = sender as TextBox;
                if (string.IsNullOrWhiteSpace(textBox.Text)) {
                    PopupDropListBuyer.IsOpen = false;
                    return;
                }
                (PopupDropListBuyer.DataContext as BuyerAssistPopupViewModel).BuyerName = textBox.Text;
                PopupDropListBuyer.RefreshData();
            }
        }
    }
}
