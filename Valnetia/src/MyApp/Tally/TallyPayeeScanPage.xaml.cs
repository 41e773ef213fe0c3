/*
 * Lists payee records for a date range, optionally narrowed by keyword and selected accounts,
 * loading them page by page from a service on a background work item and applying the results on
 * the UI thread. The shortcut radio buttons and the date range picker both write StartDateTime and
 * EndDateTime into the view model. RefreshDrpOrderTime copies those values into the picker, and
 * RefreshDateTimeButton checks whichever shortcut matches them. RefreshData resets to page 1 and
 * replaces the list. Reaching the bottom of the grid calls RefreshPageData, which appends the next
 * page until an empty page turns paging off. The add, edit and delete dialogs are created on first
 * use and then reused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Helper;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.MyApp.Tally;
using Action = System.Action;

namespace Valnetia.Pages.MyApp.Tally
{
    /// <summary>
    /// TallyPayeeScanPage.xaml 的交互逻辑
    /// </summary>
    public partial class TallyPayeeScanPage : Border
    {
        /// <summary>
        /// Each dialog is built once, on the first request, with this page as its constructor
        /// argument, and is kept for every later open.
        /// </summary>
        private TallyPayeeAddDialog _tallyPayeeAddDialog;
        private TallyPayeeEditDialog _tallyPayeeEditDialog;
        private TallyPayeeDeleteDialog tallyPayeeDeleteDialog;
        /// <summary>
        /// Cache of the ScrollViewer inside DgPayee, filled by GetDataGridScrollViewer.
        /// </summary>
        private ScrollViewer dataGridScrollViewer;
        /// <summary>
        /// Guards the default year range so that only the first Loaded event sets it, and a later
        /// Loaded keeps the range the user chose.
        /// </summary>
        private bool rendered;
        /// <summary>
        /// True after every RefreshData; false once a next-page request returns no rows, which
        /// stops the scroll handler from requesting more.
        /// </summary>
        bool canRefreshPage = true;
        public TallyPayeeScanPage()
        {
            InitializeComponent();
        }

        #region 日期组件事件
        private void RioBtnToDay_OnClick(object sender, RoutedEventArgs e)
        {
            TallyPayeeScanViewModel vm = (this.DataContext as TallyPayeeScanViewModel);
            // The current time of day is kept, but queries send only the date part, so the range
            // still covers the whole day.
            vm.StartDateTime = DateTime.Now;
            vm.EndDateTime = DateTime.Now;
            RefreshDrpOrderTime();
        }

        private void RioBtnYesterday_OnClick(object sender, RoutedEventArgs e)
        {
            TallyPayeeScanViewModel vm = (this.DataContext as TallyPayeeScanViewModel);
            vm.StartDateTime = DateTime.Now.AddDays(-1);
            vm.EndDateTime = DateTime.Now.AddDays(-1);
            RefreshDrpOrderTime();
        }

        private void RioBtnMonth_OnClick(object sender, RoutedEventArgs e)
        {
            TallyPayeeScanViewModel vm = (this.DataContext as TallyPayeeScanViewModel);
            DateTime now = DateTime.Now;
            // Moves back to day 1 of this month and keeps the time of day; on day 17 at 14:30 it
            // subtracts 16 days, giving day 1 at 14:30.
            vm.StartDateTime = now.AddDays(1 - now.Day);
            // Goes to day 1 at midnight, adds a month and subtracts one second; on day 17 of a
            // 30-day month this gives day 1 00:00, then next month's day 1 00:00, then day 30
            // 23:59:59.
            vm.EndDateTime = now.AddDays(1 - DateTime.Now.Day).Date.AddMonths(1).AddSeconds(-1);
            RefreshDrpOrderTime();
        }

        private void RioBtnYear_OnClick(object sender, RoutedEventArgs e)
        {
            TallyPayeeScanViewModel vm = (this.DataContext as TallyPayeeScanViewModel);
            DateTime now = DateTime.Now;
            vm.StartDateTime = new DateTime(now.Year, 1, 1);
            // Runs from January 1 00:00:00 to December 31 23:59:59 of the current year.
            vm.EndDateTime = new DateTime(now.Year, 1, 1).AddYears(1).AddSeconds(-1);
            RefreshDrpOrderTime();
        }

        /// <summary>
        /// Copies the view model range into the picker; it does nothing when DataContext is not a
        /// TallyPayeeScanViewModel.
        /// </summary>
        private void RefreshDrpOrderTime()
        {
            TallyPayeeScanViewModel vm = (this.DataContext as TallyPayeeScanViewModel);
            if (vm != null)
            {
                DrpOrderTime.StartSelectedDate = vm.StartDateTime;
                DrpOrderTime.EndSelectedDate = vm.EndDateTime;
            }
        }

        /// <summary>
        /// Takes both ends from the event, then re-evaluates the shortcuts, so a hand-picked range
        /// equal to the current month checks the month button. No data is reloaded until Search is
        /// clicked.
        /// </summary>
        private void DateRangePicker_OnStartDateTimeChanged(object sender, DateRangeChangeEventArgs e)
        {
            TallyPayeeScanViewModel vm = (this.DataContext as TallyPayeeScanViewModel);
            vm.StartDateTime = e.NewStartDateTime;
            vm.EndDateTime = e.NewEndDateTime;
            RefreshDateTimeButton();
        }
        #endregion

        /// <summary>
        /// Every Loaded syncs the picker and the shortcut buttons with the view model and reloads
        /// page 1. Only the first Loaded also applies the default year range.
        /// </summary>
        private void TallyPayeeScanPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (!rendered)
            {
                rendered = true;
                TallyPayeeScanViewModel vm = (this.DataContext as TallyPayeeScanViewModel);
                //默认设置为当年数据
                DateTime now = DateTime.Now;
                vm.StartDateTime = new DateTime(now.Year, 1, 1);
                vm.EndDateTime = new DateTime(now.Year, 1, 1).AddYears(1).AddSeconds(-1);
            }
            RefreshDrpOrderTime();
            RefreshDateTimeButton();
            RefreshData();
        }

        /// <summary>
        /// Unchecks all four shortcuts, then checks the first one whose range equals the view model
        /// range and returns. When either date is null, none stays checked.
        /// </summary>
        public void RefreshDateTimeButton()
        {
            TallyPayeeScanViewModel vm = (this.DataContext as TallyPayeeScanViewModel);
            RioBtnToDay.IsChecked = false;
            RioBtnMonth.IsChecked = false;
            RioBtnYear.IsChecked = false;
            RioBtnYesterday.IsChecked = false;
            if (vm.StartDateTime != null && vm.EndDateTime != null)
            {
                // The format fixes the time text, so two values compare equal whenever they fall
                // on the same day, whatever their time of day.
                string sTime = vm.StartDateTime.Value.ToString("yyyy-MM-dd 00:00:00");
                string eTime = vm.EndDateTime.Value.ToString("yyyy-MM-dd 23:59:59");

                DateTime now = DateTime.Now;
                string todayStart = now.ToString("yyyy-MM-dd 00:00:00");
                string todayEnd = now.ToString("yyyy-MM-dd 23:59:59");
                // Today is tested first. A one-day range can never equal the month or year range,
                // because their end days differ.
                if (todayStart == sTime && eTime == todayEnd)
                {
                    RioBtnToDay.IsChecked = true;
                    return;
                }
                string yesterdayStart = now.AddDays(-1).ToString("yyyy-MM-dd 00:00:00");
                string yesterdayEnd = now.AddDays(-1).ToString("yyyy-MM-dd 23:59:59");
                if (yesterdayStart == sTime && eTime == yesterdayEnd)
                {
                    RioBtnYesterday.IsChecked = true;
                    return;
                }
                string monthStart = now.AddDays(1 - now.Day).ToString("yyyy-MM-dd 00:00:00");
                // The month end is built the same way as in RioBtnMonth_OnClick, so a range set by
                // that button matches here.
                string monthEnd = now.AddDays(1 - DateTime.Now.Day).Date.AddMonths(1).AddSeconds(-1).ToString("yyyy-MM-dd 23:59:59");
                if (monthStart == sTime && eTime == monthEnd)
                {
                    RioBtnMonth.IsChecked = true;
                    return;
                }
                string yearStart = new DateTime(now.Year, 1, 1).ToString("yyyy-MM-dd 00:00:00");
                string yearEnd = new DateTime(now.Year, 1, 1).AddYears(1).AddSeconds(-1).ToString("yyyy-MM-dd 23:59:59");
                if (yearStart == sTime && eTime == yearEnd)
                {
                    RioBtnYear.IsChecked = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Each time the dropdown opens, the account list is fetched off the UI thread. IsLoading
        /// is cleared on the UI thread even when the call fails.
        /// </summary>
        private void ChkCboAccounts_OnDropDownOpened(object sender, EventArgs e)
        {
            var dataContext = this.DataContext as TallyPayeeScanViewModel;
            //正在加载
            this.ChkCboAccounts.IsLoading = true;
            // The lambdas capture dataContext, which was read on the UI thread. The collection is
            // changed only inside BeginInvoke.
            FutureUtils.QueueWorkItem(() =>
            {
                //查询账户
                BizVo<List<AccountVo>> accounts = GBiz.AccountService.GetSimpleList();
                _ = this.Dispatcher.BeginInvoke(new Action(() =>
                 {
                     //加载完毕
                     this.ChkCboAccounts.IsLoading = false;

                     // On failure the existing account list is left as it is.
                     if (!accounts.Flag)
                     {
                         return;
                     }
                     var accountVoList = accounts.Data;

                     // A null or empty result also leaves the list untouched; it is not cleared.
                     if (accountVoList != null && accountVoList.Count > 0)
                     {
                         foreach (AccountVo accountVo in accountVoList)
                         {
                             //如果账户列表中不存在
                             if (!dataContext.Accounts.Any(x => x.Id == accountVo.Id))
                             {
                                 AccountViewModel vm = new AccountViewModel();
                                 vm.Id = accountVo.Id;
                                 vm.Name = accountVo.Name;
                                 dataContext.Accounts.Add(vm);
                             }
                         }
                         //循环判断，在下拉菜单中所有数据Ids不包含上下文数据Id时，则删除
                         foreach (AccountViewModel delAV in dataContext.Accounts.ToList())
                         {
                             // Removes accounts the service no longer returns. For example, with
                             // local ids A and B and a result of only B, A is removed.
                             if (accountVoList.All(x => x.Id != delAV.Id))
                             {
                                 dataContext.Accounts.Remove(delAV);
                             }
                         }
                     }
                 }));
            }, WorkItemPriority.High);
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            // Search always starts again from page 1 and replaces the list.
            this.RefreshData();
        }

        /// <summary>
        /// 重置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnReset_OnClick(object sender, RoutedEventArgs e)
        {
            // Restores the keyword, the year range and the account selection. It does not reload;
            // the grid keeps its rows until the next search.
            TallyPayeeScanViewModel vm = (this.DataContext as TallyPayeeScanViewModel);
            vm.Keyword = null;

            //设置时间为当年数据
            DateTime now = DateTime.Now;
            vm.StartDateTime = new DateTime(now.Year, 1, 1);
            vm.EndDateTime = new DateTime(now.Year, 1, 1).AddYears(1).AddSeconds(-1);
            RefreshDrpOrderTime();
            RefreshDateTimeButton();

            //清空账户选择
            this.ChkCboAccounts.SelectedItems.Clear();
        }

        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // The event can bubble from the grid's inner ScrollViewer, so the viewer is taken from
            // OriginalSource, not from sender.
            var scroll = e.OriginalSource as ScrollViewer;
            if (e.VerticalChange != 0)
            {
                double offsetY = e.VerticalOffset;
                double scrollHeight = scroll.ScrollableHeight;
                // Exact equality with ScrollableHeight means the viewer is at the very bottom.
                // Horizontal-only changes are ignored by the check above.
                if (offsetY == scrollHeight)
                {
                    if (this.canRefreshPage)
                    {
                        this.RefreshPageData();
                    }
                }
            }
        }

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            // Created once; PrepareEdit loads the clicked row into it before each show.
            if (_tallyPayeeEditDialog == null)
            {
                _tallyPayeeEditDialog = new TallyPayeeEditDialog(this);
            }

            var btn = sender as Button;
            // The row button's DataContext is that row's TallyPayeeViewModel.
            var vm = btn.DataContext as TallyPayeeViewModel;
            this._tallyPayeeEditDialog.PrepareEdit(vm);

            DialogHost.Show(this._tallyPayeeEditDialog);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            // A single row is wrapped in a list so that the delete dialog gets the same shape of
            // DataContext as the batch delete.
            var delFormDatas = new List<TallyPayeeViewModel>();
            if (tallyPayeeDeleteDialog == null)
            {
                tallyPayeeDeleteDialog = new TallyPayeeDeleteDialog(this);
            }

            var btn = sender as Button;
            var vm = btn.DataContext as TallyPayeeViewModel;
            delFormDatas.Add(vm);

            this.tallyPayeeDeleteDialog.DataContext = delFormDatas;

            DialogHost.Show(this.tallyPayeeDeleteDialog);
        }

        /// <summary>
        /// 添加
        /// </summary>
        public void AddTallyPayee()
        {
            if (_tallyPayeeAddDialog == null)
            {
                _tallyPayeeAddDialog = new TallyPayeeAddDialog(this);
            }
            // PrepareAdd is called before every show, because the same dialog instance is reused.
            this._tallyPayeeAddDialog.PrepareAdd();

            DialogHost.Show(this._tallyPayeeAddDialog);
        }

        //==============================刷新数据================================
        public void RefreshData()
        {
            // All filter values are read here on the UI thread. The work item uses only these
            // captured copies and never touches the controls.
            TallyPayeeScanViewModel vm = this.DataContext as TallyPayeeScanViewModel;
            //当前页
            int pageIndex = vm.PageIndex = 1;
            //每页显示条数
            int pageSize = vm.PageSize;
            // Re-enables scroll paging, which an earlier empty page may have turned off.
            canRefreshPage = true;

            // Only the date is sent; a null date gives a null string.
            var sTime = vm.StartDateTime?.ToString("yyyy-MM-dd");
            var eTime = vm.EndDateTime?.ToString("yyyy-MM-dd");
            var keyword = vm.Keyword;
            var accountIds = this.GetSearchAccountIdList();
            string accountIdsStr = "";
            // GetSearchAccountIdList returns a ToList result, so the join always runs. No
            // selection gives an empty string; ids A and B give "A,B".
            if (accountIds != null)
            {
                accountIdsStr = String.Join(",", accountIds);
            }

            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                //从服务端查询数据
                var bizVo = GBiz.TallyPayeeService.GetAllByPage(sTime, eTime, accountIdsStr, keyword, pageIndex, pageSize);

                // The busy indicator is hidden before the result is checked, so it is hidden after
                // both failure and success.
                this.Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });

                // On failure, UIHelper handles the result on the UI thread and the current rows
                // stay unchanged.
                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        return UIHelper.HandleRemoteResult(bizVo);
                    });
                    return;
                }

                var vos = bizVo.Data;
                this.Dispatcher.Invoke(() =>
                {
                    //清空数据
                    vm.TallyPayees.Clear();
                    if (vos != null && vos.Count > 0)
                    {
                        foreach (var item in vos)
                        {
                            var tallyPayeeVieModel = new TallyPayeeViewModel()
                            {
                                Serial = item.Serial,
                                Id = item.Id.GetValueOrDefault(),
                                TraderId = item.TraderId.GetValueOrDefault(),
                                TraderName = item.TraderName,
                                TraderPhone = item.TraderPhone,
                                TraderTime = item.TraderTime,
                                Money = item.Money.GetValueOrDefault(),
                                AccumulateMoney = item.AccumulateMoney.GetValueOrDefault(),
                                AccountId = item.AccountId,
                                AccountName = item.AccountName,
                                Remark = item.Remark,
                                AddTime = item.AddTime,
                                LastUpdateTime = item.LastUpdateTime
                            };
                            vm.TallyPayees.Add(tallyPayeeVieModel);
                        }
                    }
                    //刷新所有
                    vm.RefreshAllCheck();
                    //滚动条滚到顶部
                    this.GetDataGridScrollViewer().ScrollToTop();
                });
            }, WorkItemPriority.High);
        }

        /// <summary>
        /// 获取查询条件中的账户搜索列表
        /// </summary>
        /// <returns></returns>
        private List<string> GetSearchAccountIdList()
        {
            List<string> vos;
            // Only selected items that are AccountViewModel instances give ids; other items are
            // skipped by OfType.
            vos = this.ChkCboAccounts.SelectedItems.OfType<AccountViewModel>().Select(a => a.Id).ToList();
            return vos;
        }

        private ScrollViewer GetDataGridScrollViewer()
        {
            // The visual tree is searched on the first call, and later calls reuse the stored
            // viewer.
            if (this.dataGridScrollViewer == null)
            {
                this.dataGridScrollViewer = VisualHelper.GetChild<ScrollViewer>(this.DgPayee);
            }

            return this.dataGridScrollViewer;
        }

        public void RefreshPageData()
        {
            TallyPayeeScanViewModel vm = this.DataContext as TallyPayeeScanViewModel;

            // PageIndex is raised before the request. Right after RefreshData the first bottom hit
            // asks for page 2.
            var pageIndex = vm.PageIndex = vm.PageIndex + 1;

            int pageSize = vm.PageSize;
            var sTime = vm.StartDateTime?.ToString("yyyy-MM-dd");
            var eTime = vm.EndDateTime?.ToString("yyyy-MM-dd");
            var keyword = vm.Keyword;
            var accountIds = this.GetSearchAccountIdList();
            string accountIdsStr = "";
            if (accountIds != null)
            {
                accountIdsStr = String.Join(",", accountIds);
            }
            // No busy indicator is shown for these loads.
            FutureUtils.QueueWorkItem(() =>
            {
                //从服务端查询数据
                var bizVo = GBiz.TallyPayeeService.GetAllByPage(sTime, eTime, accountIdsStr, keyword, pageIndex, pageSize);

                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        return UIHelper.HandleRemoteResult(bizVo);
                    });
                    return;
                }

                var vos = bizVo.Data;
                this.Dispatcher.Invoke(() =>
                {
                    // Rows are appended to the current list, not replacing it.
                    if (vos != null && vos.Count > 0)
                    {
                        foreach (var item in vos)
                        {
                            var tallyPayeeVieModel = new TallyPayeeViewModel()
                            {
                                Serial = item.Serial,
                                Id = item.Id.GetValueOrDefault(),
                                TraderId = item.TraderId.GetValueOrDefault(),
                                TraderName = item.TraderName,
                                TraderPhone = item.TraderPhone,
                                TraderTime = item.TraderTime,
                                Money = item.Money.GetValueOrDefault(),
                                AccumulateMoney = item.AccumulateMoney.GetValueOrDefault(),
                                AccountId = item.AccountId,
                                AccountName = item.AccountName,
                                Remark = item.Remark,
                                AddTime = item.AddTime,
                                LastUpdateTime = item.LastUpdateTime
                            };
                            vm.TallyPayees.Add(tallyPayeeVieModel);
                        }
                    }

                    //没有数据了，则不刷新
                    if (vos == null || vos.Count == 0)
                    {
                        this.canRefreshPage = false;
                    }
                });
            }, WorkItemPriority.High);
        }

        /// <summary>
        /// 全选按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChkAll_OnClick(object sender, RoutedEventArgs e)
        {
            (this.DataContext as TallyPayeeScanViewModel).RefreshDataCheck();
        }

        /// <summary>
        /// 单条数据点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChkData_OnClick(object sender, RoutedEventArgs e)
        {
            (this.DataContext as TallyPayeeScanViewModel).RefreshAllCheck();
        }

        private void BtnDelBatch_Click(object sender, RoutedEventArgs e)
        {
            // Collects every row whose IsChecked is true; an empty selection shows an error toast
            // and opens no dialog.
            List<TallyPayeeViewModel> delFormDatas = (this.DataContext as TallyPayeeScanViewModel).TallyPayees.Where(x => x.IsChecked == true).ToList();
            if (delFormDatas.Count == 0)
            {
                Growl.Error("至少要选择一条记录");
                return;
            }

            // Shares the same delete dialog instance as single-row delete, with the selected rows
            // as its DataContext.
            if (tallyPayeeDeleteDialog == null)
            {
                tallyPayeeDeleteDialog = new TallyPayeeDeleteDialog(this);
            }

            this.tallyPayeeDeleteDialog.DataContext = delFormDatas;

            DialogHost.Show(this.tallyPayeeDeleteDialog);
        }
    }
}
