using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Pages.Common;
using Valnetia.Pages.PurchaseSale.Remain;
using SeldaTro.Model.Entity;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Utils;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Common;
using Valnetia.ViewModels.PurchaseSale.Collect;
using Valnetia.SDK.Extension;
using Valnetia.SDK.Future;
using static SeldaTro.Support.GBiz;

namespace Valnetia.Pages.PurchaseSale.Collect
{
    /// <summary>
    /// CollectOrderDetailEditDialog.xaml 的交互逻辑
    /// </summary>
    public partial class CollectOrderDetailEditDialog : Border
    {
        /// <summary>
        /// The object that opened this dialog; after a successful save it is tested against five
        /// page and dialog types, and the first match is refreshed.
        /// </summary>
        private readonly Object own;

        /// <summary>
        /// Created on the first threshold breach and reused after that; each use gets the message
        /// and the grid cell that went over the limit.
        /// </summary>
        private CollectWarningConfirmDialog collectWarningConfirmDialog;

        /// <summary>
        /// Warning thresholds copied from the order configuration in LoadData. It stays null when
        /// the configuration data is null, and then DataGrid_CellEditEnding skips every threshold
        /// check.
        /// </summary>
        private WarnConfigVo warnConfigVo;

        /// <summary>
        /// Set by any key press in the dialog (see the constructor) and cleared after LoadData is
        /// started; BtnClose_OnClick asks for confirmation only when it is true.
        /// </summary>
        private bool haveInput = false;//判断是否有修改 默认为否

        /// <summary>
        /// Click count of the last mouse press on the grid; arrow-key cell moves run only while it
        /// is 0 or 1, and it goes back to 0 when a cell edit ends without a warning.
        /// </summary>
        private int clickCount = 0;

        /// <summary>
        /// True from PreparingCellForEdit until an edit ends without a warning; arrow keys move
        /// between cells only while it is set.
        /// </summary>
        private bool cellEditing = false;

        /// <summary>
        /// Created the first time the user closes with changes and reused after that.
        /// </summary>
        private CollectOrderLeaveConfirmDialog collectOrderLeaveConfirmDialog;

        /// <summary>
        /// 记录真实拉取的产品ID
        /// </summary>
        private string seftProductId;

        /// <summary>
        /// Guards Save so that only one edit request runs at a time; it is checked before and again
        /// inside editLock, and the worker clears it once the remote call returns, whether that
        /// call succeeded or failed.
        /// </summary>
        private bool editing = false;

        private object editLock = new Object();

        /// <summary>
        /// While false, TxtFarmerName_TextChanged does not refresh the farmer popup. LoadData and
        /// the popup selection handler clear it around their own writes to the farmer fields, so
        /// text set by code does not reopen the list.
        /// </summary>
        private bool canDropList = true;

        /// <summary>
        /// False from PrepareEditCollectOrder until LoadData finishes. CboxProduct_SelectionChanged
        /// does nothing meanwhile, so setting ProductId during loading does not rebuild the item
        /// rows.
        /// </summary>
        private bool canFeatureLoad = false;//是否可以加载规格标志

        /// <summary>
        /// True while a print request is running; clicks on Print during that time do nothing.
        /// </summary>
        private bool canPrint = false;

        private object printLock = new Object();

        /// <summary>
        /// Save returns at once while this is false. It is cleared when a cell enters edit mode and
        /// set again only when an edit ends without a threshold warning.
        /// </summary>
        public bool CanExecuted { get; set; } = true;

        /// <summary>
        /// The rows loaded from the server for the order's own product (the same instances added to
        /// CollectDetailItems); they are copied back into the grid when the user selects that
        /// product again.
        /// </summary>
        private List<CollectOrderDetailItemViewModel> selfItemList = new List<CollectOrderDetailItemViewModel>();

        /// <summary>
        /// The constructor only stores the owner and hooks change tracking; data is fetched by
        /// PrepareEditCollectOrder and shown by LoadData.
        /// </summary>
        public CollectOrderDetailEditDialog(Object own)
        {
            InitializeComponent();
            this.own = own;
            // Any key press anywhere in the dialog counts as a change, including navigation keys.
            this.KeyDown += (o, args) => haveInput = true;
        }

        /// <summary>
        /// Background fetch handles assigned by the Refresh methods that PrepareEditCollectOrder
        /// calls. LoadData waits on all five, so they have to be assigned before the Loaded event
        /// fires.
        /// </summary>
        private IWorkItemResult detailWir;
        private IWorkItemResult productWir;
        private IWorkItemResult accountWir;
        private IWorkItemResult shipperWir;
        private IWorkItemResult orderConfigWir;

        /// <summary>
        /// 打开整个窗口的时候会加载数据
        /// </summary>
        private void CollectOrderDetailDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            // LoadData only queues work, so haveInput is cleared before the data arrives and any
            // key pressed from here on counts as a change.
            editing = false;
            LoadData();
            haveInput = false;
        }

