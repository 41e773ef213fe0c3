/*
 * Lists stock products for an outbound order, fetches them page by page from a remote service on a
 * worker thread, and passes the checked rows back to the owning page. RefreshData resets to page 1
 * and rebuilds the list. Scrolling to the bottom calls RefreshPageData, which appends the next
 * page until an empty page clears canRefreshPage. Each remote call is queued through
 * FutureUtils.QueueWorkItem, and every change to the view model's collection is marshalled back
 * through Dispatcher.Invoke. The Enter and Tab handlers move selection between rows and focus the
 * text box in the cell at index 3.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Valnetia.ViewModels.Stock;
using Valnetia.SDK.Future;
using Valnetia.Skin.Helper;
using Valnetia.Skin.Windows.Controls;
using SeldaTro.Model.Entity;
using SeldaTro.Support;
using SeldaTro.Utils;

namespace Valnetia.Pages.Stock
{
    /// <summary>
    /// 仓库产品库存对话框
    /// </summary>
    public partial class StockOutProductDialog : Border
    {
        /// <summary>
        /// Owning page; BtnAdd_Click hands the checked items to it.
        /// </summary>
        private readonly StockOutPage stockOutPage;
        /// <summary>
        /// Cached on first successful lookup in the grid's visual tree; stays null and is searched
        /// again on each access until found.
        /// </summary>
        private ScrollViewer dataGridScrollViewer;
        /// <summary>
        /// Gates scroll paging. It starts false, so scrolling before the first load fetches
        /// nothing. RefreshData sets it to true, and an empty page sets it back to false.
        /// </summary>
        private bool canRefreshPage = false;

        public StockOutProductDialog(StockOutPage stockOutPage)
        {
            // Must run before any named element such as DgStockOutProductItems or BusyIndicator is
            // touched.
            InitializeComponent();
            this.stockOutPage = stockOutPage;
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        public void RefreshData()
        {
            // Requires DataContext to be a StockOutProductViewModel; otherwise the cast yields
            // null and the next line throws.
            var stockOutProductViewModel = this.DataContext as StockOutProductViewModel;
            // Search values are read here on the UI thread, so the worker uses a snapshot taken at
            // call time.
            var searchStockId = stockOutProductViewModel.SearchStockId;
            var searchCustomerId = stockOutProductViewModel.SearchCustomerId;
            string searchKeyword = stockOutProductViewModel.SearchKeyword;
            // Writes 1 into both the view model and the local, so the first scroll to the bottom
            // afterwards requests page 2.
            int pageIndex = stockOutProductViewModel.PageIndex = 1;
            int pageSize = stockOutProductViewModel.PageSize;
            // Re-enables paging that an earlier search may have turned off after reaching its last
            // page.
            this.canRefreshPage = true;
            //数据刷新前全选清零
            stockOutProductViewModel.AllChecked = false;
            stockOutProductViewModel.CheckedItemCount = 0;
            // Hidden from the worker right after the remote call returns, whether or not it
            // succeeded.
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                var _bizVo = GBiz.StockOutOrderService.GetStockOutProductList(searchStockId, searchCustomerId, searchKeyword, pageIndex, pageSize);
                Dispatcher.Invoke(() => { BusyIndicator.Hide(); });
                if (!_bizVo.Flag)
                {
                    // On failure the result is reported on the UI thread and the existing items
                    // are left in place, because the clear below only runs on success.
                    Dispatcher.Invoke(() => { return Support.UIHelper.HandleRemoteResult(_bizVo); });
                    return;
                }
                var stockProductVoList = _bizVo.Data;
                Dispatcher.Invoke(() =>
                {
                    // The list is cleared and rebuilt because this always loads page 1.
                    stockOutProductViewModel.StockOutProductItems.Clear();
                    foreach (var stockProductVo in stockProductVoList)
                    {
                        // Each service record becomes an item bound to the parent view model;
                        // Tunnage is computed locally from Volume through CalcUtils.Tonnage rather
                        // than read from the record.
                        var data = new StockOutProductItemViewModel(stockOutProductViewModel)
                        {
                            Id = stockProductVo.Id,
                            StockId = stockProductVo.StockId,
                            StockName = stockProductVo.StockName,
                            StockCustomerId = stockProductVo.StockCustomerId,
                            StockCustomerName = stockProductVo.StockCustomerName,
                            ProductId = stockProductVo.ProductId,
                            ProductName = stockProductVo.ProductName,
                            ProductFeatureId = stockProductVo.ProductFeatureId,
                            ProductFeatureName = stockProductVo.ProductFeatureName,
                            Volume = stockProductVo.Volume,
                            Amount = stockProductVo.Amount,
                            Tunnage = CalcUtils.Tonnage(stockProductVo.Volume),
                            SingleVolume = stockProductVo.SingleVolume
                        };
                        stockOutProductViewModel.StockOutProductItems.Add(data);
                    }
                    // Brings the freshly loaded first page into view, since the grid may still be
                    // scrolled down from the previous results.
                    GetDataGridScrollViewer().ScrollToTop();
                });
            }, WorkItemPriority.Normal);
        }

        private void StockOutProductDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Looks up the scroll viewer once the grid's template children exist after load.
            GetDataGridScrollViewer();
            //加载仓库数据
            RefreshData();
        }

        private ScrollViewer GetDataGridScrollViewer()
        {
            // A failed lookup is retried on the next call instead of being cached as null.
            if (dataGridScrollViewer == null)
            {
                dataGridScrollViewer = VisualHelper.GetChild<ScrollViewer>(DgStockOutProductItems);
            }
            return dataGridScrollViewer;
        }

        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            // Only checked rows are validated and passed on; unchecked rows are ignored even if a
            // quantity was typed.
            var checkedStockOutProductItems = (DataContext as StockOutProductViewModel).StockOutProductItems.Where(x => x.ItemChecked).ToList();

            if (checkedStockOutProductItems == null || checkedStockOutProductItems.Count == 0)
            {
                Growl.Error("至少勾选一种商品");
                return;
            }
            var failProductNames = new List<string>();
            foreach (var checkedStockOutProductItemViewModel in checkedStockOutProductItems)
            {
                var outAmount = checkedStockOutProductItemViewModel.StockOutAmount;
                // A blank quantity skips validation, but that item is still included in the list
                // handed to the page.
                if(string.IsNullOrWhiteSpace(outAmount))
                    continue;
                //出库的数量校验
                if (!CheckUtils.IsNumeric(outAmount))
                {
                    // The first non-numeric quantity aborts the whole add; later items are not
                    // checked.
                    Growl.Error(checkedStockOutProductItemViewModel.ProductName + "出库的数量输入不正确");
                    return;
                }
                //是数量>余库数量
                if (Convert.ToInt64(outAmount) > checkedStockOutProductItemViewModel.Amount)
                {
                    // Over-limit items are collected so they are reported together, for example a
                    // quantity of "60" against an Amount of 50 adds "Name(Feature)".
                    failProductNames.Add(checkedStockOutProductItemViewModel.ProductName + "(" + checkedStockOutProductItemViewModel.ProductFeatureName + ")");
                    continue;
                }
            }
            // Any single over-limit item blocks every checked item from being added.
            if (failProductNames.Count > 0)
            {
                Growl.Error(string.Join(",", failProductNames) + "出库数量不可大于余库数量");
                return;
            }
            // 保存
            stockOutPage.AddProductItemFrom(checkedStockOutProductItems);
            // The dialog is closed only after the page has received the items.
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnSearchStockProduct_Click(object sender, RoutedEventArgs e)
        {
            // A new search always restarts at page 1 and replaces the list.
            RefreshData();
        }

        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            /**************************实现下拉刷新机制*****************************/
            //获取滚动条
            var scrollViewer = e.OriginalSource as ScrollViewer;
            //判断滚动条的Offset发生变化 进入
            if (e.VerticalChange != 0)
            {
                //向下滚动的过程
                //监听滚动条是否滑动到底种
                var verticalOffset = e.VerticalOffset;
                // A nonzero VerticalChange filters out events caused only by extent or viewport
                // changes.
                var scrollableHeight = scrollViewer.ScrollableHeight;
                // The bottom is reached when the offset exactly equals the scrollable height, for
                // example 400 of 400. No load is started while paging is disabled.
                if (verticalOffset == scrollableHeight && canRefreshPage)
                {
                    RefreshPageData();
                }
            }
        }

        private void RefreshPageData()
        {
            var stockOutProductViewModel = this.DataContext as StockOutProductViewModel;
            var searchStockId = stockOutProductViewModel.SearchStockId;
            var searchCustomerId = stockOutProductViewModel.SearchCustomerId;
            string searchKeyword = stockOutProductViewModel.SearchKeyword;
            // The page index is advanced before the request is sent: after RefreshData it goes
            // from 1 to 2, then to 3 on the next bottom reach.
            int pageIndex = stockOutProductViewModel.PageIndex = stockOutProductViewModel.PageIndex + 1;//页码递增
            int pageSize = stockOutProductViewModel.PageSize;
            // Unlike RefreshData, no busy indicator is shown while appending.
            FutureUtils.QueueWorkItem(() =>
            {
                var _bizVo = GBiz.StockOutOrderService.GetStockOutProductList(searchStockId, searchCustomerId, searchKeyword, pageIndex, pageSize);
                if (!_bizVo.Flag)
                {
                    Dispatcher.Invoke(() => { return Support.UIHelper.HandleRemoteResult(_bizVo); });
                    return;
                }
                var stockProductVoList = _bizVo.Data;
                //如果加载到更多商品数据则追加展示
                if (stockProductVoList != null && stockProductVoList.Count > 0)
                {
                    // New items are appended to the end and the existing rows are kept.
                    Dispatcher.Invoke(() =>
                    {
                        foreach (var stockProductVo in stockProductVoList)
                        {
                            var data = new StockOutProductItemViewModel(stockOutProductViewModel)
                            {
                                Id = stockProductVo.Id,
                                StockId = stockProductVo.StockId,
                                StockName = stockProductVo.StockName,
                                StockCustomerId = stockProductVo.StockCustomerId,
                                StockCustomerName = stockProductVo.StockCustomerName,
                                ProductId = stockProductVo.ProductId,
                                ProductName = stockProductVo.ProductName,
                                ProductFeatureId = stockProductVo.ProductFeatureId,
                                ProductFeatureName = stockProductVo.ProductFeatureName,
                                Volume = stockProductVo.Volume,
                                Amount = stockProductVo.Amount,
                                Tunnage = CalcUtils.Tonnage(stockProductVo.Volume),
                                SingleVolume = stockProductVo.SingleVolume
                            };
                            stockOutProductViewModel.StockOutProductItems.Add(data);
                        }
                    });
                    return;
                }
                // A null or empty page means the data is exhausted; paging stays off until
                // RefreshData turns it back on.
                this.canRefreshPage = false;//后续没有数据了
            }, WorkItemPriority.Normal);
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            // Closes without passing anything to the page; checked items are discarded.
            DialogHost.Hide("MainDialogHost");
        }

        /// <summary>
        /// DataGrid行选中获得焦点
        /// </summary>
        private void DgStockOutProductItems_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Moves keyboard focus into the quantity text box of the newly selected row, which
            // lets the user type immediately.
            DataGrid _datagrid = sender as DataGrid;

            // Returns null when the row has no generated container, for example a virtualized row
            // off screen; focus is then left unchanged.
            DataGridRow _itemSelect = _datagrid.ItemContainerGenerator.ContainerFromItem(_datagrid.SelectedItem) as DataGridRow;
            if (_itemSelect != null)
            {
                //获取DataGrid控件中特定选中的区域
                DataGridCellsPresenter _dataGridCellsPresenter = VisualHelper.GetChild<DataGridCellsPresenter>(_itemSelect);
                if (_dataGridCellsPresenter != null)
                {
                    // Index 3 is the fixed editable cell; this is the same cell the key handler's
                    // column bounds allow.
                    DataGridCell _cell = (DataGridCell)_dataGridCellsPresenter.ItemContainerGenerator.ContainerFromIndex(3);
                    if (_cell != null)
                    {
                        //查找DataGrid当前选中的区域的TextBox
                        TextBox _txtBlock = VisualHelper.GetChild<TextBox>(_cell);
                        if (_txtBlock != null)
                        {
                            _txtBlock.Focus(); //聚焦
                        }
                    }
                }
            }
        }

        /// <summary>
        /// DataGrid回车响应
        /// </summary>
        private void DgStockOutProductItems_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Handles Enter and Tab to move through the rows' editable cell instead of using the
            // grid's default navigation.
            DataGrid _datagrid = sender as DataGrid;
            if (e.Key == Key.Return)
            {
                if (_datagrid.CurrentItem != null)
                {
                    // Marking the event handled stops the DataGrid's own Enter handling, so only
                    // the movement computed below happens.
                    e.Handled = true;
                    #region 搜寻选中目标行
                    int _rowIndex = _datagrid.Items.IndexOf(_datagrid.CurrentItem);
                    int _colIndex = _datagrid.CurrentCell.Column.DisplayIndex;
                    // With the minimum and maximum both 3, the column index 3 is the only column
                    // that wrapping can select.
                    int _minColIndex = 3;
                    int _maxColIndex = 3;
                    //获取当前sel行号
                    int nextRowIndex = _rowIndex;
                    int nextColIndex = _colIndex;
                    // On the last row, selection wraps to row 0 and the column advances, then
                    // clamps back to 3. For example, with 5 rows, row 4 in column 3 becomes row 0
                    // in column 3. On any other row the move goes to the next row in the same
                    // column.
                    if (_rowIndex == _datagrid.Items.Count - 1)
                    {
                        nextRowIndex = 0;
                        nextColIndex++;
                        if (nextColIndex > _maxColIndex)
                        {
                            nextColIndex = _minColIndex;
                        }
                    }
                    else
                    {
                        nextRowIndex = _rowIndex + 1;
                    }
                    // Setting SelectedItem also raises SelectionChanged, which focuses the cell at
                    // index 3 of that row.
                    _datagrid.SelectedItem = _datagrid.Items[nextRowIndex];
                    #endregion

                    #region 聚焦目标行
                    // Focus is applied only if the target row has a generated container; otherwise
                    // just the selection moves.
                    DataGridRow _itemSelect = _datagrid.ItemContainerGenerator.ContainerFromIndex(nextRowIndex) as DataGridRow;
                    if (_itemSelect != null)
                    {
                        //获取DataGrid控件中特定选中的区域
                        DataGridCellsPresenter _dataGridCellsPresenter = VisualHelper.GetChild<DataGridCellsPresenter>(_itemSelect);
                        if (_dataGridCellsPresenter != null)
                        {
                            // The cell index here is the computed column, which can differ from 3
                            // when the current cell was in another column and the move did not
                            // wrap.
                            DataGridCell _cell = (DataGridCell)_dataGridCellsPresenter.ItemContainerGenerator.ContainerFromIndex(nextColIndex);
                            if (_cell != null)
                            {
                                //查找DataGrid当前选中的区域的TextBox
                                TextBox _txtBlock = VisualHelper.GetChild<TextBox>(_cell);
                                if (_txtBlock != null)
                                {
                                    _txtBlock.Focus();
                                }
                            }
                        }
                    }
                    #endregion
                }
            }
            else if (e.Key == Key.Tab)
            {
                if (_datagrid.CurrentItem != null)
                {
                    // Suppresses the default Tab focus traversal, which would otherwise leave the
                    // grid or move to the next cell.
                    e.Handled = true;
                    #region 搜寻选中目标行
                    int _rowIndex = _datagrid.Items.IndexOf(_datagrid.CurrentItem);
                    int _colIndex = _datagrid.CurrentCell.Column.DisplayIndex;
                    int _minColIndex = 3;
                    int _maxColIndex = 3;
                    //获取当前sel行号
                    int _maxRowCount = _datagrid.Items.Count;
                    int nextRowIndex = _rowIndex;
                    int nextColIndex = _colIndex;
                    // From column 3, Tab goes to column 3 of the next row, and past the last row
                    // it wraps to row 0; for example, with 10 rows, row 9 becomes row 0. From a
                    // lower column it moves one column right in the same row. From a higher column
                    // nothing changes.
                    if (_colIndex <= _maxColIndex)
                    {
                        nextColIndex = nextColIndex + 1;
                        if (nextColIndex > _maxColIndex)
                        {
                            nextRowIndex = _rowIndex + 1;
                            if (nextRowIndex >= _maxRowCount)
                            {
                                nextRowIndex = 0;
                            }
                            nextColIndex = _minColIndex;
                        }
                    }
                    // The row is reselected even when it stays the same, so SelectionChanged may
                    // not fire; the explicit focus below still runs.
                    _datagrid.SelectedItem = _datagrid.Items[nextRowIndex];
                    #endregion
                    #region 聚焦目标行
                    DataGridRow _itemSelect = _datagrid.ItemContainerGenerator.ContainerFromIndex(nextRowIndex) as DataGridRow;
                    if (_itemSelect != null)
                    {
                        //获取DataGrid控件中特定选中的区域
                        DataGridCellsPresenter _dataGridCellsPresenter = VisualHelper.GetChild<DataGridCellsPresenter>(_itemSelect);
                        if (_dataGridCellsPresenter != null)
                        {
                            // Uses the computed column, so a Tab from a column below 3 focuses the
                            // next column's text box if that cell has one.
                            DataGridCell _cell = (DataGridCell)_dataGridCellsPresenter.ItemContainerGenerator.ContainerFromIndex(nextColIndex);
                            if (_cell != null)
                            {
                                //查找DataGrid当前选中的区域的TextBox
                                TextBox _txtBlock = VisualHelper.GetChild<TextBox>(_cell);
                                if (_txtBlock != null)
                                {
                                    _txtBlock.Focus();
                                }
                            }
                        }
                    }
                    #endregion
                }
            }
        }
    }
}
