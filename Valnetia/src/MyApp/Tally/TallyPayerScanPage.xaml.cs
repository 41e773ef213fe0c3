/*
 * Lists payer tally entries from a remote service, filtered by a date range, the selected accounts
 * and a keyword, and loads them one page at a time. The shortcut radio buttons and the date-range
 * picker both write the range into the TallyPayerScanViewModel. The picker is kept in step with
 * it, and RefreshDateTimeButton re-marks whichever shortcut matches the current range. RefreshData
 * resets to page one and replaces the rows, while scrolling to the bottom calls RefreshPageData to
 * append further pages until one comes back empty. Remote calls run on a worker queued through
 * FutureUtils, and their results are applied on the UI thread through the Dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Support;
using Valnetia.Skin.Helper;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.SDK.Future;
using Valnetia.ViewModels;
using Valnetia.ViewModels.MyApp.Tally;
using Action = System.Action;

namespace Valnetia.Pages.MyApp.Tally
{
    public partial class TallyPayerScanPage : Border
    {
        /// <summary>
        /// The add, edit and delete dialogs are created on first use and then reused for every
        /// later open.
        /// </summary>
        private TallyPayerAddDialog _tallyPayerAddDialog;
        private TallyPayerEditDialog _tallyPayerEditDialog;
        private TallyPayerDeleteDialog tallyPayerDeleteDialog;
        /// <summary>
        /// Cached on first lookup by GetDataGridScrollViewer, so the visual tree under DgPayee is
        /// searched only once.
        /// </summary>
        private ScrollViewer dataGridScrollViewer;
        /// <summary>
        /// Gates scroll-triggered loading: RefreshData sets it true, and RefreshPageData sets it
        /// false once a requested page comes back empty.
        /// </summary>
        private bool canRefreshPage = true;
        /// <summary>
        /// Makes sure the default current-year range is applied only on the first Loaded event, so
        /// a later Loaded keeps whatever range the user chose.
        /// </summary>
        private bool rendered = false;

        public TallyPayerScanPage()
        {
            this.InitializeComponent();
        }


        /// <summary>
        /// Both ends carry the current time of day, but RefreshDateTimeButton compares dates only,
        /// so this still matches "today". None of the shortcut handlers reload data; only search or
        /// loading does.
        /// </summary>
        private void RioBtnToDay_OnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = this.DataContext as TallyPayerScanViewModel;
            viewModel.StartDateTime = DateTime.Now;
            viewModel.EndDateTime = DateTime.Now;
            this.RefreshDrpOrderTime();
        }

        private void RioBtnYesterday_OnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = this.DataContext as TallyPayerScanViewModel;
            viewModel.StartDateTime = DateTime.Now.AddDays(-1);
            viewModel.EndDateTime = DateTime.Now.AddDays(-1);
            this.RefreshDrpOrderTime();
        }

        /// <summary>
        /// AddDays(1 - Day) moves to the first of the month but keeps the time of day. The end
        /// drops the time, adds a month and subtracts a second: on 15 March 10:30 the range is 1
        /// March 10:30 to 31 March 23:59:59.
        /// </summary>
        private void RioBtnMonth_OnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = this.DataContext as TallyPayerScanViewModel;
            var now = DateTime.Now;
            viewModel.StartDateTime = now.AddDays(1 - now.Day);
            viewModel.EndDateTime = now.AddDays(1 - DateTime.Now.Day).Date.AddMonths(1).AddSeconds(-1);
            this.RefreshDrpOrderTime();
        }

        /// <summary>
        /// Covers 1 January 00:00:00 to 31 December 23:59:59 of the current year.
        /// </summary>
        private void RioBtnYear_OnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = this.DataContext as TallyPayerScanViewModel;
            var now = DateTime.Now;
            viewModel.StartDateTime = new DateTime(now.Year, 1, 1);
            viewModel.EndDateTime = new DateTime(now.Year, 1, 1).AddYears(1).AddSeconds(-1);
            this.RefreshDrpOrderTime();
        }

        /// <summary>
        /// Pushes the view model's range into the picker. It does nothing when the DataContext is
        /// not a TallyPayerScanViewModel.
        /// </summary>
        private void RefreshDrpOrderTime()
        {
            var viewModel = this.DataContext as TallyPayerScanViewModel;
            if (viewModel != null)
            {
                this.DrpOrderTime.StartSelectedDate = viewModel.StartDateTime;
                this.DrpOrderTime.EndSelectedDate = viewModel.EndDateTime;
            }
        }

        /// <summary>
        /// Takes both ends from the event args, then re-evaluates which shortcut button, if any,
        /// the new range matches.
        /// </summary>
        private void DateRangePicker_OnStartDateTimeChanged(object sender, DateRangeChangeEventArgs e)
        {
            var viewModel = this.DataContext as TallyPayerScanViewModel;
            viewModel.StartDateTime = e.NewStartDateTime;
            viewModel.EndDateTime = e.NewEndDateTime;
            this.RefreshDateTimeButton();
        }

        /// <summary>
        /// Order matters: the range is set first, then shown in the picker and the shortcut
        /// buttons, and only then is page one fetched with that range.
        /// </summary>
        private void TallyPayerScanPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (!rendered)
            {
                rendered = true;
                var viewModel = this.DataContext as TallyPayerScanViewModel;
                viewModel.StartDateTime = new DateTime(DateTime.Now.Year, 1, 1);
                viewModel.EndDateTime = new DateTime(DateTime.Now.Year, 1, 1).AddYears(1).AddSeconds(-1);
            }

            this.RefreshDrpOrderTime();
            this.RefreshDateTimeButton();
            this.RefreshData();
        }

        /// <summary>
        /// Clears all four shortcuts, then checks at most one, testing today, yesterday, this month
        /// and this year in that order and returning on the first match. If either end of the range
        /// is unset, all four stay unchecked.
        /// </summary>
        public void RefreshDateTimeButton()
        {
            var viewModel = this.DataContext as TallyPayerScanViewModel;

            this.RioBtnToDay.IsChecked = false;
            this.RioBtnMonth.IsChecked = false;
            this.RioBtnYear.IsChecked = false;
            this.RioBtnYesterday.IsChecked = false;

            if (viewModel.StartDateTime.HasValue && viewModel.EndDateTime.HasValue)
            {
                // Both sides are formatted with fixed time text, so only calendar dates are
                // compared: 1 Jan 08:00 becomes "yyyy-MM-dd 00:00:00" for 1 Jan, the same as the
                // year shortcut's start.
                string startDate = viewModel.StartDateTime.Value.ToString("yyyy-MM-dd 00:00:00");
                string endDate = viewModel.EndDateTime.Value.ToString("yyyy-MM-dd 23:59:59");

                DateTime now = DateTime.Now;

                string today_StartDate = now.ToString("yyyy-MM-dd 00:00:00");
                string today_EndDate = now.ToString("yyyy-MM-dd 23:59:59");
                if (today_StartDate == startDate && endDate == today_EndDate)
                {
                    this.RioBtnToDay.IsChecked = true;
                    return;
                }

                string yesterday_StartDate = now.AddDays(-1).ToString("yyyy-MM-dd 00:00:00");
                string yesterday_EndDate = now.AddDays(-1).ToString("yyyy-MM-dd 23:59:59");
                if (yesterday_StartDate == startDate && endDate == yesterday_EndDate)
                {
                    this.RioBtnYesterday.IsChecked = true;
                    return;
                }

                string month_StartDate = now.AddDays(1 - now.Day).ToString("yyyy-MM-dd 00:00:00");
                // Formats the last second of the month, so this compares against the month's last
                // day.
                string month_EndDate = now.AddDays(1 - DateTime.Now.Day).Date.AddMonths(1).AddSeconds(-1).ToString("yyyy-MM-dd 23:59:59");
                if (month_StartDate == startDate && endDate == month_EndDate)
                {
                    this.RioBtnMonth.IsChecked = true;
                    return;
                }

                string year_StartDate = (new DateTime(now.Year, 1, 1)).ToString("yyyy-MM-dd 00:00:00");
                string year_EndDate = new DateTime(now.Year, 1, 1).AddYears(1).AddSeconds(-1).ToString("yyyy-MM-dd 23:59:59");
                if (year_StartDate == startDate && endDate == year_EndDate)
                {
                    this.RioBtnYear.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Reloads the account choices each time the drop-down opens. The fetch runs on a worker,
        /// and the loading flag is cleared on the UI thread whatever the outcome.
        /// </summary>
        private void ChkCboAccounts_OnDropDownOpened(object sender, EventArgs e)
        {
            var tallyPayeeScanViewModel = this.DataContext as TallyPayerScanViewModel;

            this.ChkCboAccounts.IsLoading = true;

            FutureUtils.QueueWorkItem(() =>
            {
                var remoteVoResult = GBiz.AccountService.GetSimpleList(-1);
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.ChkCboAccounts.IsLoading = false;
                    // On failure the current list is left as it is.
                    if (!remoteVoResult.Flag)
                    {
                        return;
                    }
                    var accounts = remoteVoResult.Data;
                    {
                        // A null or empty result skips both loops, so no accounts are removed in
                        // that case.
                        if (accounts != null && accounts.Count > 0)
                        {
                            // Merges by Id: only accounts not yet present get a new
                            // AccountViewModel, and existing instances are kept rather than
                            // recreated.
                            foreach (var accountVo in accounts)
                            {
                                var account = tallyPayeeScanViewModel.Accounts.Any((x) => x.Id == accountVo.Id);
                                if (!account)
                                {
                                    var accountViewModel = new AccountViewModel();
                                    accountViewModel.Id = accountVo.Id;
                                    accountViewModel.Name = accountVo.Name;
                                    tallyPayeeScanViewModel.Accounts.Add(accountViewModel);
                                }
                            }
                            // Iterates over a ToList snapshot because entries are removed from the
                            // same collection inside the loop. Any entry whose Id is absent from
                            // the fresh result is dropped.
                            foreach (var delAV in tallyPayeeScanViewModel.Accounts.ToList())
                            {
                                var isHasDel = accounts.All((x) => x.Id != delAV.Id);
                                if (isHasDel)
                                {
                                    tallyPayeeScanViewModel.Accounts.Remove(delAV);
                                }
                            }
                        }
                    }
                }));
            });
        }

        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            this.RefreshData();
        }

        /// <summary>
        /// Restores the default filters (no keyword, the current year, no accounts) and re-syncs
        /// the picker and shortcut buttons. It does not reload the list.
        /// </summary>
        private void BtnReset_OnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = this.DataContext as TallyPayerScanViewModel;
            viewModel.Keyword = null;
            viewModel.StartDateTime = new DateTime(DateTime.Now.Year, 1, 1);
            viewModel.EndDateTime = new DateTime(DateTime.Now.Year, 1, 1).AddYears(1).AddSeconds(-1);
            this.RefreshDrpOrderTime();
            this.RefreshDateTimeButton();
            this.ChkCboAccounts.SelectedItems.Clear();
        }

        //流水账滚动条下拉事件
        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            ScrollViewer myDataGridScrollViewer = e.OriginalSource as ScrollViewer;
            // Only vertical movement counts; horizontal scrolling and changes with no vertical
            // offset change are ignored.
            if (e.VerticalChange != 0)//e.Vertica指垂直滚动方向
            {
                double verticalOffset = e.VerticalOffset;
                double scrollableHeight = myDataGridScrollViewer.ScrollableHeight;
                // Triggers only when the offset equals the scrollable height exactly, meaning the
                // grid has been scrolled fully to the bottom.
                if (verticalOffset == scrollableHeight)
                {
                    if (this.canRefreshPage)
                    {
                        this.RefreshPageData();
                    }
                }
            }
        }

        /// <summary>
        /// The row's TallyPayerViewModel comes from the clicked button's DataContext and is handed
        /// to the reused dialog before it is shown.
        /// </summary>
        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (_tallyPayerEditDialog == null)
            {
                _tallyPayerEditDialog = new TallyPayerEditDialog(this);
            }
            var tallyPayerViewModel = (sender as Button).DataContext as TallyPayerViewModel;
            _tallyPayerEditDialog.PrepareEdit(tallyPayerViewModel);
            DialogHost.Show(_tallyPayerEditDialog);
        }

        /// <summary>
        /// Wraps the single row in a list so the delete dialog receives the same list shape that
        /// batch delete gives it.
        /// </summary>
        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            List<TallyPayerViewModel> catalogs = new List<TallyPayerViewModel>();
            if (tallyPayerDeleteDialog == null)
            {
                tallyPayerDeleteDialog = new TallyPayerDeleteDialog(this);
            }
            TallyPayerViewModel tallyPayerViewModel = (sender as Button).DataContext as TallyPayerViewModel;
            catalogs.Add(tallyPayerViewModel);
            tallyPayerDeleteDialog.DataContext = catalogs;
            DialogHost.Show(tallyPayerDeleteDialog);
        }

        /// <summary>
        /// PrepareAdd is called before every show because the same dialog instance is reused.
        /// </summary>
        public void AddTallyPayer()
        {
            if (_tallyPayerAddDialog == null)
            {
                _tallyPayerAddDialog = new TallyPayerAddDialog(this);
            }

            _tallyPayerAddDialog.PrepareAdd();
            DialogHost.Show(this._tallyPayerAddDialog);
        }

        /// <summary>
        /// Reloads from page one and replaces every row. All filter values are read on the UI
        /// thread before the work is queued, so the worker uses only these captured copies.
        /// </summary>
        public void RefreshData()
        {
            var tallyPayerScanViewModel = this.DataContext as TallyPayerScanViewModel;
            // Writes 1 back into the view model so that the next RefreshPageData asks for page 2.
            var pageIndex = tallyPayerScanViewModel.PageIndex = 1;
            var pageSize = tallyPayerScanViewModel.PageSize;
            // Re-enabled because the new filters may have more pages, even if an earlier query ran
            // out.
            this.canRefreshPage = true;
            // Only the date part is sent, so the time of day on either end is dropped.
            var sTime = tallyPayerScanViewModel.StartDateTime?.ToString("yyyy-MM-dd");
            var eTime = tallyPayerScanViewModel.EndDateTime?.ToString("yyyy-MM-dd");
            var keyword = tallyPayerScanViewModel.Keyword;
            var accountIdList = GetSearchAccountIdList();
            var accountIds = "";
            if (accountIdList != null)
            {
                // Selected account Ids are comma-joined, for example "3" and "7" become "3,7".
                // With no selection the string stays empty.
                accountIds = String.Join(",", accountIdList);
            }

            BusyIndicator.Show(null, null);
            FutureUtils.QueueWorkItem(() =>
            {
                var remoteVoResult = GBiz.TallyPayerService.GetAllByPage(sTime, eTime, accountIds, keyword, pageIndex, pageSize);
                // The busy indicator is hidden on the UI thread before the result is checked, so
                // it closes on failure too.
                this.Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide(null);
                });
                // On failure the error goes to UIHelper on the UI thread and the current rows are
                // left untouched.
                if (!(remoteVoResult.Flag))
                {
                    this.Dispatcher.Invoke(()=> UIHelper.HandleRemoteResult(remoteVoResult));
                    return;
                }
                var tallyPayeeVoList = remoteVoResult.Data;
                this.Dispatcher.Invoke(() =>
                {
                    // Clears first so a null or empty result leaves an empty grid.
                    tallyPayerScanViewModel.TallyPayers.Clear();
                    if (tallyPayeeVoList != null && tallyPayeeVoList.Count > 0)
                    {
                        foreach (var tallyPayeeVo in tallyPayeeVoList)
                        {
                            TallyPayerViewModel tallyPayerViewModel = new TallyPayerViewModel();
                            tallyPayerViewModel.Serial = tallyPayeeVo.Serial;
                            // Missing nullable Ids and amounts become 0 through GetValueOrDefault.
                            tallyPayerViewModel.Id = tallyPayeeVo.Id.GetValueOrDefault();
                            tallyPayerViewModel.TraderId = tallyPayeeVo.TraderId.GetValueOrDefault();
                            tallyPayerViewModel.TraderName = tallyPayeeVo.TraderName;
                            tallyPayerViewModel.TraderPhone = tallyPayeeVo.TraderPhone;
                            tallyPayerViewModel.TraderTime = tallyPayeeVo.TraderTime;
                            tallyPayerViewModel.Money = tallyPayeeVo.Money.GetValueOrDefault();
                            tallyPayerViewModel.AccumulateMoney =
                                tallyPayeeVo.AccumulateMoney.GetValueOrDefault();
                            tallyPayerViewModel.Remark = tallyPayeeVo.Remark;
                            tallyPayerViewModel.AccountId = tallyPayeeVo.AccountId;
                            tallyPayerViewModel.AccountName = tallyPayeeVo.AccountName;
                            tallyPayerViewModel.AddTime = tallyPayeeVo.AddTime;
                            tallyPayerViewModel.LastUpdateTime = tallyPayeeVo.LastUpdateTime;
                            tallyPayerScanViewModel.TallyPayers.Add(tallyPayerViewModel);
                        }
                    }
                    tallyPayerScanViewModel.RefreshAllCheck();
                    // Returns the grid to the top so the freshly loaded page one is in view.
                    this.GetDataGridScrollViewer().ScrollToTop();
                });
            });
        }

        /// <summary>
        /// Only selected items that are AccountViewModel instances contribute their Id. ToList
        /// means the result is never null, though it can be empty.
        /// </summary>
        private List<string> GetSearchAccountIdList()
        {
            var accountIdList = this.ChkCboAccounts.SelectedItems.OfType<AccountViewModel>().Select(a => a.Id).ToList();
            return accountIdList;
        }

        /// <summary>
        /// Finds the ScrollViewer inside DgPayee through VisualHelper and caches it in
        /// dataGridScrollViewer.
        /// </summary>
        private ScrollViewer GetDataGridScrollViewer()
        {
            if (this.dataGridScrollViewer == null)
            {
                this.dataGridScrollViewer = VisualHelper.GetChild<ScrollViewer>(this.DgPayee);
            }

            return this.dataGridScrollViewer;
        }

        /// <summary>
        /// Appends the next page without clearing and without the busy indicator. PageIndex is
        /// advanced in the view model before the request is queued.
        /// </summary>
        public void RefreshPageData()
        {
            var viewModel = this.DataContext as TallyPayerScanViewModel;
            var pageIndex = viewModel.PageIndex = viewModel.PageIndex + 1;
            var pageSize = viewModel.PageSize;
            var sTime = viewModel.StartDateTime?.ToString("yyyy-MM-dd");
            var eTime = viewModel.EndDateTime?.ToString("yyyy-MM-dd");
            var keyword = viewModel.Keyword;
            var accountIdList = GetSearchAccountIdList();
            var accountIds = "";
            if (accountIdList != null)
            {
                accountIds = String.Join(",", accountIdList);
            }

            FutureUtils.QueueWorkItem(() =>
            {
                var remoteVoResult = GBiz.TallyPayerService.GetAllByPage(sTime, eTime, accountIds, keyword, pageIndex, pageSize);
                // On failure the error is shown and nothing is appended.
                if (!(remoteVoResult.Flag))
                {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(remoteVoResult));
                    return;
                }
                var tallyPayeeVoList = remoteVoResult.Data;
                this.Dispatcher.Invoke(() =>
                {
                    if (tallyPayeeVoList != null && tallyPayeeVoList.Count > 0)
                    {
                        foreach (var tallyPayeeVo in tallyPayeeVoList)
                        {
                            TallyPayerViewModel tallyPayerViewModel = new TallyPayerViewModel();
                            tallyPayerViewModel.Serial = tallyPayeeVo.Serial;
                            tallyPayerViewModel.Id = tallyPayeeVo.Id.GetValueOrDefault();
                            tallyPayerViewModel.TraderId = tallyPayeeVo.TraderId.GetValueOrDefault();
                            tallyPayerViewModel.TraderName = tallyPayeeVo.TraderName;
                            tallyPayerViewModel.TraderPhone = tallyPayeeVo.TraderPhone;
                            tallyPayerViewModel.TraderTime = tallyPayeeVo.TraderTime;
                            tallyPayerViewModel.Money = tallyPayeeVo.Money.GetValueOrDefault();
                            tallyPayerViewModel.AccumulateMoney =
                                tallyPayeeVo.AccumulateMoney.GetValueOrDefault();
                            tallyPayerViewModel.Remark = tallyPayeeVo.Remark;
                            tallyPayerViewModel.AccountId = tallyPayeeVo.AccountId;
                            tallyPayerViewModel.AccountName = tallyPayeeVo.AccountName;
                            tallyPayerViewModel.AddTime = tallyPayeeVo.AddTime;
                            tallyPayerViewModel.LastUpdateTime = tallyPayeeVo.LastUpdateTime;
                            viewModel.TallyPayers.Add(tallyPayerViewModel);
                        }
                    }

                    // An empty or null page stops further scroll loading until RefreshData runs
                    // again. With pages 1 to 3 full and page 4 empty, page 4 sets canRefreshPage
                    // to false.
                    if (tallyPayeeVoList == null || tallyPayeeVoList.Count == 0)
                    {
                        this.canRefreshPage = false;
                    }
                });
            });
        }

        /// <summary>
        /// The header check box delegates to the view model's RefreshDataCheck.
        /// </summary>
        private void ChkAll_OnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = this.DataContext as TallyPayerScanViewModel;
            viewModel.RefreshDataCheck();
        }

        /// <summary>
        /// A row check box click delegates to RefreshAllCheck on the view model.
        /// </summary>
        private void ChkData_OnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = this.DataContext as TallyPayerScanViewModel;
            viewModel.RefreshAllCheck();
        }

        /// <summary>
        /// Batch delete uses only rows whose IsChecked equals true.
        /// </summary>
        private void BtnDelBatch_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = this.DataContext as TallyPayerScanViewModel;
            var chkitems = viewModel.TallyPayers.Where((x) => x.IsChecked == true).ToList();
            // With nothing checked, an error message is shown and the dialog is not opened.
            if (chkitems.Count == 0)
            {
                Growl.Error("至少要选择一条记录");
                return;
            }
            if (tallyPayerDeleteDialog == null)
            {
                tallyPayerDeleteDialog = new TallyPayerDeleteDialog(this);
            }

            // The checked rows are passed as the dialog's DataContext, the same list shape that
            // single delete uses.
            tallyPayerDeleteDialog.DataContext = chkitems;
            DialogHost.Show(tallyPayerDeleteDialog);
        }
    }
}