        /// <summary>
        /// Runs entirely on a worker thread and reaches the UI through the Dispatcher. It needs a
        /// CollectOrderDetailViewModel as DataContext and the five fetch handles set by
        /// PrepareEditCollectOrder.
        /// </summary>
        public void LoadData()
        {
            var viewModel = DataContext as CollectOrderDetailViewModel;
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                // Blocks only the worker thread; the busy indicator stays up until every fetch has
                // finished.
                FutureThreadPool.WaitAll(detailWir, productWir, accountWir, shipperWir, orderConfigWir);

                Dispatcher.Invoke(() => BusyIndicator.Hide());

                // Results are checked in order detail, product, account, shipper, config, and the
                // first failure ends loading. In that case canFeatureLoad stays false, so later
                // product changes are ignored until the dialog is prepared again.
                var detailBizVo = detailWir.GetResult() as BizVo<ExchangeCollectOrderVo>;
                if (!detailBizVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(detailBizVo));
                    return;
                }
                var productBizVo = productWir.GetResult() as BizVo<List<ProductVo>>;
                if (!productBizVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(productBizVo));
                    return;
                }

                var accountBizVo = accountWir.GetResult() as BizVo<List<AccountVo>>;
                if (!accountBizVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(accountBizVo));
                    return;
                }
                var shipperBizVo = shipperWir.GetResult() as BizVo<List<ShipperVo>>;
                if (!shipperBizVo.Flag)
                {
                    // Shipper and configuration failures show only the Mistake text through Growl,
                    // while the first three go through UIHelper.HandleRemoteResult.
                    Dispatcher.Invoke(() => Growl.Error(shipperBizVo.Mistake, 3));
                    return;
                }
                var orderConfigBizVo = orderConfigWir.GetResult() as BizVo<OrderConfigVo>;
                if (!orderConfigBizVo.Flag)
                {
                    Dispatcher.Invoke(() => Growl.Error(orderConfigBizVo.Mistake, 3));
                    return;
                }
                // Cleared before the farmer name is written into the view model, so the bound text
                // change does not open the farmer popup.
                canDropList = false;
                var orderConfigVo = orderConfigBizVo.Data;
                // A threshold that converts to 0 disables its check, because
                // DataGrid_CellEditEnding tests each limit for being greater than 0 first.
                // AmountWarning falls back to 0 when it cannot be converted.
                if (orderConfigVo != null)
                {
                    if (warnConfigVo == null)
                    {
                        warnConfigVo = new WarnConfigVo();
                    }
                    warnConfigVo.AmountWarning = orderConfigVo.AmountWarning.ToLong(0L);
                    warnConfigVo.PriceWarning = orderConfigVo.PriceWarning.ToDecimal();
                    warnConfigVo.VolumeWarning = orderConfigVo.VolumeWarning.ToDouble();
                    warnConfigVo.RemnantVolumeWarning = orderConfigVo.RemnantVolumeWarning.ToDouble();
                }
                ExchangeCollectOrderVo collectOrderVo = detailBizVo.Data;
                // Remembered so that CboxProduct_SelectionChanged can tell when the user goes back
                // to the order's own product and restore selfItemList.
                seftProductId = collectOrderVo.ProductId;
                // Invoke waits until the header fields are set on the UI thread before the worker
                // goes on.
                Dispatcher.Invoke(() =>
                {
                    viewModel.CollectDetailItems.Clear();
                    selfItemList.Clear();
                    viewModel.OrderSn = collectOrderVo.Sn;
                    viewModel.WorkerId = collectOrderVo.WorkerId;
                    viewModel.WorkerName = collectOrderVo.WorkerName;
                    viewModel.FarmerName = collectOrderVo.FarmerName;
                    viewModel.FarmerPhone = collectOrderVo.FarmerPhone;
                    viewModel.FarmerId = collectOrderVo.FarmerId;
                    // Convert.ToDateTime throws a FormatException when the order time text cannot
                    // be parsed.
                    viewModel.OrderTime = Convert.ToDateTime(collectOrderVo.OrderTime);
                    viewModel.Remark = collectOrderVo.Remark;
                    // Kept as text for the bound selector; BtnSave_Click converts it back with
                    // Convert.ToInt32.
                    viewModel.ClearingMode = Convert.ToString(collectOrderVo.ClearingMode);
                });
                var productVoList = productBizVo.Data;
                // The product, account and shipper lists are rebuilt with BeginInvoke, so the
                // worker does not wait for them.
                Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    viewModel.Products.Clear();
                    if (productVoList != null && productVoList.Count > 0)
                    {
                        foreach (var productVo in productVoList)
                        {
                            var productViewModel = new ProductViewModel {Id = productVo.Id, Name = productVo.Name};
                            // Each product's ProductFeatures is enumerated directly, so the
                            // service has to return a list for every product.
                            foreach (var productFeatureVo in productVo.ProductFeatures)
                            {
                                // DisplayName joins feature and product, for example feature "A"
                                // of product "B" gives "A(B)".
                                var productFeatureViewModel = new ProductFeatureViewModel
                                {
                                    FeatureId = productFeatureVo.Id,
                                    FeatureName = productFeatureVo.Name,
                                    Sequence = productFeatureVo.Sequence,
                                    DisplayName = productFeatureVo.Name + "(" + productViewModel.Name + ")",
                                    FixSinglePrice = productFeatureVo.FixSinglePrice,
                                    RankDifferPrice = productFeatureVo.RankDifferPrice,
                                    PrepareSingleVolume = productFeatureVo.PrepareSingleVolume
                                };
                                productViewModel.ProductFeatures.Add(productFeatureViewModel);
                            }
                            viewModel.Products.Add(productViewModel);
                        }
                    }
                    // If the order's product is not among the fetched products, it is added with
                    // the name stored on the order, so the combo box can still show the current
                    // selection.
                    if (viewModel.Products.All(x => x.Id != collectOrderVo.ProductId))
                    {
                        viewModel.Products.Add(new ProductViewModel {Id = collectOrderVo.ProductId, Name = collectOrderVo.ProductName});
                    }
                    // Selecting the product here raises the product SelectionChanged handler, but
                    // canFeatureLoad is still false, so the loaded rows are kept.
                    viewModel.ProductId = collectOrderVo.ProductId;
                }));
                var accountVoList = accountBizVo.Data;
                Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    viewModel.Accounts.Clear();
                    if (accountVoList != null && accountVoList.Count > 0)
                    {
                        foreach (var accountVo in accountVoList)
                        {
                            var accountViewModel = new AccountViewModel {Id = accountVo.Id, Name = accountVo.Name};
                            viewModel.Accounts.Add(accountViewModel);
                        }
                    }
                    // Same fallback as for products: the order's own account is added when the
                    // fetched list does not contain it.
                    if (viewModel.Accounts.All(x => x.Id != collectOrderVo.AccountId))
                    {
                        viewModel.Accounts.Add(new AccountViewModel {Id = collectOrderVo.AccountId, Name = collectOrderVo.AccountName});
                    }
                    viewModel.AccountId = collectOrderVo.AccountId;
                }));
                var shipperVoList = shipperBizVo.Data;
                Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    viewModel.Shippers.Clear();
                    if (shipperVoList != null && shipperVoList.Count > 0)
                    {
                        foreach (var shipperVo in shipperVoList)
                        {
                            var shipperViewModel = new ShipperViewModel {Id = shipperVo.Id, Name = shipperVo.Name};
                            viewModel.Shippers.Add(shipperViewModel);
                        }
                    }
                    // Same fallback for the order's shipper.
                    if (viewModel.Shippers.All(x => x.Id != collectOrderVo.ShipperId))
                    {
                        viewModel.Shippers.Add(new ShipperViewModel {Id = collectOrderVo.ShipperId, Name = collectOrderVo.ShipperName});
                    }
                    viewModel.ShipperId = collectOrderVo.ShipperId;
                }));
                var collectOrderItemVoList = collectOrderVo.ExchangeOrderItemList;
                Dispatcher.Invoke(() =>
                {
                    // RankExecuted is held true while the rows are added and the summary
                    // refreshed, and cleared afterwards; the same bracket is used when the product
                    // changes.
                    viewModel.RankExecuted = true;
                    foreach (var collectOrderItemVo in collectOrderItemVoList)
                    {
                        // Numeric fields are kept as text for the editable cells; Volume and Price
                        // become 0 when the server sends null.
                        var collectOrderDetailItemViewModel = new CollectOrderDetailItemViewModel
                        {
                            Id = collectOrderItemVo.Id,
                            FeatureId = collectOrderItemVo.FeatureId,
                            FeatureName = collectOrderItemVo.FeatureName,
                            SingleVolume = collectOrderItemVo.SingleVolume.ToStr(),
                            UnitPrice = collectOrderItemVo.UnitPrice.ToStr(),
                            Amount = collectOrderItemVo.Amount.ToStr(),
                            Volume = collectOrderItemVo.Volume ?? 0,
                            Price = collectOrderItemVo.Price ?? 0,
                            RemnantVolume = collectOrderItemVo.RemnantVolume.ToStr(),
                            CollectOrderDetail = viewModel
                        };
                        viewModel.CollectDetailItems.Add(collectOrderDetailItemViewModel);
                        // The same row objects go into both the grid list and selfItemList.
                        selfItemList.Add(collectOrderDetailItemViewModel);
                    }
                    viewModel.RefreshSummary();
                    viewModel.RankExecuted = false;
                    viewModel.CollectDetailItemHolds.Clear();
                    // Pads the grid with empty placeholder rows up to six in all: 4 loaded rows
                    // give 2 placeholders, 6 or more give none.
                    for (int i = viewModel.CollectDetailItems.Count; i < 6; i++)
                    {
                        var itemVo = new CollectOrderDetailItemViewModel();
                        viewModel.CollectDetailItemHolds.Add(itemVo);
                    }
                });

                // The remain setting is read on the worker thread, and remaining volumes are
                // fetched for the order's product and the shipper currently in the view model.
                if (PurchaserConfigService.IsOpenOrderDisplayRemain())
                {
                    RefreshProductRemainData(collectOrderVo.ProductId, viewModel.ShipperId);
                }
                Dispatcher.Invoke(() =>
                {
                    // When the order carries no clearing mode, the payment value from the order
                    // configuration is used.
                    if (string.IsNullOrWhiteSpace(viewModel.ClearingMode))
                    {
                        viewModel.ClearingMode = Convert.ToString(orderConfigVo.Payment);
                    }
                });
                // Only after everything is queued do product changes start rebuilding rows and
                // farmer typing start opening the popup.
                canFeatureLoad = true;
                canDropList = true;
            });
        }

        /// <summary>
        /// Rebuilds the item rows for the newly selected product; it does nothing while
        /// canFeatureLoad is false.
        /// </summary>
        private void CboxProduct_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0 && canFeatureLoad)
            {
                var viewModel = DataContext as CollectOrderDetailViewModel;
                viewModel.RankExecuted = true;
                var newVal = e.AddedItems[0] as ProductViewModel;
                // Going back to the order's own product replaces the rows with fresh copies of
                // selfItemList, each marked DataType 1.
                if (newVal.Id == seftProductId)
                {
                    viewModel.CollectDetailItems.Clear();
                    foreach (var itm in selfItemList)
                    {
                        var itemVo = new CollectOrderDetailItemViewModel
                        {
                            Id = itm.Id,
                            FeatureId = itm.FeatureId,
                            FeatureName = itm.FeatureName,
                            SingleVolume = itm.SingleVolume,
                            UnitPrice = itm.UnitPrice,
                            Amount = itm.Amount,
                            Volume = itm.Volume,
                            Price = itm.Price,
                            RemnantVolume = itm.RemnantVolume,
                            CollectOrderDetail = viewModel,
                            DataType = 1
                        };
                        viewModel.CollectDetailItems.Add(itemVo);
                    }
                }
                else
                {
                    // Only the first six features are used. With 4 current rows and 3 features,
                    // the last row is removed and the first three are relabelled. With 2 rows and
                    // 5 features, both rows are relabelled and 3 zeroed rows are added.
                    var features = newVal.ProductFeatures.Take(6).ToList();
                    if (features != null && features.Count > 0)
                    {
                        int i = 0;
                        int count = viewModel.CollectDetailItems.Count;
                        int featureCount = features.Count;
                        if (count > featureCount)
                        {
                            // The extra rows are copied into a list first, because the collection
                            // is modified inside the loop.
                            foreach (var detailItemViewModel in viewModel.CollectDetailItems.Skip(featureCount).ToList())
                            {
                                viewModel.CollectDetailItems.Remove(detailItemViewModel);
                            }
                        }
                        foreach (ProductFeatureViewModel productFeatureViewModel in features)
                        {
                            CollectOrderDetailItemViewModel detailItemViewModel;
                            // A reused row keeps its Id and entered numbers and takes the new
                            // feature's name and id. Only new rows get a null Id, the feature's
                            // price and volume settings, and zero unit price and single volume.
                            if (i < count)
                            {
                                detailItemViewModel = viewModel.CollectDetailItems[i];
                                detailItemViewModel.RowId = i;
                                detailItemViewModel.FeatureName = productFeatureViewModel.FeatureName;
                                detailItemViewModel.FeatureId = productFeatureViewModel.FeatureId;
                            }
                            else
                            {
                                detailItemViewModel = new CollectOrderDetailItemViewModel();
                                detailItemViewModel.RowId = i;
                                detailItemViewModel.CollectOrderDetail = viewModel;
                                detailItemViewModel.Id = null;
                                detailItemViewModel.FeatureName = productFeatureViewModel.FeatureName;
                                detailItemViewModel.FeatureId = productFeatureViewModel.FeatureId;
                                detailItemViewModel.RankDifferPrice = productFeatureViewModel.RankDifferPrice ?? 0;
                                detailItemViewModel.FixSinglePrice = productFeatureViewModel.FixSinglePrice ?? 0;
                                detailItemViewModel.PrepareSingleVolume = productFeatureViewModel.PrepareSingleVolume ?? 0;
                                detailItemViewModel.UnitPrice = "0";
                                detailItemViewModel.SingleVolume = "0";
                                detailItemViewModel.DataType = 1;
                                viewModel.CollectDetailItems.Add(detailItemViewModel);
                            }
                            // Runs for reused and new rows alike, after the feature fields are
                            // set.
                            detailItemViewModel.RefreshZeroForNull();
                            i++;
                        }
                    }
                    else
                    {
                        // A product with no features leaves the grid with no item rows, only
                        // placeholders.
                        viewModel.CollectDetailItems.Clear();
                    }
                }
                viewModel.RefreshSummary();
                viewModel.CollectDetailItemHolds.Clear();
                // Recomputes the placeholders the same way as LoadData, so the grid shows six
                // lines whenever there are fewer than six real rows.
                for (int i = viewModel.CollectDetailItems.Count; i < 6; i++)
                {
                    var itemVo = new CollectOrderDetailItemViewModel();
                    viewModel.CollectDetailItemHolds.Add(itemVo);
                }
                viewModel.RankExecuted = false;

                if (PurchaserConfigService.IsOpenOrderDisplayRemain())
                {
                    // Remaining volumes are fetched for the new product with the current shipper.
                    RefreshProductRemainData(newVal.Id, viewModel.ShipperId);
                }
            }
        }

        /// <summary>
        /// A new shipper triggers a remaining-volume refresh for the current product when the
        /// remain display is enabled; it changes nothing else.
        /// </summary>
        private void CboShipper_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                var viewModel = DataContext as CollectOrderDetailViewModel;
                var newVal = e.AddedItems[0] as ShipperViewModel;
                if (PurchaserConfigService.IsOpenOrderDisplayRemain())
                {
                    RefreshProductRemainData(viewModel.ProductId, newVal.Id);
                }
            }
        }

        /// <summary>
        /// 查询并更新剩余量
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="shipperId"></param>
        public void RefreshProductRemainData(string productId, string shipperId)
        {
            // The lookup runs on a worker thread. A failed result is dropped without any message,
            // and the old RemainVolume values stay as they were.
            FutureUtils.QueueWorkItem(() =>
            {
                var productFeatureRemainSummaryVoListVo = ExchangeRemainService.GetFeatureRemainListBy(productId, shipperId);
                if (!productFeatureRemainSummaryVoListVo.Flag)
                {
                    return;
                }
                var productFeatureRemainSummaryVoList = productFeatureRemainSummaryVoListVo.Data;
                Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    var viewModel = DataContext as CollectOrderDetailViewModel;
                    foreach (var productFeatureRemainSummaryVo in productFeatureRemainSummaryVoList)
                    {
                        // Matches by FeatureId and updates only the first matching row. Remain
                        // entries without a row are ignored, and rows without an entry keep their
                        // previous value.
                        var itm = viewModel.CollectDetailItems.FirstOrDefault(x => x.FeatureId == productFeatureRemainSummaryVo.ProductFeatureId);
                        if (itm != null)
                        {
                            itm.RemainVolume = productFeatureRemainSummaryVo.RemainVolume;
                        }
                    }
                }));
            });
        }

        #region DataGridCollectOrder 表格事件

        /// <summary>
        ///  单元格正在编辑
        /// </summary>
        private void DataGrid_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The current cell's DisplayIndex is used as an index into grid.Columns for every key
            // handled here.
            DataGrid grid = sender as DataGrid;

            //如果是回车键 光标往下移动
            if (e.Key == Key.Return)
            {
                // Enter moves down the same column. From the last row it jumps to row 0 of the
                // next writable column, and after the last column to the first writable one.
                // Example with 5 columns where column 3 is read-only, at the last row in column 2:
                // column 3 is skipped, so the target is row 0, column 4.
                if (grid.CurrentItem != null)
                {
                    e.Handled = true;
                    //获取当前位置？
                    int currentX = grid.Items.IndexOf(grid.CurrentItem);//当前X坐标
                    int currentY = grid.CurrentCell.Column.DisplayIndex;//当前Y坐标
                    int nextX = currentX;
                    int nextY = currentY;

                    //如果是最后一行 X位置坐标为0
                    if (currentX == grid.Items.Count - 1)
                    {
                        nextX = 0;
                        //移动到下一列
                        nextY++;
                        //如果移动后的位置是只读状态则继续往后移动
                        while (nextY <= grid.Columns.Count - 1 && grid.Columns[nextY].IsReadOnly)
                        {
                            nextY++;
                        }
                        //超出最后一列时，从第一个可写的列开始
                        if (nextY >= grid.Columns.Count)
                        {
                            for (int i = 0; i < grid.Columns.Count; i++)
                            {
                                if (!grid.Columns[i].IsReadOnly)
                                {
                                    nextY = i;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        nextX = currentX + 1;
                    }
                    grid.CurrentCell = new DataGridCellInfo(grid.Items[nextX], grid.Columns[nextY]);
                    // The target cell is opened for editing at once, so typing can go on without
                    // another click.
                    grid.BeginEdit();

                    //选中到下个单元格
                    grid.SelectedCells.Add(grid.CurrentCell);
                }
            }

            //如果是Tab键 左右移动
            if (e.Key == Key.Tab)
            {
                // Tab moves right, skipping read-only columns. After the last column it goes to
                // the first writable column of the next row, and after the last row back to row 0.
                if (grid.CurrentItem != null)
                {
                    e.Handled = true;
                    //获取当前位置？
                    int currentX = grid.Items.IndexOf(grid.CurrentItem);//当前X坐标
                    int currentY = grid.CurrentCell.Column.DisplayIndex;//当前Y坐标
                    int columnCount = grid.Columns.Count;
                    int rowCount = grid.Items.Count;
                    int nextX = currentX;
                    int nextY = currentY;
                    if (currentY < columnCount)
                    {
                        nextY++;
                        //如果移动后的位置是只读状态则继续往后移动
                        while (nextY <= columnCount - 1 && grid.Columns[nextY].IsReadOnly)
                        {
                            nextY++;
                        }
                        //超出最后一列时换到下一行，从第一个可写的列开始
                        if (nextY >= columnCount)
                        {
                            nextX = currentX + 1;
                            if (nextX >= rowCount)
                            {
                                nextX = 0;
                            }
                            if (nextY >= grid.Columns.Count)
                            {
                                for (int i = 0; i < columnCount; i++)
                                {
                                    if (!grid.Columns[i].IsReadOnly)
                                    {
                                        nextY = i;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // Like Enter, the move ends by opening the target cell in edit mode; Tab does
                    // not add the cell to SelectedCells.
                    grid.CurrentCell = new DataGridCellInfo(grid.Items[nextX], grid.Columns[nextY]);
                    grid.BeginEdit();
                }
            }

            // Arrow keys move between cells only while a cell is being edited and the last click
            // on the grid was not a double-click; otherwise the key goes on to the editor or grid
            // unchanged.
            if (e.Key == Key.Down || e.Key == Key.Up || e.Key == Key.Right || e.Key == Key.Left)
            {
                if (clickCount == 0 || clickCount == 1)
                {
                    //如果单元格为编辑状态-支持文本类型
                    if (cellEditing && grid.CurrentItem != null)
                    {
                        e.Handled = true;
                        //获取当前位置？
                        int currentX = grid.Items.IndexOf(grid.CurrentItem);//当前X坐标
                        int currentY = grid.CurrentCell.Column.DisplayIndex;//当前Y坐标
                        int columnCount = grid.Columns.Count;
                        int rowCount = grid.Items.Count;
                        int nextX = currentX;
                        int nextY = currentY;

                        // Each arrow moves one step and stops at the grid edge; unlike Enter and
                        // Tab, read-only columns are not skipped.
                        if (e.Key == Key.Down)
                        {
                            if (nextX < rowCount - 1)
                            {
                                nextX++;
                            }
                            else
                            {
                                nextX = rowCount - 1;
                            }
                        }
                        else if (e.Key == Key.Up)
                        {
                            if (nextX > 0)
                            {
                                nextX--;
                            }
                            else
                            {
                                nextX = 0;
                            }
                        }
                        if (e.Key == Key.Right)
                        {
                            if (nextY < columnCount - 1)
                            {
                                nextY++;
                            }
                            else
                            {
                                nextY = columnCount - 1;
                            }
                        }
                        else if (e.Key == Key.Left)
                        {
                            if (nextY > 0)
                            {
                                nextY--;
                            }
                            else
                            {
                                nextY = 0;
                            }
                        }
                        grid.CurrentCell = new DataGridCellInfo(grid.Items[nextX], grid.Columns[nextY]);
                        // The edit is committed after the current cell moves, and the target cell
                        // is not put into edit mode.
                        grid.CommitEdit();
                    }
                }
            }
        }
        #endregion


        /// <summary>
        /// 开始准备进入编辑状态
        /// </summary>
        private void DataGridCollectOrder_PreparingCellForEdit(object sender,
            DataGridPreparingCellForEditEventArgs e)
        {
            // Entering edit mode blocks Save and turns on arrow-key cell moves until
            // DataGrid_CellEditEnding runs.
            var grid = sender as DataGrid;
            CanExecuted = false;
            cellEditing = true;
            var viewModel = DataContext as CollectOrderDetailViewModel;
            if (e.Row.Item != null)
            {
                var header = Convert.ToString(e.Column.Header);
                // The header text is compared literally, so CanRankExecuted is true only when the
                // column is the unit-price column.
                viewModel.CanRankExecuted = header == "单价";
            }
            // Selection is cleared so that only the edited cell stays highlighted.
            grid.SelectedCells.Clear();
        }

        /// <summary>
        /// 编辑完成
        /// </summary>
        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            var viewModel = DataContext as CollectOrderDetailViewModel;
            if (e.Row.Item != null)
            {
                var header = Convert.ToString(e.Column.Header);
                var itemViewModel = e.Row.Item as CollectOrderDetailItemViewModel;
                // Null fields are turned into zeros before the threshold checks read them.
                itemViewModel.RefreshZeroForNull();
                // All four threshold checks run only when the row's unit price is non-blank, even
                // when another column was edited.
                if (itemViewModel != null && itemViewModel.UnitPrice.IsNoneBlank())
                {
                    //更新单价的调价格
                    if (header == "单价")
                    {
                        // Editing the unit price sets RankExecuted, and it is not cleared in this
                        // handler.
                        viewModel.RankExecuted = true;
                        // Example: PriceWarning 10 and unit price "12.5" give 12.5 > 10, so the
                        // warning dialog opens with this cell. The return skips the resets at the
                        // end, leaving CanExecuted false and cellEditing true.
                        if (warnConfigVo != null && warnConfigVo.PriceWarning > 0
                            && itemViewModel.UnitPrice.ToDecimal() > warnConfigVo.PriceWarning)
                        {
                            if (collectWarningConfirmDialog == null)
                            {
                                collectWarningConfirmDialog = new CollectWarningConfirmDialog(this);
                            }
                            collectWarningConfirmDialog.setMessage("单价", "设置-预警设置");
                            collectWarningConfirmDialog.DataGridCellInfo = new DataGridCellInfo(e.Row.Item, e.Column);
                            DialogHost.Show(collectWarningConfirmDialog);
                            return;
                        }
                    }
                    else if (header == "件数")
                    {
                        // The piece count is compared as a long with AmountWarning; the same
                        // return path applies.
                        if (warnConfigVo != null && warnConfigVo.AmountWarning > 0
                            && itemViewModel.Amount.ToLong() > warnConfigVo.AmountWarning)
                        {
                            if (collectWarningConfirmDialog == null)
                            {
                                collectWarningConfirmDialog = new CollectWarningConfirmDialog(this);
                            }
                            collectWarningConfirmDialog.setMessage("件数", "设置-预警设置");
                            collectWarningConfirmDialog.DataGridCellInfo = new DataGridCellInfo(e.Row.Item, e.Column);
                            DialogHost.Show(collectWarningConfirmDialog);
                            return;
                        }
                    }
                    else if (header == "每件重量")
                    {
                        // The per-piece weight is compared as a double with VolumeWarning.
                        if (warnConfigVo != null && warnConfigVo.VolumeWarning > 0
                            && itemViewModel.SingleVolume.ToDouble() > warnConfigVo.VolumeWarning)
                        {
                            if (collectWarningConfirmDialog == null)
                            {
                                collectWarningConfirmDialog = new CollectWarningConfirmDialog(this);
                            }
                            collectWarningConfirmDialog.setMessage("每件重量", "设置-预警设置");
                            collectWarningConfirmDialog.DataGridCellInfo = new DataGridCellInfo(e.Row.Item, e.Column);
                            DialogHost.Show(collectWarningConfirmDialog);
                            return;
                        }
                    }
                    else if (header == "零头")
                    {
                        // The remainder value is compared as a double with RemnantVolumeWarning.
                        if (warnConfigVo != null && warnConfigVo.RemnantVolumeWarning > 0
                             && itemViewModel.RemnantVolume.ToDouble() > warnConfigVo.RemnantVolumeWarning)
                        {
                            if (collectWarningConfirmDialog == null)
                            {
                                collectWarningConfirmDialog = new CollectWarningConfirmDialog(this);
                            }
                            collectWarningConfirmDialog.setMessage("零头", "设置-预警设置");
                            collectWarningConfirmDialog.DataGridCellInfo = new DataGridCellInfo(e.Row.Item, e.Column);
                            DialogHost.Show(collectWarningConfirmDialog);
                            return;
                        }
                    }
                }
            }
            // Reached only when no warning was shown; this unblocks Save and ends arrow-key cell
            // navigation.
            CanExecuted = true;
            clickCount = 0;
            cellEditing = false;
        }

        /// <summary>
        /// 准备编辑当前订单
        /// </summary>
        /// <param name="orderId"></param>
        public void PrepareEditCollectOrder(String orderId)
        {
            // Cleared first so that the product selection change caused by Reset or loading cannot
            // rebuild rows with stale data.
            canFeatureLoad = false;
            var orderViewModel = DataContext as CollectOrderDetailViewModel;
            orderViewModel.Reset();
            // OrderId has to be set before RefreshDetail, which reads it on this thread.
            orderViewModel.OrderId = orderId;
            orderViewModel.RankExecuted = false;
            InitDisplayRemain();
            // The five fetches run in parallel; only their handles are stored here, and LoadData
            // collects the results.
            RefreshDetail();
            RefreshPurchaser();
            RefreshProducts();
            RefreshAccounts();
            RefreshShippers();
            RefreshOrderConfig();
        }
        /// <summary>
        /// Reads the remain setting on a worker thread, then shows or hides the six remain columns
        /// on the UI thread.
        /// </summary>
        public void InitDisplayRemain()
        {
            FutureUtils.QueueWorkItem(() =>
            {
                var openDisplayRemain = PurchaserConfigService.IsOpenOrderDisplayRemain();
                Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    var viewModel = DataContext as CollectOrderDetailViewModel;
                    viewModel.IsDisplayRemain = openDisplayRemain;
                    if (viewModel.IsDisplayRemain)
                    {
                        DgtcRemainVolume.Visibility = Visibility.Visible;
                        DgtcAfterRemainVolume.Visibility = Visibility.Visible;
                        DgtcSumRemainVolume.Visibility = Visibility.Visible;
                        DgtcSumAfterRemainVolume.Visibility = Visibility.Visible;
                        DgtcHoldAfterRemainVolume.Visibility = Visibility.Visible;
                        DgtcHoldRemainVolume.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        DgtcRemainVolume.Visibility = Visibility.Collapsed;
                        DgtcAfterRemainVolume.Visibility = Visibility.Collapsed;
                        DgtcSumRemainVolume.Visibility = Visibility.Collapsed;
                        DgtcSumAfterRemainVolume.Visibility = Visibility.Collapsed;
                        DgtcHoldAfterRemainVolume.Visibility = Visibility.Collapsed;
                        DgtcHoldRemainVolume.Visibility = Visibility.Collapsed;
                    }
                }));
            });
        }
        public void RefreshOrderConfig()
        {
            // The handle is read by LoadData, which reports a failed result and stops loading.
            orderConfigWir = FutureUtils.QueueWorkItem((state) =>
            {
                return CommonService.GetOrderConfig();
            });
        }

        public void RefreshDetail()
        {
            var viewModel = DataContext as CollectOrderDetailViewModel;
            // The order id is captured on the calling thread, so the worker does not touch the
            // view model.
            var orderId = viewModel.OrderId;
            detailWir = FutureUtils.QueueWorkItem((state) =>
            {
                return ExchangeCollectOrderService.GetOrderDetail(orderId);
            });
        }


        public void RefreshPurchaser()
        {
            var viewModel = DataContext as CollectOrderDetailViewModel;
            // Fills the purchaser header at once from LocalSession, without a remote call; a blank
            // company name becomes an empty string.
            viewModel.CompanyName = string.IsNullOrWhiteSpace(LocalSession.CompanyName)
                    ? string.Empty
                    : LocalSession.CompanyName;
            viewModel.ContactName = LocalSession.CompanyContact;
            viewModel.ContactPhone = LocalSession.CompanyPhone;
            viewModel.FullAddress = LocalSession.CompanyDetailAddress;
        }

        public void RefreshProducts()
        {
            productWir = FutureUtils.QueueWorkItem((state) =>
            {
                return ProductService.GetSimpleListWithConfig(null, 1);
            });
        }

        public void RefreshAccounts()
        {
            accountWir = FutureUtils.QueueWorkItem((state) =>
            {
                return AccountService.GetSimpleList(1);
            });
        }

        public void RefreshShippers()
        {
            shipperWir = FutureUtils.QueueWorkItem((state) =>
            {
                return ShipperService.GetSimpleList(1);
            });
        }

        /// <summary>
        /// Validates the form, builds the order from the non-empty rows and sends it on a worker
        /// thread. Nothing happens while a cell edit is open or a warning is pending.
        /// </summary>
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            if (!CanExecuted)
            {
                return;
            }
            var viewModel = DataContext as CollectOrderDetailViewModel;
            var id = viewModel.OrderId;
            // A blank farmer name is saved as the fixed walk-in text instead of being rejected.
            var farmerName = string.IsNullOrWhiteSpace(viewModel.FarmerName) ? "散户" : viewModel.FarmerName;
            var farmerPhone = viewModel.FarmerPhone;
            var productId = viewModel.ProductId;
            var shipperId = viewModel.ShipperId;
            var accountId = viewModel.AccountId;
            var clearingMode = viewModel.ClearingMode;
            // A null order time becomes null text here, and the check below then rejects it.
            var orderTime = viewModel.OrderTime == null ? null : DateUtils.FormatYmh(viewModel.OrderTime.Value);
            var workerId = viewModel.WorkerId;
            var workerName = viewModel.WorkerName;
            var remark = viewModel.Remark;
            // The checks run in this order, and only the first failure is shown.
            if (string.IsNullOrWhiteSpace(productId))
            {
                Growl.Error("商品不能为空");
                return;
            }
            if (string.IsNullOrWhiteSpace(shipperId))
            {
                Growl.Error("收购商不能为空");
                return;
            }
            if (string.IsNullOrWhiteSpace(accountId))
            {
                Growl.Error("付款方式不能为空");
                return;
            }
            if (string.IsNullOrWhiteSpace(clearingMode))
            {
                Growl.Error("结算方式不能为空");
                return;
            }
            if (string.IsNullOrWhiteSpace(orderTime))
            {
                Growl.Error("业务时间不能为空");
                return;
            }
            // The phone number is validated only when one was entered.
            if (!string.IsNullOrWhiteSpace(farmerPhone) && !CheckUtils.CheckPhone(farmerPhone))
            {
                Growl.Error("联系电话格式不正确");
                return;
            }
            var collectOrderItemViewModel = viewModel.CollectDetailItems.ToList();
            var collectOrderItemVoList = new List<CollectOrderItemVo>();
            foreach (var itemViewModel in collectOrderItemViewModel)
            {
                //表格多一行为空的行，需要过滤
                if (String.IsNullOrWhiteSpace(itemViewModel.FeatureId))
                {
                    continue;
                }
                var itemVo = new CollectOrderItemVo();
                itemVo.Id = itemViewModel.Id;
                itemVo.FeatureId = itemViewModel.FeatureId;
                itemVo.FeatureName = itemViewModel.FeatureName;
                // The text cells are converted to numbers here; Volume and Price are already
                // numeric on the row.
                itemVo.Amount = itemViewModel.Amount.ToLong();
                itemVo.UnitPrice = itemViewModel.UnitPrice.ToDecimal();
                itemVo.SingleVolume = itemViewModel.SingleVolume.ToDouble();
                itemVo.RemnantVolume = itemViewModel.RemnantVolume.ToDouble();
                itemVo.Volume = itemViewModel.Volume;
                itemVo.Price = itemViewModel.Price;
                collectOrderItemVoList.Add(itemVo);
            }
            if (collectOrderItemVoList.Count == 0)
            {
                Growl.Error("规格商品不能为空");
                return;
            }
            // Example: two rows with volumes 0 and 0 sum to 0, so the save is rejected even though
            // rows exist.
            if (collectOrderItemVoList.Sum(itm => itm.Volume) <= 0)
            {
                Growl.Error("订单总重量必须大于0");
                return;
            }
            var collectOrderVo = new CollectOrderVo();
            collectOrderVo.Id = id;
            collectOrderVo.FarmerName = farmerName;
            collectOrderVo.FarmerPhone = farmerPhone;
            collectOrderVo.ProductId = productId;
            // Convert.ToInt32 throws a FormatException when ClearingMode is not numeric text.
            collectOrderVo.ClearingMode = Convert.ToInt32(clearingMode);
            collectOrderVo.ShipperId = shipperId;
            collectOrderVo.OrderTime = orderTime;
            collectOrderVo.AccountId = accountId;
            collectOrderVo.WorkerId = workerId;
            collectOrderVo.WorkerName = workerName;
            collectOrderVo.Remark = remark;
            collectOrderVo.CollectOrderItemList = collectOrderItemVoList;
            // The flag is checked before and again inside the lock, so two fast clicks queue only
            // one request.
            if (!editing)
            {
                lock (editLock)
                {
                    if (!editing)
                    {
                        editing = true;
                        BusyIndicator.Show();
                        FutureUtils.QueueWorkItem(() =>
                        {
                            var remoteVo = ExchangeCollectOrderService.EditCollectOrder(collectOrderVo);
                            Dispatcher.Invoke(() => BusyIndicator.Hide());
                            // Cleared before the result is checked, so a failed save can be
                            // retried.
                            editing = false;
                            if (!remoteVo.Flag)
                            {
                                Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(remoteVo));
                                return;
                            }
                            Dispatcher.Invoke(() =>
                            {
                                // The dialog host is closed before the owner is refreshed.
                                DialogHost.Hide("MainDialogHost");
                                // The owner types are tried in this order and only the first match
                                // is refreshed. The main page also has its search reset, and the
                                // account record dialog is refreshed without a success message.
                                var page = own as CollectOrderMainPage;
                                if (page != null)
                                {
                                    Growl.Success("修改成功");
                                    page.ResetSearch();
                                    page.RefreshData();
                                    return;
                                }
                                var page1 = own as RemainShipperExOrderDialog;
                                if (page1 != null)
                                {
                                    Growl.Success("修改成功");
                                    page1.RefreshData();
                                    return;
                                }
                                var page2 = own as RemainProductExOrderDialog;
                                if (page2 != null)
                                {
                                    Growl.Success("修改成功");
                                    page2.RefreshData();
                                    return;
                                }
                                var page3 = own as RemainOrderPage;
                                if (page3 != null)
                                {
                                    Growl.Success("修改成功");
                                    page3.RefreshData();
                                    return;
                                }
                                var page4 = own as Pages.Manage.Account.AccountOrderRecordDialog;
                                if (page4 != null)
                                {
                                    page4.RefreshData();
                                    return;
                                }
                            });
                        });
                    }
                }
            }
        }


        /// <summary>
        /// 关闭窗口事件
        /// </summary>
        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            // Any key press since loading counts as a change, even when no value was altered.
            if (haveInput)
            {
                if (collectOrderLeaveConfirmDialog == null)
                {
                    collectOrderLeaveConfirmDialog = new CollectOrderLeaveConfirmDialog(this);
                }
                DialogHost.Show(collectOrderLeaveConfirmDialog);
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// Closes the host by its identifier; the leave-confirm dialog receives this instance and
        /// can call Close.
        /// </summary>
        public void Close()
        {
            DialogHost.Hide("MainDialogHost");
        }


        /// <summary>
        /// 打印
        /// </summary>
        private void BtnPrint_OnClick(object sender, RoutedEventArgs e)
        {
            // Builds the print data from what is on screen, not from the saved order, so unsaved
            // edits are printed too.
            var collectOrderMainViewModel = DataContext as CollectOrderDetailViewModel;
            var currentProduct = collectOrderMainViewModel.Products.FirstOrDefault(product => product.Id == collectOrderMainViewModel.ProductId);
            // The product has to be set and also present in the loaded product list, because its
            // name is taken from there.
            if (string.IsNullOrWhiteSpace(collectOrderMainViewModel.ProductId) || currentProduct == null)
            {
                Growl.Error("商品不能为空");
                return;
            }
            if (collectOrderMainViewModel.OrderTime == null)
            {
                Growl.Error("业务时间不能为空");
                return;
            }

            var exchangeCollectOrderPrintVo = new ExchangeCollectOrderPrintVo()
            {
                Id = collectOrderMainViewModel.OrderId,
                FarmerName = collectOrderMainViewModel.FarmerName,
                FarmerPhone = collectOrderMainViewModel.FarmerPhone,
                ProductName = currentProduct.Name,
                Sn = collectOrderMainViewModel.OrderSn,
                OrderTime = DateUtils.FormatYmh(collectOrderMainViewModel.OrderTime.Value),
                Remark = collectOrderMainViewModel.Remark
            };

            var collectOrderItemList = new List<ExchangeCollectOrderItemPrintVo>();
            // Every row in CollectDetailItems is printed, including rows without a FeatureId,
            // which Save would skip.
            foreach (var collectOrderDetailItemViewModel in collectOrderMainViewModel.CollectDetailItems)
            {
                var item = new ExchangeCollectOrderItemPrintVo
                {
                    FeatureName = collectOrderDetailItemViewModel.FeatureName,
                    UnitPrice = collectOrderDetailItemViewModel.UnitPrice.ToDecimal(),
                    Amount = collectOrderDetailItemViewModel.Amount.ToLong(),
                    SingleVolume = collectOrderDetailItemViewModel.SingleVolume.ToDouble(),
                    RemnantVolume = collectOrderDetailItemViewModel.RemnantVolume.ToDouble(),
                    Volume = collectOrderDetailItemViewModel.Volume,
                    Price = collectOrderDetailItemViewModel.Price
                };
                collectOrderItemList.Add(item);
            }

            var exchangeCollectOrderItemSummaryPrintVo = new ExchangeCollectOrderItemSumPrintVo();
            // Only the first summary row is used; when there is none, an empty summary object is
            // sent.
            var collectOrderDetailItemSumViewModel = collectOrderMainViewModel.CollectDetailItemSummarys.FirstOrDefault();
            if (collectOrderDetailItemSumViewModel != null)
            {
                exchangeCollectOrderItemSummaryPrintVo.FeatureName = collectOrderDetailItemSumViewModel.FeatureName;
                exchangeCollectOrderItemSummaryPrintVo.UnitPrice = collectOrderDetailItemSumViewModel.UnitPrice.ToDecimal();
                exchangeCollectOrderItemSummaryPrintVo.Amount = collectOrderDetailItemSumViewModel.Amount.ToLong();
                exchangeCollectOrderItemSummaryPrintVo.SingleVolume = collectOrderDetailItemSumViewModel.SingleVolume.ToDouble();
                exchangeCollectOrderItemSummaryPrintVo.RemnantVolume = collectOrderDetailItemSumViewModel.RemnantVolume.ToDouble();
                exchangeCollectOrderItemSummaryPrintVo.Volume = collectOrderDetailItemSumViewModel.Volume;
                exchangeCollectOrderItemSummaryPrintVo.Price = collectOrderDetailItemSumViewModel.Price;
            }
            exchangeCollectOrderPrintVo.ExchangeOrderItemList = collectOrderItemList;
            exchangeCollectOrderPrintVo.ExchangeCollectOrderItemSum = exchangeCollectOrderItemSummaryPrintVo;
            // The flag is checked before and again inside the lock, so only one print request runs
            // at a time.
            if (!canPrint)
            {
                lock (printLock)
                {
                    if (!canPrint)
                    {
                        canPrint = true;
                        FutureUtils.QueueWorkItem(() =>
                       {
                           var remoteVo = ExchangeCollectOrderService.PrintExchangeCollectOrder(exchangeCollectOrderPrintVo);
                           // Cleared as soon as the remote call returns. Failures are shown
                           // through HandleRemoteResult, and success shows nothing.
                           canPrint = false;
                           if (!remoteVo.Flag)
                           {
                               Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(remoteVo));
                           }
                       });
                    }
                }
            }
        }

        /// <summary>
        /// Drives the farmer lookup popup: a blank name closes it, any other text becomes the
        /// filter and reloads the list.
        /// </summary>
        private void TxtFarmerName_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Skipped while canDropList is false, so text written by code does not reopen the
            // list, and also when the customer display setting is off.
            if (canDropList && PurchaserConfigService.IsOpenOrderDisplayCustomer())
            {
                TextBox txt = sender as TextBox;
                if (string.IsNullOrWhiteSpace(txt.Text))
                {
                    PopupDropListFarmer.IsOpen = false;
                    return;
                }
                (PopupDropListFarmer.DataContext as FarmerAssistPopupViewModel).FarmerName = txt.Text;
                PopupDropListFarmer.RefreshData();
            }
        }
        /// <summary>
        /// canDropList is cleared around the copy so the new farmer name does not trigger another
        /// lookup, and the caret goes to the end of the text.
        /// </summary>
        private void PopupDropListFarmer_OnFarmerSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                var farmerVo = e.AddedItems[0] as FarmerViewModel;
                if (farmerVo != null)
                {
                    canDropList = false;
                    var viewModel = DataContext as CollectOrderDetailViewModel;
                    viewModel.FarmerId = farmerVo.Id;
                    viewModel.FarmerName = farmerVo.Name;
                    viewModel.FarmerPhone = farmerVo.Phone;
                    TxtFarmer.SelectionStart = TxtFarmer.Text.Length;
                    canDropList = true;
                }
            }
        }

        /// <summary>
        /// Runs only while the popup is open. Arrows move the selection, Enter and Tab close it,
        /// and e.Handled is not set, so the text box still gets the key.
        /// </summary>
        private void TxtFarmer_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (PopupDropListFarmer.IsOpen)
            {
                if (e.Key == Key.Down)
                {
                    PopupDropListFarmer.DownItem();
                    return;
                }
                if (e.Key == Key.Up)
                {
                    PopupDropListFarmer.UpItem();
                    return;
                }
                if (e.Key == Key.Return)
                {
                    PopupDropListFarmer.Close();
                    return;
                }
                if (e.Key == Key.Tab)
                {
                    PopupDropListFarmer.Close();
                    return;
                }
            }
        }
        /// <summary>
        /// Records single or double clicks, so DataGrid_OnPreviewKeyDown can leave arrow keys to
        /// the cell editor after a double-click.
        /// </summary>
        private void DataGridCollectOrder_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            clickCount = e.ClickCount;
        }
    }

}
