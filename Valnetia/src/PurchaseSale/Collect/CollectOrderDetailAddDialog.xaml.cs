/*
 * Dialog for entering a new collection order. PrepareAddCollectOrder resets the view model from
 * the session and starts four queries as work items: products, accounts, shippers and order
 * settings. It must run before Loaded, because LoadData waits on those work items, then stores the
 * warning thresholds and fills the drop-downs. Choosing a product lays out one grid row per
 * feature (up to six) and pads the rest with placeholder rows. Grid edits are checked against the
 * thresholds before Save is allowed, and Save sends one order at a time and then refreshes
 * whichever owner opened the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SeldaTro.Model.Entity;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.Pages.PurchaseSale.Remain;
using Valnetia.SDK.Extension;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Common;
using Valnetia.ViewModels.PurchaseSale.Collect;
using Action = System.Action;

namespace Valnetia.Pages.PurchaseSale.Collect
{
    /// <summary>
    /// 新增收购单对话框（收购单列表、剩余页打开）
    /// </summary>
    public partial class CollectOrderDetailAddDialog : Border
    {
        /// <summary>
        /// Whoever opened the dialog. Its type decides which page or dialog is refreshed after a
        /// successful save.
        /// </summary>
        private readonly object own;
        /// <summary>
        /// Guards the check-and-set of adding, so only one of two quick Save clicks starts a
        /// request.
        /// </summary>
        private readonly object addLock = new object();
        private bool adding;
        /// <summary>
        /// Set once any cell enters edit mode and cleared on Loaded. While it is set, changing the
        /// product keeps the typed unit prices and per-piece weights instead of loading the
        /// defaults.
        /// </summary>
        private bool cellEdited;
        /// <summary>
        /// Set by key presses reaching the dialog and cleared on Loaded. When it is set, closing
        /// asks for confirmation first.
        /// </summary>
        private bool haveInput;
        /// <summary>
        /// False while the drop-downs are loading or a farmer is being filled in from the popup.
        /// During those times text changes do not query farmer suggestions.
        /// </summary>
        private bool canDropList;
        /// <summary>
        /// True while a print request is running; Print returns early while it is set.
        /// </summary>
        private bool canPrint;
        /// <summary>
        /// Thresholds from the order settings. It stays null when the settings data is null, which
        /// turns every warning check off.
        /// </summary>
        private WarnConfigVo warnConfigVo;
        /// <summary>
        /// These confirm and success dialogs are created on first use and reused after that.
        /// </summary>
        private CollectWarningConfirmDialog collectWarningConfirmDialog;
        private CollectOrderLeaveConfirmDialog collectOrderLeaveConfirmDialog;
        private CollectOrderSuccessDialog collectOrderSuccessDialog;
        /// <summary>
        /// Pending results of the queries started in PrepareAddCollectOrder; LoadData blocks until
        /// all four finish.
        /// </summary>
        private IWorkItemResult productWir;
        private IWorkItemResult accountWir;
        private IWorkItemResult shipperWir;
        private IWorkItemResult orderConfigWir;

        /// <summary>
        /// 可以保存（单元格不在编辑中，预警已确认）
        /// </summary>
        public bool CanSaveExecuted { get; set; } = true;

        public CollectOrderDetailAddDialog(object own)
        {
            InitializeComponent();
            this.own = own;
            // A key press that reaches the dialog marks it as having input, so Close asks before
            // discarding.
            KeyDown += (o, args) => haveInput = true;
        }

        /// <summary>
        /// 准备新增：清空上一单，开始取商品、账户、收购商和开单设置
        /// </summary>
        public void PrepareAddCollectOrder()
        {
            var viewModel = DataContext as CollectOrderDetailViewModel;
            viewModel.Reset();
            // Starts false; the first edit of the unit price sets it in DataGrid_CellEditEnding.
            viewModel.RankExecuted = false;
            viewModel.OrderTime = DateUtils.ToDay();
            viewModel.WorkerId = LocalSession.WorkerId;
            viewModel.WorkerName = LocalSession.WorkerName;
            // A blank company name is stored as an empty string.
            viewModel.CompanyName = LocalSession.CompanyName.IsBlank() ? string.Empty : LocalSession.CompanyName;
            viewModel.ContactName = LocalSession.CompanyContact;
            viewModel.ContactPhone = LocalSession.CompanyPhone;
            viewModel.FullAddress = LocalSession.CompanyDetailAddress;

            // The four queries run in parallel from here. Their results are collected only in
            // LoadData, so this method must be called before the dialog loads.
            productWir = FutureUtils.QueueWorkItem(state => GBiz.ProductService.GetSimpleListWithConfig(null, 1));
            accountWir = FutureUtils.QueueWorkItem(state => GBiz.AccountService.GetSimpleList(1));
            shipperWir = FutureUtils.QueueWorkItem(state => GBiz.ShipperService.GetSimpleList(1));
            orderConfigWir = FutureUtils.QueueWorkItem(state => GBiz.CommonService.GetOrderConfig());
        }

        private void CollectOrderDetailAddDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as CollectOrderDetailViewModel;
            // The per-entry state is reset on every Loaded, so an instance shown again starts with
            // no pending save and with default prices.
            adding = false;
            cellEdited = false;
            viewModel.CanRankExecuted = true;
            InitDisplayRemain();
            LoadData();
            // Cleared after loading has started, so only keys pressed from now on count as input.
            haveInput = false;
            TxtFarmer.Focus();
        }

        /// <summary>
        /// 按设置显示或隐藏剩余量列
        /// </summary>
        public void InitDisplayRemain()
        {
            FutureUtils.QueueWorkItem(() =>
            {
                // The setting is read on a worker thread. All six remain columns are then shown or
                // collapsed together on the UI thread.
                var visibility = GBiz.PurchaserConfigService.IsOpenOrderDisplayRemain() ? Visibility.Visible : Visibility.Collapsed;
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    foreach (var column in new[] { DgtcRemainVolume, DgtcAfterRemainVolume, DgtcHoldRemainVolume, DgtcHoldAfterRemainVolume, DgtcSumRemainVolume, DgtcSumAfterRemainVolume })
                    {
                        column.Visibility = visibility;
                    }
                }));
            }, WorkItemPriority.AboveNormal);
        }

        /// <summary>
        /// 装载下拉框与预警设置，选中上次收购用的商品、账户、收购商
        /// </summary>
        public void LoadData()
        {
            var viewModel = DataContext as CollectOrderDetailViewModel;
            canDropList = false;
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                // Blocks this worker until all four queries finish; the busy mask stays up
                // meanwhile.
                FutureThreadPool.WaitAll(productWir, accountWir, shipperWir, orderConfigWir);
                Dispatcher.Invoke(() => BusyIndicator.Hide());

                var productBizVo = productWir.GetResult() as BizVo<List<ProductVo>>;
                var accountBizVo = accountWir.GetResult() as BizVo<List<AccountVo>>;
                var shipperBizVo = shipperWir.GetResult() as BizVo<List<ShipperVo>>;
                var orderConfigBizVo = orderConfigWir.GetResult() as BizVo<OrderConfigVo>;
                // Results are checked in the order products, accounts, shippers, settings. The
                // first failure is reported and loading stops, leaving canDropList false.
                var failure = new BizRemoteVo[] { productBizVo, accountBizVo, shipperBizVo, orderConfigBizVo }.FirstOrDefault(x => !x.Flag);
                if (failure != null)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(failure));
                    return;
                }

                // Last-used ids from local configuration, read on the worker thread before
                // switching to the UI thread.
                var defaultProductId = GBiz.DataConfigService.GetCollectLastProductId();
                var defaultAccountId = GBiz.DataConfigService.GetCollectLastAccountId();
                var defaultShipperId = GBiz.DataConfigService.GetCollectLastShipperId();
                var orderConfigVo = orderConfigBizVo.Data;
                if (orderConfigVo != null)
                {
                    // Each threshold is converted with a fallback of 0, and IsOverWarning treats a
                    // threshold of 0 as no warning.
                    warnConfigVo = new WarnConfigVo
                    {
                        AmountWarning = orderConfigVo.AmountWarning.ToLong(0),
                        PriceWarning = orderConfigVo.PriceWarning.ToDecimal(0),
                        VolumeWarning = orderConfigVo.VolumeWarning.ToDouble(0),
                        RemnantVolumeWarning = orderConfigVo.RemnantVolumeWarning.ToDouble(0)
                    };
                }

                Dispatcher.Invoke(() =>
                {
                    // Defaults to 1 when the settings or Payment are null. For example, Payment 2
                    // becomes the text "2".
                    viewModel.ClearingMode = Convert.ToString(orderConfigVo?.Payment ?? 1);

                    viewModel.Accounts.Clear();
                    foreach (var accountVo in accountBizVo.Data ?? new List<AccountVo>())
                    {
                        viewModel.Accounts.Add(new AccountViewModel { Id = accountVo.Id, Name = accountVo.Name });
                    }
                    // Preselects the last-used account, else the first; with no accounts the id
                    // becomes null.
                    viewModel.AccountId = (viewModel.Accounts.FirstOrDefault(a => a.Id == defaultAccountId) ?? viewModel.Accounts.FirstOrDefault())?.Id;

                    viewModel.Shippers.Clear();
                    foreach (var shipperVo in shipperBizVo.Data ?? new List<ShipperVo>())
                    {
                        viewModel.Shippers.Add(new ShipperViewModel { Id = shipperVo.Id, Name = shipperVo.Name });
                    }
                    // Shipper fallback order: the last one used, then the one named 主号, then the
                    // first in the list.
                    viewModel.ShipperId = (viewModel.Shippers.FirstOrDefault(s => s.Id == defaultShipperId)
                                           ?? viewModel.Shippers.FirstOrDefault(s => s.Name == "主号")
                                           ?? viewModel.Shippers.FirstOrDefault())?.Id;

                    viewModel.Products.Clear();
                    foreach (var productVo in productBizVo.Data ?? new List<ProductVo>())
                    {
                        var productViewModel = new ProductViewModel { Id = productVo.Id, Name = productVo.Name };
                        // Each feature carries its price defaults. DisplayName joins the feature
                        // and product names, so feature A of product P is shown as A(P).
                        foreach (var feature in productVo.ProductFeatures)
                        {
                            productViewModel.ProductFeatures.Add(new ProductFeatureViewModel
                            {
                                FeatureId = feature.Id,
                                FeatureName = feature.Name,
                                Sequence = feature.Sequence,
                                DisplayName = feature.Name + "(" + productVo.Name + ")",
                                FixSinglePrice = feature.FixSinglePrice,
                                RankDifferPrice = feature.RankDifferPrice,
                                PrepareSingleVolume = feature.PrepareSingleVolume,
                                LastCollectUnitPrice = feature.LastCollectUnitPrice
                            });
                        }
                        viewModel.Products.Add(productViewModel);
                    }
                    // Last-used product, else the first, else null.
                    viewModel.ProductId = (viewModel.Products.FirstOrDefault(p => p.Id == defaultProductId) ?? viewModel.Products.FirstOrDefault())?.Id;
                });
                // Dispatcher.Invoke has finished the UI work by this point, so farmer suggestions
                // are enabled only after the lists are filled.
                canDropList = true;
            }, WorkItemPriority.AboveNormal);
        }

        /// <summary>
        /// 选了商品：每个规格一行（最多6行），单价取固定单价，否则上次收购单价
        /// </summary>
        private void CboxProduct_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores events that only remove a selection, such as when the product list is
            // cleared and refilled.
            if (e.AddedItems == null || e.AddedItems.Count == 0)
            {
                return;
            }
            var viewModel = DataContext as CollectOrderDetailViewModel;
            var product = (ProductViewModel) e.AddedItems[0];
            // At most six features get rows. For example, a product with 8 features shows the
            // first 6, and a product with 2 features leaves 4 placeholder rows.
            var features = product.ProductFeatures.Take(6).ToList();
            // Rows beyond the new feature count are removed first. The remaining rows are reused
            // by position, so the amounts already typed in them are kept.
            foreach (var extra in viewModel.CollectDetailItems.Skip(features.Count).ToList())
            {
                viewModel.CollectDetailItems.Remove(extra);
            }
            for (var idx = 0; idx < features.Count; idx++)
            {
                var feature = features[idx];
                var item = idx < viewModel.CollectDetailItems.Count ? viewModel.CollectDetailItems[idx] : null;
                if (item == null)
                {
                    // A new row points back to the order view model and gets DataType 1; the
                    // placeholder rows below get neither.
                    item = new CollectOrderDetailItemViewModel { CollectOrderDetail = viewModel, DataType = 1 };
                    viewModel.CollectDetailItems.Add(item);
                }
                item.RowId = idx;
                item.FeatureId = feature.FeatureId;
                item.FeatureName = feature.FeatureName;
                item.RankDifferPrice = feature.RankDifferPrice.GetValueOrDefault();
                item.FixSinglePrice = feature.FixSinglePrice.GetValueOrDefault();
                item.PrepareSingleVolume = feature.PrepareSingleVolume.GetValueOrDefault();
                // Once any cell has been edited, the typed price and weight are kept. Otherwise
                // the fixed price wins, then the last collection price, then 0; for example, a
                // null fixed price with a last price of 3.5 gives 3.5.
                if (!cellEdited)
                {
                    item.UnitPrice = (feature.FixSinglePrice ?? feature.LastCollectUnitPrice ?? 0).ToStr();
                    item.SingleVolume = feature.PrepareSingleVolume.ToStr("0");
                }
                item.RefreshZeroForNull();
            }

            viewModel.RefreshSummary();
            // Placeholder rows pad the grid to six rows; for example, 4 feature rows get 2
            // placeholders.
            viewModel.CollectDetailItemHolds.Clear();
            for (var i = viewModel.CollectDetailItems.Count; i < 6; i++)
            {
                viewModel.CollectDetailItemHolds.Add(new CollectOrderDetailItemViewModel());
            }
            // Remain amounts for the new product are fetched using the currently selected shipper.
            RefreshProductRemainData(product.Id, viewModel.ShipperId);
        }

        private void CboShipper_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                var viewModel = DataContext as CollectOrderDetailViewModel;
                // Fetches remain amounts again for the current product with the newly chosen
                // shipper.
                RefreshProductRemainData(viewModel.ProductId, ((ShipperViewModel) e.AddedItems[0]).Id);
            }
        }

        /// <summary>
        /// 开启了“开单显示剩余量”时，查询各规格在该收购商处的剩余量
        /// </summary>
        public void RefreshProductRemainData(string productId, string shipperId)
        {
            FutureUtils.QueueWorkItem(() =>
            {
                // The setting is checked again on the worker thread, so no query is made while the
                // remain display is off.
                if (!GBiz.PurchaserConfigService.IsOpenOrderDisplayRemain())
                {
                    return;
                }
                var bizVo = GBiz.ExchangeRemainService.GetFeatureRemainListBy(productId, shipperId);
                if (!bizVo.Flag)
                {
                    // A failed query is skipped without a message, and the rows keep their
                    // previous remain values.
                    return;
                }
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    var viewModel = DataContext as CollectOrderDetailViewModel;
                    foreach (var vo in bizVo.Data)
                    {
                        // Values are matched to rows by feature id. Features without a row are
                        // skipped, and rows without a match keep their old value.
                        var item = viewModel.CollectDetailItems.FirstOrDefault(x => x.FeatureId == vo.ProductFeatureId);
                        if (item != null)
                        {
                            item.RemainVolume = vo.RemainVolume;
                        }
                    }
                }));
            });
        }

        /// <summary>
        /// 回车、Tab 跳到下一个可编辑的单元格（回车向下，Tab 向右）
        /// </summary>
        private void DataGrid_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            var grid = (DataGrid) sender;
            if ((e.Key != Key.Return && e.Key != Key.Tab) || grid.CurrentItem == null || grid.CurrentCell.Column == null)
            {
                return;
            }
            // Marking the key handled stops the grid's own Enter and Tab behaviour.
            e.Handled = true;
            // Limits the search to one full pass over all cells, so a grid with no writable column
            // stops after that pass.
            var cells = grid.Items.Count * grid.Columns.Count;
            var row = grid.Items.IndexOf(grid.CurrentItem);
            var column = grid.CurrentCell.Column.DisplayIndex;
            for (var step = 0; step < cells; step++)
            {
                if (e.Key == Key.Return)
                {
                    // Enter moves down the column and wraps to the top of the next column. For
                    // example, with 3 rows, leaving row 2 of column 1 lands on row 0 of column 2.
                    row = (row + 1) % grid.Items.Count;
                    column = row == 0 ? (column + 1) % grid.Columns.Count : column;
                }
                else
                {
                    // Tab moves right along the row and wraps to the first column of the next row;
                    // from the last row it wraps back to row 0.
                    column = (column + 1) % grid.Columns.Count;
                    row = column == 0 ? (row + 1) % grid.Items.Count : row;
                }
                // Only the column's IsReadOnly flag is checked, and the first writable column
                // reached ends the search.
                if (!grid.Columns[column].IsReadOnly)
                {
                    break;
                }
            }
            // The chosen cell becomes current and opens in edit mode at once.
            grid.CurrentCell = new DataGridCellInfo(grid.Items[row], grid.Columns[column]);
            grid.BeginEdit();
        }

        private void DataGridCollectOrder_PreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
        {
            var viewModel = DataContext as CollectOrderDetailViewModel;
            // Save stays blocked from the moment a cell enters edit mode until CellEditEnding
            // finishes without a warning.
            CanSaveExecuted = false;
            cellEdited = true;
            // Enabled only while the unit price column is being edited.
            viewModel.CanRankExecuted = Convert.ToString(e.Column.Header) == "单价";
            ((DataGrid) sender).SelectedCells.Clear();
        }

        /// <summary>
        /// 编辑完一格：单价改过后不再按档差改其它行；超过预警值时请用户确认
        /// </summary>
        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            var item = e.Row.Item as CollectOrderDetailItemViewModel;
            if (item != null)
            {
                var header = Convert.ToString(e.Column.Header);
                // Normalises the row's fields before the warning check reads them.
                item.RefreshZeroForNull();
                if (header == "单价")
                {
                    (DataContext as CollectOrderDetailViewModel).RankExecuted = true;
                }
                // When a value is over its threshold, the confirm dialog is given this cell and
                // shown, and CanSaveExecuted is left false here.
                if (IsOverWarning(header, item))
                {
                    if (collectWarningConfirmDialog == null)
                    {
                        collectWarningConfirmDialog = new CollectWarningConfirmDialog(this);
                    }
                    collectWarningConfirmDialog.setMessage(header, "设置-预警设置");
                    collectWarningConfirmDialog.DataGridCellInfo = new DataGridCellInfo(e.Row.Item, e.Column);
                    DialogHost.Show(collectWarningConfirmDialog);
                    return;
                }
            }
            // Reached when the edit is within the limits or the row is not an order row.
            CanSaveExecuted = true;
        }

        /// <summary>
        /// 该列的值是否高于预警设置（预警值为0表示不预警）
        /// </summary>
        private bool IsOverWarning(string header, CollectOrderDetailItemViewModel item)
        {
            // Without loaded settings, no edit is ever flagged.
            if (warnConfigVo == null)
            {
                return false;
            }
            switch (header)
            {
                case "单价":
                    // The comparison is strictly greater. For example, a price warning of 10 flags
                    // 10.01 but not 10, and a warning of 0 turns the check off.
                    return warnConfigVo.PriceWarning > 0 && item.UnitPrice.ToDecimal() > warnConfigVo.PriceWarning;
                case "件数":
                    return warnConfigVo.AmountWarning > 0 && item.Amount.ToLong() > warnConfigVo.AmountWarning;
                case "每件重量":
                    return warnConfigVo.VolumeWarning > 0 && item.SingleVolume.ToDouble() > warnConfigVo.VolumeWarning;
                case "零头":
                    return warnConfigVo.RemnantVolumeWarning > 0 && item.RemnantVolume.ToDouble() > warnConfigVo.RemnantVolumeWarning;
                default:
                    return false;
            }
        }

        /// <summary>
        /// 由界面内容组装收购单（校验不过时提示并返回null）
        /// </summary>
        private CollectOrderVo BuildCollectOrder()
        {
            var viewModel = DataContext as CollectOrderDetailViewModel;
            // The checks run in a fixed order and stop at the first failure, so one error is shown
            // at a time.
            if (viewModel.ProductId.IsBlank())
            {
                Growl.Error("商品不能为空");
                return null;
            }
            if (viewModel.ShipperId.IsBlank())
            {
                Growl.Error("收购商不能为空");
                return null;
            }
            if (viewModel.AccountId.IsBlank())
            {
                Growl.Error("付款方式不能为空");
                return null;
            }
            if (viewModel.OrderTime == null)
            {
                Growl.Error("业务时间不能为空");
                return null;
            }
            if (!viewModel.FarmerPhone.IsBlank() && !CheckUtils.CheckPhone(viewModel.FarmerPhone))
            {
                Growl.Error("联系电话格式不正确");
                return null;
            }
            // Only rows with a feature id are sent, which drops the placeholder rows; the text
            // fields are converted to numbers here.
            var items = viewModel.CollectDetailItems.Where(x => !x.FeatureId.IsBlank()).Select(x => new CollectOrderItemVo
            {
                FeatureId = x.FeatureId,
                FeatureName = x.FeatureName,
                Amount = x.Amount.ToLong(),
                UnitPrice = x.UnitPrice.ToDecimal(),
                SingleVolume = x.SingleVolume.ToDouble(),
                RemnantVolume = x.RemnantVolume.ToDouble(),
                Volume = x.Volume,
                Price = x.Price
            }).ToList();
            if (items.Count == 0)
            {
                Growl.Error("规格商品不能为空");
                return null;
            }
            // Single rows may have zero weight, but the total must be positive; for example, two
            // rows of 0 are rejected.
            if (items.Sum(x => x.Volume) <= 0d)
            {
                Growl.Error("订单总重量必须大于0");
                return null;
            }
            // A blank farmer name is replaced with the fixed name 散户.
            return new CollectOrderVo
            {
                FarmerName = viewModel.FarmerName.IsBlank() ? "散户" : viewModel.FarmerName,
                FarmerPhone = viewModel.FarmerPhone,
                ProductId = viewModel.ProductId,
                ShipperId = viewModel.ShipperId,
                AccountId = viewModel.AccountId,
                ClearingMode = viewModel.ClearingMode.ToInt(),
                OrderTime = DateUtils.FormatYmh(viewModel.OrderTime.Value),
                WorkerId = viewModel.WorkerId,
                WorkerName = viewModel.WorkerName,
                Remark = viewModel.Remark,
                CollectOrderItemList = items
            };
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            // Blocked while a cell is being edited or a warning has not been confirmed.
            if (!CanSaveExecuted)
            {
                return;
            }
            // Validation runs on the UI thread before the lock, so invalid input shows its error
            // without touching adding.
            var collectOrderVo = BuildCollectOrder();
            if (collectOrderVo == null)
            {
                return;
            }
            // The lock makes the test and set of adding one step, so only the first of two quick
            // clicks goes on.
            lock (addLock)
            {
                if (adding)
                {
                    return;
                }
                adding = true;
            }
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.ExchangeCollectOrderService.AddCollectOrder(collectOrderVo);
                // Cleared on the worker as soon as the call returns, before the UI is updated, so
                // another save is allowed even after a failure.
                adding = false;
                Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                    if (!bizVo.Flag)
                    {
                        UIHelper.HandleRemoteResult(bizVo);
                        return;
                    }
                    // After closing, the owner's type picks the follow-up. The order list page has
                    // its search reset, reloads and shows the success dialog with the saved order;
                    // the remain dialogs and the remain page only reload. Any other owner gets no
                    // refresh.
                    DialogHost.Hide("MainDialogHost");
                    if (own is CollectOrderMainPage page)
                    {
                        page.ResetSearch();
                        page.RefreshData();
                        if (collectOrderSuccessDialog == null)
                        {
                            collectOrderSuccessDialog = new CollectOrderSuccessDialog(page);
                        }
                        collectOrderSuccessDialog.LoadCollectOrder(bizVo.Data);
                        DialogHost.Show(collectOrderSuccessDialog);
                    }
                    else if (own is RemainShipperExOrderDialog shipperDialog)
                    {
                        shipperDialog.RefreshData();
                    }
                    else if (own is RemainProductExOrderDialog productDialog)
                    {
                        productDialog.RefreshData();
                    }
                    else if (own is RemainOrderPage remainOrderPage)
                    {
                        remainOrderPage.RefreshData();
                    }
                });
            }, WorkItemPriority.AboveNormal);
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            // With no key pressed since loading, the dialog closes without asking.
            if (!haveInput)
            {
                Close();
                return;
            }
            if (collectOrderLeaveConfirmDialog == null)
            {
                collectOrderLeaveConfirmDialog = new CollectOrderLeaveConfirmDialog(this);
            }
            DialogHost.Show(collectOrderLeaveConfirmDialog);
        }

        public void Close()
        {
            // Hides the top dialog on MainDialogHost; the view model keeps its contents until
            // PrepareAddCollectOrder resets them.
            DialogHost.Hide("MainDialogHost");
        }

        /// <summary>
        /// 打印未保存的收购单
        /// </summary>
        private void BtnPrint_OnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as CollectOrderDetailViewModel;
            // Printing needs only a known product; no other field is checked.
            var product = viewModel.Products.FirstOrDefault(p => p.Id == viewModel.ProductId);
            if (product == null)
            {
                Growl.Error("商品不能为空");
                return;
            }
            // The first summary row becomes the totals line of the printout.
            var sum = viewModel.CollectDetailItemSummarys.First();
            var printVo = new ExchangeCollectOrderPrintVo
            {
                FarmerName = viewModel.FarmerName,
                FarmerPhone = viewModel.FarmerPhone,
                ProductName = product.Name,
                OrderTime = DateUtils.FormatYmh(viewModel.OrderTime ?? DateUtils.ToDay()),
                Remark = viewModel.Remark,
                ExchangeOrderItemList = viewModel.CollectDetailItems.Select(x => new ExchangeCollectOrderItemPrintVo
                {
                    FeatureName = x.FeatureName,
                    UnitPrice = x.UnitPrice.ToDecimal(),
                    Amount = x.Amount.ToLong(),
                    SingleVolume = x.SingleVolume.ToDouble(),
                    RemnantVolume = x.RemnantVolume.ToDouble(),
                    Volume = x.Volume,
                    Price = x.Price
                }).ToList(),
                ExchangeCollectOrderItemSum = new ExchangeCollectOrderItemSumPrintVo
                {
                    FeatureName = sum.FeatureName,
                    UnitPrice = sum.UnitPrice.ToDecimal(),
                    Amount = sum.Amount.ToLong(),
                    RemnantVolume = sum.RemnantVolume.ToDouble(),
                    Volume = sum.Volume,
                    Price = sum.Price
                }
            };
            // The print object is built before this check; while a print is running, the click is
            // dropped.
            if (canPrint)
            {
                return;
            }
            canPrint = true;
            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.ExchangeCollectOrderService.PrintExchangeCollectOrder(printVo);
                // Cleared when the print call returns, before any error is shown.
                canPrint = false;
                if (!bizVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                }
            }, WorkItemPriority.AboveNormal);
        }

        private void TxtFarmerName_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Suggestions run only after the drop-downs have loaded and only while the customer
            // display setting is on.
            if (canDropList && GBiz.PurchaserConfigService.IsOpenOrderDisplayCustomer())
            {
                var text = ((TextBox) sender).Text;
                if (string.IsNullOrWhiteSpace(text))
                {
                    // Blank text hides the popup instead of querying.
                    PopupDropListFarmer.IsOpen = false;
                    return;
                }
                (PopupDropListFarmer.DataContext as FarmerAssistPopupViewModel).FarmerName = text;
                // The popup runs its query with the typed name set on its own view model.
                PopupDropListFarmer.RefreshData();
            }
        }

        private void PopupDropListFarmer_OnFarmerSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var farmer = e.AddedItems != null && e.AddedItems.Count > 0 ? e.AddedItems[0] as FarmerViewModel : null;
            if (farmer != null)
            {
                // Turned off while the name and phone are filled in, so the text change this
                // causes does not start another suggestion query.
                canDropList = false;
                var viewModel = DataContext as CollectOrderDetailViewModel;
                viewModel.FarmerId = farmer.Id;
                viewModel.FarmerName = farmer.Name;
                viewModel.FarmerPhone = farmer.Phone;
                // Puts the caret after the filled-in name.
                TxtFarmer.SelectionStart = TxtFarmer.Text.Length;
                canDropList = true;
            }
        }

        private void TxtFarmer_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // While the popup is open, Up and Down move its selection and Enter or Tab close it.
            // None of these keys are marked handled, so the text box still receives them.
            if (!PopupDropListFarmer.IsOpen)
            {
                return;
            }
            if (e.Key == Key.Down)
            {
                PopupDropListFarmer.DownItem();
            }
            else if (e.Key == Key.Up)
            {
                PopupDropListFarmer.UpItem();
            }
            else if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                PopupDropListFarmer.Close();
            }
        }
    }
}
