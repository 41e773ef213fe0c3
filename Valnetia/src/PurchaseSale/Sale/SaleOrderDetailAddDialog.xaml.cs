/*
 * Runs the dialog for entering a new sale order. PrepareAddSaleOrder resets the bound
 * SaleOrderDetailViewModel and queues four background fetches: products, accounts, shippers and
 * order config. The Loaded handler's LoadData waits for all four, then fills the combo boxes,
 * warning thresholds and remembered defaults on the UI thread. Choosing a product rebuilds up to
 * six detail rows from its features and pads the grid with placeholder rows; product or shipper
 * changes can also refresh each feature's remaining stock. Grid key and edit handlers share the
 * cellEdited, cellEditing and clickCount flags and gate saving through CanSaveExecuted, while Save
 * and Print each post one request at a time from the current rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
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

namespace Valnetia.Pages.PurchaseSale.Sale
{
    /// <summary>
    ///     SaleOrderDetailAddDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SaleOrderDetailAddDialog
    {
        /// <summary>
        /// Guards the check-and-set of the adding flag in BtnSave_Click, so two clicks close
        /// together cannot both queue a save.
        /// </summary>
        private readonly object addLock = new object();
        /// <summary>
        /// The page or dialog that opened this one. After a successful save it is type-tested
        /// against several page types to decide whose RefreshData to call.
        /// </summary>
        private readonly object own;
        /// <summary>
        /// Plays the same role for canPrint in BtnPrint_OnClick as addLock does for adding.
        /// </summary>
        private readonly object printLock = new object();

        /// <summary>
        /// True from the moment a save is queued until the remote call returns. It is set back to
        /// false on the worker thread, not on the UI thread.
        /// </summary>
        private bool adding;
        /// <summary>
        /// Set on the first cell edit and cleared only in the Loaded handler. Once it is true,
        /// product changes stop overwriting unit price and per-piece weight on reused rows, and
        /// newly added rows start at "0".
        /// </summary>
        private bool cellEdited;
        private SaleWarningConfirmDialog saleWarningConfirmDialog;

        /// <summary>
        /// True from PreparingCellForEdit until a CellEditEnding that reaches its final lines.
        /// Arrow keys move the current cell only while it is true.
        /// </summary>
        private bool cellEditing;
        /// <summary>
        /// Blocks buyer-name autocomplete until LoadData has filled every list, and while a chosen
        /// buyer is being written back into the text box.
        /// </summary>
        private bool canDropList;
        /// <summary>
        /// Despite its name, this is true while a print request is in flight, and it blocks further
        /// print requests until the worker resets it.
        /// </summary>
        private bool canPrint;
        private SaleOrderLeaveConfirmDialog saleOrderLeaveConfirmDialog;
        /// <summary>
        /// Holds thresholds copied from the order config. It stays null until LoadData succeeds,
        /// and each warning check treats null or a threshold of 0 as disabled.
        /// </summary>
        private WarnConfigVo warnConfigVo;

        /// <summary>
        /// Cleared when a cell enters edit mode and restored when editing ends, so BtnSave_Click
        /// returns at once while a grid cell is mid-edit.
        /// </summary>
        public bool CanSaveExecuted { get; set; } = true;
        /// <summary>
        /// Handles of the fetches queued by PrepareAddSaleOrder. LoadData blocks on all four and
        /// reads their results, so PrepareAddSaleOrder has to run before the dialog loads.
        /// </summary>
        private IWorkItemResult productWir;
        /// <summary>
        /// Set by any key press in the dialog and cleared at the end of the Loaded handler.
        /// BtnClose_OnClick uses it to decide whether to ask before closing.
        /// </summary>
        private bool haveInput;
        private IWorkItemResult accountWir;
        private IWorkItemResult shipperWir;
        private IWorkItemResult orderConfigWir;


        /// <summary>
        /// Click count from the last mouse-down on the grid: 1 for a single click, 2 for a double
        /// click. Arrow-key navigation runs only when it is 0 or 1, and CellEditEnding resets it to
        /// 0.
        /// </summary>
        private int clickCount = 0;

        /// <summary>
        /// The constructor stores the opener for the post-save refresh. The KeyDown handler marks
        /// that the user has typed something, which the close prompt depends on.
        /// </summary>
        public SaleOrderDetailAddDialog(object own)
        {
            InitializeComponent();
            this.own = own;
            KeyDown += (o, args) => { haveInput = true; };
        }

        /// <summary>
        /// Resets the save and edit flags and re-enables ranking. It then starts the stock-column
        /// visibility check and the combo-box load, and clears haveInput last so earlier key
        /// presses don't count.
        /// </summary>
        private void PurchaseDetailDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            var dataContext = (SaleOrderDetailViewModel) DataContext;
            adding = false;
            cellEdited = false;
            dataContext.CanRankExecuted = true;
            InitDisplayRemain();
            LoadData();
            haveInput = false;
            TxtBuyerName.Focus();
        }


        /// <summary>
        /// 初始化明细库存显示
        /// </summary>
        public void InitDisplayRemain()
        {
            // Reads the display-remain setting on a pool thread and applies it through
            // Dispatcher.BeginInvoke, since the grid columns can only be changed on the UI thread.
            FutureUtils.QueueWorkItem(() =>
            {
                var isDisplayRemain = GBiz.PurchaserConfigService.IsOpenOrderDisplayRemain();
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    // One setting shows or hides all six stock columns together: the plain,
                    // summary and hold variants, each with a before and an after figure.
                    if (isDisplayRemain)
                    {
                        DgtcRemainVolume.Visibility = Visibility.Visible;
                        DgtcAfterRemainVolume.Visibility = Visibility.Visible;
                        DgtcSumRemainVolume.Visibility = Visibility.Visible;
                        DgtcSumAfterRemainVolume.Visibility = Visibility.Visible;
                        DgtcHoldRemainVolume.Visibility = Visibility.Visible;
                        DgtcHoldAfterRemainVolume.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        DgtcRemainVolume.Visibility = Visibility.Collapsed;
                        DgtcAfterRemainVolume.Visibility = Visibility.Collapsed;
                        DgtcSumRemainVolume.Visibility = Visibility.Collapsed;
                        DgtcSumAfterRemainVolume.Visibility = Visibility.Collapsed;
                        DgtcHoldRemainVolume.Visibility = Visibility.Collapsed;
                        DgtcHoldAfterRemainVolume.Visibility = Visibility.Collapsed;
                    }
                }));
            }, WorkItemPriority.AboveNormal);
        }

        //这个方法用于加载combobox的源
        public void LoadData()
        {
            // Worker fields are set synchronously before the background wait. canDropList stays
            // false until every list has been loaded.
            var dataContext = (SaleOrderDetailViewModel) DataContext;
            dataContext.WorkerId = LocalSession.WorkerId;
            dataContext.WorkerName = LocalSession.WorkerName;
            canDropList = false;
            BusyIndicator.Show();

            FutureUtils.QueueWorkItem(() =>
            {
                // Blocks this pool thread until all four fetches queued by PrepareAddSaleOrder
                // finish. The busy indicator is hidden before any result is checked, so it also
                // disappears when a fetch fails.
                FutureThreadPool.WaitAll(productWir, accountWir, shipperWir, orderConfigWir);


                Dispatcher.Invoke(() => { BusyIndicator.Hide(); });
                //处理基础资料接口返回数据
                var productBizVo = productWir.GetResult() as BizVo<List<ProductVo>>;
                if (!productBizVo.Flag)
                {
                    Dispatcher.Invoke(() => { return UIHelper.HandleRemoteResult(productBizVo); });
                    return;
                }

                var accountBizVo = accountWir.GetResult() as BizVo<List<AccountVo>>;
                if (!accountBizVo.Flag)
                {
                    Dispatcher.Invoke(() => { return UIHelper.HandleRemoteResult(accountBizVo); });
                    return;
                }

                var shipperBizVo = shipperWir.GetResult() as BizVo<List<ShipperVo>>;
                if (!shipperBizVo.Flag)
                {
                    Dispatcher.Invoke(() => { return UIHelper.HandleRemoteResult(shipperBizVo); });
                    return;
                }

                var orderConfigBizVo = orderConfigWir.GetResult() as BizVo<OrderConfigVo>;
                if (!orderConfigBizVo.Flag)
                {
                    Dispatcher.Invoke(() => { return UIHelper.HandleRemoteResult(orderConfigBizVo); });
                    return;
                }


                //获取配置中默认商品, 收购商和账户ID
                var defaultProductId = GBiz.DataConfigService.GetSaleLastProductId();
                var defaultAccountId = GBiz.DataConfigService.GetSaleLastAccountId();
                var defaultShipperId = GBiz.DataConfigService.GetSaleLastShipperId();


                #region 赋值预警数据

                var orderConfigVo = orderConfigBizVo.Data;
                if (orderConfigVo != null)
                {
                    if (warnConfigVo == null)
                    {
                        warnConfigVo = new WarnConfigVo();
                    }

                    // Each threshold is converted to the numeric type that its check in
                    // DataGrid_CellEditEnding compares against. A resulting 0 means that check
                    // never fires.
                    warnConfigVo.AmountWarning = orderConfigVo.AmountWarning.ToLong(0);
                    warnConfigVo.PriceWarning = orderConfigVo.PriceWarning.ToDecimal(0);
                    warnConfigVo.VolumeWarning = orderConfigVo.VolumeWarning.ToDouble(0);
                    warnConfigVo.RemnantVolumeWarning = orderConfigVo.RemnantVolumeWarning.ToDouble(0);
                }

                #endregion

                Dispatcher.Invoke(() =>
                {
                    // The config's pre-set price flag and payment mode go onto the view model.
                    // ClearingMode is kept as a string and converted back to int on save.
                    dataContext.ConfigPrepareSinglePrice = orderConfigVo.PrepareSinglePriceConfig;
                    dataContext.ClearingMode = Convert.ToString(orderConfigVo.Payment);
                });


                //装载化肥商品数据源
                var productVoList = productBizVo.Data;
                Dispatcher.Invoke(() =>
                {
                    // The product list is cleared and rebuilt on the UI thread. Each product gets
                    // one feature entry per ProductFeature, carrying its fixed price, rank
                    // difference, preset volume and last prices.
                    dataContext.Products.Clear();
                    if (productVoList != null && productVoList.Count > 0)
                    {
                        foreach (var productVo in productVoList)
                        {
                            var prd = new ProductViewModel();
                            prd.Id = productVo.Id;
                            prd.Name = productVo.Name;

                            //加载LV1商品规格列表到下拉列表中供选择
                            foreach (var feature in productVo.ProductFeatures)
                            {
                                var vo = new ProductFeatureViewModel();
                                vo.FeatureId = feature.Id;
                                vo.FeatureName = feature.Name;
                                vo.Sequence = feature.Sequence;
                                // For example, feature "A" of product "P" is displayed as "A(P)",
                                // which tells apart features with the same name under different
                                // products.
                                vo.DisplayName = feature.Name + "(" + prd.Name + ")";
                                vo.FixSinglePrice = feature.FixSinglePrice;
                                vo.RankDifferPrice = feature.RankDifferPrice;
                                vo.PrepareSingleVolume = feature.PrepareSingleVolume;
                                vo.LastCollectUnitPrice = feature.LastCollectUnitPrice;
                                vo.LastSaleUnitPrice = feature.LastSaleUnitPrice;
                                prd.ProductFeatures.Add(vo);
                            }

                            dataContext.Products.Add(prd);
                        }
                    }

                    //装载化肥号默认值
                    if (dataContext.Products.Count > 0)
                    {
                        // defaultProductId如果不存在list的值中,或者为空,就赋值第一个;
                        if (string.IsNullOrWhiteSpace(defaultProductId) ||
                            !dataContext.Products.Any(p => p.Id == defaultProductId))
                        {
                            // Falls back to the first product when the remembered id is blank or
                            // not in the list. For example, a remembered "p9" with products p1 and
                            // p2 selects p1.
                            var first = dataContext.Products.FirstOrDefault();
                            if (first != null)
                            {
                                defaultProductId = first.Id;
                            }
                        }

                        dataContext.ProductId = defaultProductId;
                    }
                });

                //装载付款账户数据源
                var accountVoList = accountBizVo.Data;
                Dispatcher.Invoke(() =>
                {
                    dataContext.Accounts.Clear();
                    if (accountVoList != null && accountVoList.Count > 0)
                    {
                        foreach (var accountVo in accountVoList)
                        {
                            var acc = new AccountViewModel();
                            acc.Id = accountVo.Id;
                            acc.Name = accountVo.Name;
                            dataContext.Accounts.Add(acc);
                        }
                    }

                    //装载付款账户默认值
                    if (dataContext.Accounts.Count > 0)
                    {
                        // Uses the remembered account if it is present, otherwise the first
                        // account. With an empty list AccountId keeps its previous value.
                        var defaultAccount = dataContext.Accounts.FirstOrDefault(a => a.Id == defaultAccountId);
                        if (defaultAccount == null)
                        {
                            defaultAccount = dataContext.Accounts.FirstOrDefault();
                        }

                        dataContext.AccountId = defaultAccount.Id;
                    }
                });

                //装载销售账户数据源
                var shipperVoList = shipperBizVo.Data;
                Dispatcher.Invoke(() =>
                {
                    dataContext.Shippers.Clear();
                    if (shipperVoList != null && shipperVoList.Count > 0)
                    {
                        foreach (var shipperVo in shipperVoList)
                        {
                            var acc = new ShipperViewModel();
                            acc.Id = shipperVo.Id;
                            acc.Name = shipperVo.Name;
                            dataContext.Shippers.Add(acc);
                        }
                    }

                    //装载销售账户默认值
                    if (dataContext.Shippers.Count > 0)
                    {
                        // Tries three choices in turn: the remembered id, then a shipper named
                        // "主号", then the first in the list. For example, when the remembered id is
                        // absent and no entry is named "主号", the first shipper is used.
                        var defaultShipper = dataContext.Shippers.FirstOrDefault(a => a.Id == defaultShipperId);
                        if (defaultShipper == null)
                        {
                            defaultShipper = dataContext.Shippers.FirstOrDefault(a => a.Name == "主号");
                        }

                        if (defaultShipper == null)
                        {
                            defaultShipper = dataContext.Shippers.FirstOrDefault();
                        }

                        dataContext.ShipperId = defaultShipper.Id;
                    }
                });

                // Runs on the pool thread only after every synchronous Dispatcher.Invoke above has
                // completed, so autocomplete is enabled only once the lists are filled.
                canDropList = true;
            }, WorkItemPriority.AboveNormal);
        }

        /// <summary>
        /// Rebuilds the detail rows to match the selected product's features. It reuses existing
        /// row objects, so whatever the code doesn't overwrite carries over.
        /// </summary>
        private void CboxProduct_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                var dataContext = (SaleOrderDetailViewModel) DataContext;
                var product = (ProductViewModel) e.AddedItems[0];

                // Only the first six features become rows. The placeholder padding below also
                // counts up to six.
                var featureList = product.ProductFeatures.Take(6).ToList(); //最多应该是6行规格
                if (featureList != null && featureList.Count > 0)
                {
                    var idx = 0;
                    var itemCount = dataContext.SaleDetailItems.Count;
                    var featureCount = featureList.Count;
                    // Surplus rows beyond the feature count are removed first. For example, 5 rows
                    // and 3 features removes rows 3 and 4 (zero-based) and reuses rows 0 to 2.
                    if (itemCount > featureCount)
                    {
                        // ToList takes a snapshot, so removing items does not change the
                        // collection being enumerated.
                        foreach (var item in dataContext.SaleDetailItems.Skip(featureCount).ToList())
                        {
                            dataContext.SaleDetailItems.Remove(item);
                        }
                    }

                    foreach (var feature in featureList)
                    {
                        SaleOrderDetailItemViewModel item = null;
                        // Reused rows keep their Id, Amount and RemnantVolume. Only the feature
                        // fields, and the price and weight before any edit, are replaced.
                        if (idx < itemCount)
                        {
                            item = dataContext.SaleDetailItems[idx];

                            item.RowId = idx;
                            item.FeatureName = feature.FeatureName;
                            item.FeatureId = feature.FeatureId;
                            item.RankDifferPrice = feature.RankDifferPrice.GetValueOrDefault();
                            item.FixSinglePrice = feature.FixSinglePrice.GetValueOrDefault();
                            item.PrepareSingleVolume = feature.PrepareSingleVolume.GetValueOrDefault();
                            // Before any cell edit, the price comes from the fixed price, else the
                            // last sale price, else "0". The per-piece weight comes from the
                            // preset volume, or "0" if there is none. After an edit, a reused row
                            // keeps what the user typed.
                            if (!cellEdited)
                            {
                                if (feature.FixSinglePrice != null &&
                                    feature.FixSinglePrice != null)
                                {
                                    item.UnitPrice = feature.FixSinglePrice.Value.ToStr();
                                }
                                else if (feature.LastSaleUnitPrice != null)
                                {
                                    item.UnitPrice = feature.LastSaleUnitPrice.Value.ToStr();
                                }
                                else
                                {
                                    item.UnitPrice = "0";
                                }

                                item.SingleVolume = feature.PrepareSingleVolume.ToStr("0");
                            }
                        }
                        else
                        {
                            // New rows point back at the order view model through SaleOrderDetail
                            // and start with no Id. If an edit has already happened, price and
                            // weight start at "0" instead of the feature defaults.
                            item = new SaleOrderDetailItemViewModel();

                            item.RowId = idx;
                            item.SaleOrderDetail = dataContext;
                            item.Id = null;
                            item.FeatureName = feature.FeatureName;
                            item.FeatureId = feature.FeatureId;
                            item.RankDifferPrice = feature.RankDifferPrice.GetValueOrDefault();
                            item.FixSinglePrice = feature.FixSinglePrice.GetValueOrDefault();
                            item.PrepareSingleVolume = feature.PrepareSingleVolume.GetValueOrDefault();
                            if (!cellEdited)
                            {
                                if (feature.FixSinglePrice != null &&
                                    feature.FixSinglePrice != null)
                                {
                                    item.UnitPrice = feature.FixSinglePrice.Value.ToStr();
                                }
                                else if (feature.LastSaleUnitPrice != null)
                                {
                                    item.UnitPrice = feature.LastSaleUnitPrice.Value.ToStr();
                                }
                                else
                                {
                                    item.UnitPrice = "0";
                                }

                                item.SingleVolume = feature.PrepareSingleVolume.ToStr("0");
                            }
                            else
                            {
                                item.UnitPrice = "0";
                                item.SingleVolume = "0";
                            }

                            item.DataType = 1; //固定商品
                            dataContext.SaleDetailItems.Add(item);
                        }

                        //处理空值的字符串类型为0的情况 (原因是不能绑定null值,绑定了但是界面显示空值)
                        item.RefreshZeroForNull();
                        idx++;
                    }
                }
                else
                {
                    // A product with no features leaves no detail rows, so the padding loop below
                    // adds six placeholders.
                    dataContext.SaleDetailItems.Clear();
                }


                // The summary is recomputed after the rows change. SaleDetailItemHolds is then
                // refilled with blank rows so that rows plus placeholders total six; for example,
                // 4 feature rows gives 2 placeholders.
                dataContext.RefreshSummary();
                dataContext.SaleDetailItemHolds.Clear();
                for (var i = dataContext.SaleDetailItems.Count; i < 6; i++)
                {
                    var item = new SaleOrderDetailItemViewModel();
                    dataContext.SaleDetailItemHolds.Add(item);
                }

                // Stock figures are fetched only when the display-remain setting is on. The
                // setting is read again from the service here, not taken from the column
                // visibility.
                if (GBiz.PurchaserConfigService.IsOpenOrderDisplayRemain())
                {
                    RefreshProductRemainData(product.Id, dataContext.ShipperId);
                }
            }
        }

        /// <summary>
        /// When the shipper changes, remaining stock is fetched again for the current product under
        /// the new shipper, provided the display setting is on.
        /// </summary>
        private void CboShipper_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                var dataContext = (SaleOrderDetailViewModel) DataContext;
                var shipper = (ShipperViewModel) e.AddedItems[0];
                if (GBiz.PurchaserConfigService.IsOpenOrderDisplayRemain())
                {
                    RefreshProductRemainData(dataContext.ProductId, shipper.Id);
                }
            }
        }


        /// <summary>
        /// Fetches each feature's remaining stock on a pool task and writes the figures onto the
        /// matching detail rows.
        /// </summary>
        public void RefreshProductRemainData(string productId, string shipperId)
        {
            var dataContext = (SaleOrderDetailViewModel) DataContext;
            Task.Run(() =>
            {
                //获取库存剩余量
                return GBiz.ExchangeRemainService.GetFeatureRemainListBy(productId, shipperId);
            }).ContinueWith(task =>
            {
                // TaskScheduler.FromCurrentSynchronizationContext is evaluated on the calling
                // thread. When called from a UI event it runs this continuation on the UI thread,
                // so row properties change there. A result with Flag false leaves the existing
                // RemainVolume values unchanged.
                if (task.IsCompleted)
                {
                    var result = task.Result;
                    if (!result.Flag)
                    {
                        return;
                    }

                    // Each stock entry updates the first row with the same feature id. Entries
                    // with no matching row, and rows with no entry, are left as they are.
                    foreach (var vo in result.Data)
                    {
                        var saleOrderDetailItemViewModel =
                            dataContext.SaleDetailItems.FirstOrDefault(x => x.FeatureId == vo.ProductFeatureId);
                        if (saleOrderDetailItemViewModel != null)
                        {
                            saleOrderDetailItemViewModel.RemainVolume = vo.RemainVolume;
                        }
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Replaces the default key behaviour. Return moves down a column, Tab moves along a row,
        /// and the arrow keys move only while a cell is being edited.
        /// </summary>
        private void DataGrid_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            var dataGrid = (DataGrid) sender;
            //回车切换下一个编辑框
            if (e.Key == Key.Return)
            {
                if (dataGrid.CurrentItem != null)
                {
                    e.Handled = true;
                    var rowIndex = dataGrid.Items.IndexOf(dataGrid.CurrentItem);
                    // The column's DisplayIndex is used as an index into Columns, so display order
                    // and collection order have to line up.
                    var colIndex = dataGrid.CurrentCell.Column.DisplayIndex;
                    var rowIdx = rowIndex;
                    var colIdx = colIndex;
                    // Return on the last row wraps to row 0 of the next editable column, and from
                    // the last editable column it wraps to the first one. For example, with 3 rows
                    // and editable columns 2 and 4, Return on row 2 of column 2 goes to row 0 of
                    // column 4; from column 4 it goes to row 0 of column 2.
                    if (rowIndex == dataGrid.Items.Count - 1)
                    {
                        rowIdx = 0;
                        do
                        {
                            colIdx++;
                        } while (colIdx <= dataGrid.Columns.Count - 1 && dataGrid.Columns[colIdx].IsReadOnly);

                        if (colIdx >= dataGrid.Columns.Count)
                        {
                            for (var i = 0; i < dataGrid.Columns.Count; i++)
                            {
                                if (!dataGrid.Columns[i].IsReadOnly)
                                {
                                    colIdx = i;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        rowIdx = rowIndex + 1;
                    }

                    dataGrid.CurrentCell = new DataGridCellInfo(dataGrid.Items[rowIdx], dataGrid.Columns[colIdx]);
                    dataGrid.BeginEdit();
                }
            }

            else if (e.Key == Key.Tab)
            {
                if (dataGrid.CurrentItem != null)
                {
                    e.Handled = true;
                    var rowIndex = dataGrid.Items.IndexOf(dataGrid.CurrentItem);
                    var colIndex = dataGrid.CurrentCell.Column.DisplayIndex;
                    var columnCount = dataGrid.Columns.Count;
                    var rowCount = dataGrid.Items.Count;

                    var rowIdx = rowIndex;
                    var colIdx = colIndex;
                    // Tab moves right to the next editable column. Past the last one it goes to
                    // the next row's first editable column, wrapping to row 0 after the last row.
                    // For example, with editable columns 2 and 4 in 3 rows, Tab at row 1 column 4
                    // lands on row 2 column 2.
                    if (colIndex < columnCount)
                    {
                        do
                        {
                            colIdx++;
                        } while (colIdx <= columnCount - 1 && dataGrid.Columns[colIdx].IsReadOnly);

                        if (colIdx >= columnCount)
                        {
                            rowIdx = rowIndex + 1;
                            if (rowIdx >= rowCount)
                            {
                                rowIdx = 0;
                            }

                            if (colIdx >= dataGrid.Columns.Count)
                            {
                                for (var i = 0; i < columnCount; i++)
                                {
                                    if (!dataGrid.Columns[i].IsReadOnly)
                                    {
                                        colIdx = i;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    dataGrid.CurrentCell = new DataGridCellInfo(dataGrid.Items[rowIdx], dataGrid.Columns[colIdx]);
                    dataGrid.BeginEdit();
                }
            }

            else if (e.Key == Key.Down || e.Key == Key.Up || e.Key == Key.Right || e.Key == Key.Left)
            {
                // Arrow keys act only while a cell is being edited and the last grid mouse-down
                // was not a multi-click. Moves stop at the edges instead of wrapping, and
                // CommitEdit follows the move.
                if (clickCount == 0 || clickCount == 1)
                {
                    if (cellEditing && dataGrid.CurrentItem != null)
                    {
                        e.Handled = true;
                        var rowIndex = dataGrid.Items.IndexOf(dataGrid.CurrentItem);
                        var colIndex = dataGrid.CurrentCell.Column.DisplayIndex;
                        var columnCount = dataGrid.Columns.Count;
                        var rowCount = dataGrid.Items.Count;

                        var rowIdx = rowIndex;
                        var colIdx = colIndex;

                        if (e.Key == Key.Down)
                        {
                            if (rowIdx < rowCount - 1)
                            {
                                rowIdx += 1;
                            }
                            else
                            {
                                rowIdx = rowCount - 1;
                            }
                        }
                        else if (e.Key == Key.Up)
                        {
                            if (rowIdx > 0)
                            {
                                rowIdx -= 1;
                            }
                            else
                            {
                                rowIdx = 0;
                            }
                        }


                        // Each key press matches at most one direction. Unlike Return and Tab,
                        // these moves can land on read-only columns; for example, Right on the
                        // last column stays where it is.
                        if (e.Key == Key.Right)
                        {
                            if (colIdx < columnCount - 1)
                            {
                                colIdx += 1;
                            }
                            else
                            {
                                colIdx = columnCount - 1;
                            }
                        }
                        else if (e.Key == Key.Left)
                        {
                            if (colIdx > 0)
                            {
                                colIdx -= 1;
                            }
                            else
                            {
                                colIdx = 0;
                            }
                        }

                        dataGrid.CurrentCell = new DataGridCellInfo(dataGrid.Items[rowIdx], dataGrid.Columns[colIdx]);
                        dataGrid.CommitEdit();
                    }
                }
            }
        }


        /// <summary>
        /// Entering edit mode blocks Save and records that an edit has happened, so product changes
        /// stop resetting prices. It also marks the edit as in progress for arrow navigation.
        /// </summary>
        private void DataGridSaleOrder_PreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
        {
            var dataGrid = (DataGrid) sender;
            CanSaveExecuted = false;
            cellEdited = true;
            cellEditing = true;
            var dataContext = (SaleOrderDetailViewModel) DataContext;
            if (e.Row.Item != null)
            {
                var header = Convert.ToString(e.Column.Header);
                // CanRankExecuted is true only while the "单价" column is being edited; editing any
                // other column sets it to false. The Loaded handler sets it back to true.
                dataContext.CanRankExecuted = header == "单价";
            }

            dataGrid.SelectedCells.Clear();
        }

        /// <summary>
        /// Normalises blank fields and sets RankExecuted after a "单价" edit. When the edited
        /// column's value exceeds its nonzero threshold, it shows the shared warning dialog.
        /// </summary>
        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            if (e.Row.Item != null)
            {
                var dataContext = (SaleOrderDetailViewModel) DataContext;
                var model = (SaleOrderDetailItemViewModel) e.Row.Item;
                var header = Convert.ToString(e.Column.Header);
                model.RefreshZeroForNull();
                // Every column's warning is checked only when UnitPrice is non-blank after
                // RefreshZeroForNull. Editing an unlisted column skips all checks.
                if (model != null && model.UnitPrice.IsNoneBlank())
                {
                    // 有改单价的地方标识为执行级差
                    if (header == "单价")
                    {
                        if (model != null && model.UnitPrice.IsNoneBlank())
                        {
                            // Any committed edit of the price column sets RankExecuted, even when
                            // the value did not change.
                            dataContext.RankExecuted = true;
                            //数值预警
                            if (warnConfigVo != null
                                && warnConfigVo.PriceWarning > 0
                                && model.UnitPrice.ToDecimal() > warnConfigVo.PriceWarning)
                            {
                                // One warning dialog is created lazily and reused. Each time, its
                                // message and the triggering cell are set before it is shown.
                                if (saleWarningConfirmDialog == null)
                                {
                                    saleWarningConfirmDialog = new SaleWarningConfirmDialog(this);
                                }

                                saleWarningConfirmDialog.setMessage("单价", "设置-预警设置");
                                saleWarningConfirmDialog.DataGridCellInfo = new DataGridCellInfo(e.Row.Item, e.Column);
                                DialogHost.Show(saleWarningConfirmDialog);
                            }
                        }
                    }
                    else if (header == "件数")
                    {
                        //数值预警
                        if (warnConfigVo != null
                            && warnConfigVo.AmountWarning > 0
                            && model.Amount.ToLong() > warnConfigVo.AmountWarning)
                        {
                            if (saleWarningConfirmDialog == null)
                            {
                                saleWarningConfirmDialog = new SaleWarningConfirmDialog(this);
                            }

                            saleWarningConfirmDialog.setMessage("件数", "设置-预警设置");
                            saleWarningConfirmDialog.DataGridCellInfo = new DataGridCellInfo(e.Row.Item, e.Column);
                            DialogHost.Show(saleWarningConfirmDialog);
                        }
                    }
                    else if (header == "每件重量")
                    {
                        //数值预警
                        if (warnConfigVo != null
                            && warnConfigVo.VolumeWarning > 0
                            && model.SingleVolume.ToDouble() > warnConfigVo.VolumeWarning)
                        {
                            if (saleWarningConfirmDialog == null)
                            {
                                saleWarningConfirmDialog = new SaleWarningConfirmDialog(this);
                            }

                            saleWarningConfirmDialog.setMessage("每件重量", "设置-预警设置");
                            saleWarningConfirmDialog.DataGridCellInfo = new DataGridCellInfo(e.Row.Item, e.Column);
                            DialogHost.Show(saleWarningConfirmDialog);
                        }
                    }
                    else if (header == "零头")
                    {
                        //数值预警
                        if (warnConfigVo != null
                            && warnConfigVo.RemnantVolumeWarning > 0
                            && model.RemnantVolume.ToDouble() > warnConfigVo.RemnantVolumeWarning)
                        {
                            if (saleWarningConfirmDialog == null)
                            {
                                saleWarningConfirmDialog = new SaleWarningConfirmDialog(this);
                            }

                            saleWarningConfirmDialog.setMessage("零头", "设置-预警设置");
                            saleWarningConfirmDialog.DataGridCellInfo = new DataGridCellInfo(e.Row.Item, e.Column);
                            DialogHost.Show(saleWarningConfirmDialog);
                            return;
                        }
                    }
                }
            }

            // Restores Save and ends the edit for normal endings, including the three other
            // warning branches, which fall through to here.
            CanSaveExecuted = true;
            clickCount = 0;
            cellEditing = false;
        }

        /// <summary>
        /// Resets the view model for a new order and queues the four reference-data fetches that
        /// LoadData waits on. It must therefore be called before the dialog's Loaded event.
        /// </summary>
        public void PrepareAddSaleOrder()
        {
            var dataContext = (SaleOrderDetailViewModel) DataContext;
            dataContext.Reset();
            dataContext.ActionMode = BizActionMode.ADD;
            dataContext.RankExecuted = false;

            // Save and Print both refuse an order without OrderTime. This sets it by parsing the
            // string from DateUtils.ToDayCharYmh, and detailVm below is the same view model as
            // dataContext.
            dataContext.OrderTime = Convert.ToDateTime(DateUtils.ToDayCharYmh());
            var detailVm = (SaleOrderDetailViewModel) DataContext;
            detailVm.WorkerName = LocalSession.WorkerName;
            detailVm.WorkerId = LocalSession.WorkerId;
            // A blank company name is stored as an empty string. The other company fields are
            // copied as they are.
            detailVm.CompanyName = LocalSession.CompanyName.IsBlank() ? string.Empty : LocalSession.CompanyName;
            detailVm.ContactName = LocalSession.CompanyContact;
            detailVm.ContactPhone = LocalSession.CompanyPhone;
            detailVm.FullAddress = LocalSession.CompanyDetailAddress;


            // The fetches start on the pool immediately. Each call replaces the previous handles.
            productWir = FutureUtils.QueueWorkItem(state => { return GBiz.ProductService.GetSimpleListWithConfig(null, 1); });
            accountWir = FutureUtils.QueueWorkItem(state => { return GBiz.AccountService.GetSimpleList(1); });
            shipperWir = FutureUtils.QueueWorkItem(state => { return GBiz.ShipperService.GetSimpleList(1); });
            orderConfigWir = FutureUtils.QueueWorkItem(state => { return GBiz.CommonService.GetOrderConfig(); });
        }


        /// <summary>
        /// Returns silently while a cell is mid-edit. Otherwise it validates the header fields,
        /// builds items from rows that have a feature id, requires a positive total weight, and
        /// posts only one save at a time.
        /// </summary>
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            if (!CanSaveExecuted)
            {
                return;
            }

            var dataContext = (SaleOrderDetailViewModel) DataContext;
            var buyerName = dataContext.BuyerName;
            var buyerPhone = dataContext.BuyerPhone;
            var productId = dataContext.ProductId;
            var shipperId = dataContext.ShipperId;
            var accountId = dataContext.AccountId;
            var clearingMode = dataContext.ClearingMode;
            var orderTime = dataContext.OrderTime.HasValue ? DateUtils.FormatYmh(dataContext.OrderTime.Value) : null;
            var workerId = dataContext.WorkerId;
            var workerName = dataContext.WorkerName;
            var remark = dataContext.Remark;


            //基本校验
            if (buyerName.IsBlank())
            {
                // A blank buyer name falls back to "散户" instead of failing validation.
                buyerName = "散户";
            }

            if (productId.IsBlank())
            {
                Growl.Error("商品不能为空");
                return;
            }

            if (shipperId.IsBlank())
            {
                Growl.Error("收购商不能为空");
                return;
            }

            if (accountId.IsBlank())
            {
                Growl.Error("付款方式不能为空");
                return;
            }

            if (orderTime.IsBlank())
            {
                Growl.Error("业务时间不能为空");
                return;
            }

            // The phone number is optional; only a non-blank value has to pass CheckPhone.
            if (!buyerPhone.IsBlank() && !CheckUtils.CheckPhone(buyerPhone))
            {
                Growl.Error("联系电话格式不正确");
                return;
            }


            //明细数据处理
            var items = dataContext.SaleDetailItems.ToList();
            var itemArray = new List<SaleOrderItemVo>();
            foreach (var item in items)
            {
                // Rows without a FeatureId, such as unused rows, are skipped. Text fields are
                // converted to numbers, and a null Volume or Price becomes 0.
                if (!item.FeatureId.IsBlank())
                {
                    var itm = new SaleOrderItemVo();
                    itm.Id = item.Id;
                    itm.FeatureId = item.FeatureId;
                    itm.FeatureName = item.FeatureName;
                    itm.Amount = item.Amount.ToLong();
                    itm.UnitPrice = item.UnitPrice.ToDecimal();
                    itm.SingleVolume = item.SingleVolume.ToDouble();
                    itm.RemnantVolume = item.RemnantVolume.ToDouble();
                    itm.Volume = item.Volume.GetValueOrDefault();
                    itm.Price = item.Price.GetValueOrDefault();
                    itemArray.Add(itm);
                }
            }

            //明细相关校验
            if (itemArray.Count == 0)
            {
                Growl.Error("规格商品不能为空");
                return;
            }

            // For example, two rows with Volume 0 and 0 are rejected, while 0 and 25.5 pass.
            var itemsVol = itemArray.Sum(itm => itm.Volume);
            if (itemsVol <= 0d)
            {
                Growl.Error("订单总重量必须大于0");
                return;
            }

            var saleOrderVo = new SaleOrderVo();
            saleOrderVo.BuyerName = buyerName;
            saleOrderVo.BuyerPhone = buyerPhone;
            saleOrderVo.ProductId = productId;
            // ClearingMode came from the config's Payment as a string. Convert.ToInt32 returns 0
            // for null and throws for non-numeric text.
            saleOrderVo.ClearingMode = Convert.ToInt32(clearingMode);
            saleOrderVo.ShipperId = shipperId;
            saleOrderVo.OrderTime = orderTime;
            saleOrderVo.AccountId = accountId;
            saleOrderVo.WorkerId = workerId;
            saleOrderVo.WorkerName = workerName;
            saleOrderVo.Remark = remark;
            saleOrderVo.SaleOrderItemList = itemArray;

            // The unlocked read skips the lock when a save is already running. The re-check inside
            // the lock stops two clicks from both queuing a save.
            if (!adding)
            {
                lock (addLock)
                {
                    if (!adding)
                    {
                        adding = true;
                        BusyIndicator.Show();

                        FutureUtils.QueueWorkItem(() =>
                        {
                            var bizVo = GBiz.ExchangeSaleOrderService.AddSaleOrder(saleOrderVo);

                            Dispatcher.Invoke(() => { BusyIndicator.Hide(); });
                            // adding is cleared before the result is checked, so a failed save can
                            // be retried.
                            adding = false;

                            if (!bizVo.Flag)
                            {
                                Dispatcher.Invoke(() => { return UIHelper.HandleRemoteResult(bizVo); });
                                return;
                            }

                            Dispatcher.Invoke(() =>
                            {
                                // On success the main dialog host is closed and the opener is
                                // refreshed according to its type. Only the main page shows the
                                // success message and resets its search, and an opener of any
                                // other type gets no refresh.
                                DialogHost.Hide("MainDialogHost");
                                //如果是主页面打开的,执行回调刷新;
                                var parent = own as SaleOrderMainPage;
                                if (parent != null)
                                {
                                    Growl.Success("保存成功");
                                    parent.ResetSearch();
                                    parent.RefreshData();
                                    return;
                                }

                                //如果是剩余明细页面打开的,执行回调刷新;
                                var shipperDlg = own as RemainShipperExOrderDialog;
                                if (shipperDlg != null)
                                {
                                    shipperDlg.RefreshData();
                                    return;
                                }

                                //如果是剩余明细页面打开的,执行回调刷新;
                                var productDlg = own as RemainProductExOrderDialog;
                                if (productDlg != null)
                                {
                                    productDlg.RefreshData();
                                    return;
                                }

                                //如果是剩余明细列表打开的,执行回调刷新;
                                var remainMainPage = own as RemainOrderPage;
                                if (remainMainPage != null)
                                {
                                    remainMainPage.RefreshData();
                                }
                            });
                        }, WorkItemPriority.AboveNormal);
                    }
                }
            }
        }


        /// <summary>
        /// If any key was pressed since loading, asks through a lazily created, reused leave
        /// dialog; otherwise closes at once.
        /// </summary>
        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            if (haveInput)
            {
                //询问 closeConfirmDialog
                if (saleOrderLeaveConfirmDialog == null)
                {
                    saleOrderLeaveConfirmDialog = new SaleOrderLeaveConfirmDialog(this);
                }

                DialogHost.Show(saleOrderLeaveConfirmDialog);
            }
            else
            {
                Close();
            }
        }

        public void Close()
        {
            DialogHost.Hide("MainDialogHost");
        }

        /// <summary>
        /// Builds the print payload from the current view model without saving. The selected
        /// product must be in the loaded list and OrderTime must be set.
        /// </summary>
        private void BtnPrint_OnClick(object sender, RoutedEventArgs e)
        {
            var saleOrderMainViewModel = (SaleOrderDetailViewModel) DataContext;
            var product =
                saleOrderMainViewModel.Products.FirstOrDefault(
                    product => product.Id == saleOrderMainViewModel.ProductId);

            if (saleOrderMainViewModel.ProductId.IsBlank() || product == null)
            {
                Growl.Error("商品不能为空");
                return;
            }
            if (!saleOrderMainViewModel.OrderTime.HasValue)
            {
                Growl.Error("业务时间不能为空");
                return;
            }

            var exchangeSaleOrderPrintVo = new ExchangeSaleOrderPrintVo();
            exchangeSaleOrderPrintVo.Id = saleOrderMainViewModel.OrderId;
            exchangeSaleOrderPrintVo.BuyerName = saleOrderMainViewModel.BuyerName;
            exchangeSaleOrderPrintVo.BuyerPhone = saleOrderMainViewModel.BuyerPhone;
            exchangeSaleOrderPrintVo.ProductName = product.Name;
            exchangeSaleOrderPrintVo.Sn = saleOrderMainViewModel.OrderSn;
            exchangeSaleOrderPrintVo.OrderTime = DateUtils.FormatYmh(saleOrderMainViewModel.OrderTime.Value);

            exchangeSaleOrderPrintVo.Remark = saleOrderMainViewModel.Remark;

            var printOrderItems = new List<ExchangeSaleOrderItemPrintVo>();
            // Every detail row is printed, including rows without a FeatureId, which the save path
            // skips.
            foreach (var item in saleOrderMainViewModel.SaleDetailItems)
            {
                var orderItemPrintVo = new ExchangeSaleOrderItemPrintVo();
                orderItemPrintVo.FeatureName = item.FeatureName;
                orderItemPrintVo.UnitPrice = item.UnitPrice.ToDecimal();
                orderItemPrintVo.Amount = item.Amount.ToLong();
                orderItemPrintVo.SingleVolume = item.SingleVolume.ToDouble();
                orderItemPrintVo.RemnantVolume = item.RemnantVolume.ToDouble();
                orderItemPrintVo.Volume = item.Volume;
                orderItemPrintVo.Price = item.Price;
                printOrderItems.Add(orderItemPrintVo);
            }

            var sumOrderItemPrintVo = new ExchangeSaleOrderItemSumPrintVo();
            // Only the first summary row is printed. When there is none, the sum object keeps its
            // default values.
            var itemSum = saleOrderMainViewModel.SaleDetailItemSummarys.FirstOrDefault();
            if (itemSum != null)
            {
                sumOrderItemPrintVo.FeatureName = itemSum.FeatureName;
                sumOrderItemPrintVo.UnitPrice = itemSum.UnitPrice.ToDecimal();
                sumOrderItemPrintVo.Amount = itemSum.Amount.ToLong();
                sumOrderItemPrintVo.SingleVolume = itemSum.SingleVolume.ToDouble();
                sumOrderItemPrintVo.RemnantVolume = itemSum.RemnantVolume.ToDouble();
                sumOrderItemPrintVo.Volume = itemSum.Volume;
                sumOrderItemPrintVo.Price = itemSum.Price;
            }


            exchangeSaleOrderPrintVo.ExchangeOrderItemList = printOrderItems;
            exchangeSaleOrderPrintVo.ExchangeSaleOrderItemSum = sumOrderItemPrintVo;



            // Uses the same double-checked pattern as saving. canPrint is cleared as soon as the
            // remote call returns, a failure is shown through HandleRemoteResult, and a success
            // shows nothing.
            if (!canPrint)
            {
                lock (printLock)
                {
                    if (!canPrint)
                    {
                        canPrint = true;

                        FutureUtils.QueueWorkItem(() =>
                        {
                            var bizVo = GBiz.ExchangeSaleOrderService.PrintExchangeSaleOrder(exchangeSaleOrderPrintVo);
                            canPrint = false;

                            if (!bizVo.Flag)
                            {
                                Dispatcher.Invoke(() => { return UIHelper.HandleRemoteResult(bizVo); });
                                return;
                            }
                        }, WorkItemPriority.AboveNormal);
                    }
                }
            }
        }


        /// <summary>
        /// Autocomplete runs only after LoadData has filled the lists and when the customer display
        /// setting is on. Blank text closes the popup; any other text filters the buyers by it.
        /// </summary>
        private void TxtBuyerName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (canDropList && GBiz.PurchaserConfigService.IsOpenOrderDisplayCustomer())
            {
                var txt = (TextBox) sender;
                if (string.IsNullOrWhiteSpace(txt.Text))
                {
                    PopupDropListBuyer.IsOpen = false;
                    return;
                }

                (PopupDropListBuyer.DataContext as BuyerAssistPopupViewModel).BuyerName = txt.Text;
                PopupDropListBuyer.RefreshData();
            }
        }


        /// <summary>
        /// canDropList is cleared while the chosen buyer's name and phone are written, so a
        /// TextChanged raised meanwhile skips the autocomplete. The caret is then moved to the end
        /// of the text.
        /// </summary>
        private void PopupDropListBuyer_OnBuyerSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                var buyer = e.AddedItems[0] as BuyerViewModel;
                if (buyer != null)
                {
                    canDropList = false;
                    var dataContext = (SaleOrderDetailViewModel) DataContext;
                    dataContext.BuyerId = buyer.Id;
                    dataContext.BuyerName = buyer.Name;
                    dataContext.BuyerPhone = buyer.Phone;
                    TxtBuyerName.SelectionStart = TxtBuyerName.Text.Length;
                    canDropList = true;
                }
            }
        }

        /// <summary>
        /// While the popup is open, Up and Down move its selection and Return or Tab close it.
        /// e.Handled is not set, so the keys still reach the text box.
        /// </summary>
        private void TxtBuyerName_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (PopupDropListBuyer.IsOpen)
            {
                if (e.Key == Key.Down)
                {
                    PopupDropListBuyer.DownItem();
                }
                else if (e.Key == Key.Up)
                {
                    PopupDropListBuyer.UpItem();
                }
                else if (e.Key == Key.Return)
                {
                    PopupDropListBuyer.Close();
                }
                else if (e.Key == Key.Tab)
                {
                    PopupDropListBuyer.Close();
                }
            }
        }

        /// <summary>
        /// Stores the click count that DataGrid_OnPreviewKeyDown checks before allowing arrow-key
        /// moves.
        /// </summary>
        private void DataGridCollectOrder_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            clickCount = e.ClickCount;
        }
    }
}
