/*
 * Code-behind for a page that lists expense and income records and loads them in pages from
 * GBiz.ExpenseService.GetAllByPage on a worker thread. Results are marshalled back through the
 * Dispatcher. RefreshData resets to page 1 and replaces the list. Scrolling the grid to the bottom
 * calls RefreshPageData, which appends the next page until a page comes back empty. The filters
 * are keyword, a date range that defaults to the current calendar year, a search type (-1 all, 1
 * expend, 2 income) and the selected accounts. Add, edit, info and delete dialogs are created on
 * first use and reused afterwards.
 */
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Helper;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.MyApp.Expense;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Valnetia.Pages.MyApp.Expense
{
    /// <summary>
    /// ExpenseMainPage.xaml 的交互逻辑
    /// </summary>
    public partial class ExpenseMainPage : Border
    {
        /// <summary>
        /// Set to true by each RefreshData and to false when a following page returns no rows.
        /// Scroll-triggered loading only runs while it is true.
        /// </summary>
        private bool canRefreshPage = true;

        /// <summary>
        /// The dialog fields stay null until first needed and then hold one instance each for the
        /// page's lifetime.
        /// </summary>
        private ExpenseExpendAddDialog _expenseExpendAddDialog;
        private ExpenseIncomeAddDialog _expenseIncomeAddDialog;
        private ExpenseIncomeEditDialog _expenseIncomeEditDialog;
        private ExpenseExpendEditDialog _expenseExpendEditDialog;
        private ExpenseInfoDialog expenseInfoDialog;
        private ExpenseDeleteDialog expenseDeleteDialog;

        public ExpenseMainPage()
        {
            InitializeComponent();
        }

        private void BtnReturn_OnClick(object sender, RoutedEventArgs e)
        {
            UIPage.GoToPage("/Pages/MyApp/MyAppGuidePage.xaml");
        }

        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            this.RefreshData();
            this.PopupAdvancedSearch.IsOpen = false;
        }

        private void BtnReset_OnClick(object sender, RoutedEventArgs e)
        {
            ExpenseMainViewModel expenseMainViewModel = this.DataContext as ExpenseMainViewModel;
            // Restores the defaults without querying; the search button runs the query.
            expenseMainViewModel.Keyword = null;
            DateTime now = DateTime.Now;
            expenseMainViewModel.StartDateTime = new DateTime(now.Year,1,1);
            DateTime curYear = new DateTime(now.Year,1,1);
            // Adding one year and then subtracting one second gives the last second of the year,
            // so year Y runs from 1 January Y 00:00:00 to 31 December Y 23:59:59.
            curYear = curYear.AddYears(1).AddSeconds(-1);
            expenseMainViewModel.EndDateTime = curYear;
            // An empty selection makes GetSearchAccountIdList return an empty list.
            this.ChkCboAccounts.SelectedItems.Clear();
        }

        public void RefreshData()
        {
            // Stops overlapping first-page loads: a call made while one is in flight is dropped,
            // not queued.
            if (!scaning)
            {
                scaning = true;
                ExpenseMainViewModel expenseMainViewModel = this.DataContext as ExpenseMainViewModel;
                // Only the date part is sent, so the end time's 23:59:59 is not included in the
                // request. A null date is sent as null.
                string sTime = expenseMainViewModel.StartDateTime != null ? ((DateTime)expenseMainViewModel.StartDateTime).ToString("yyyy-MM-dd") : null;
                string eTime = expenseMainViewModel.EndDateTime != null ? ((DateTime)expenseMainViewModel.EndDateTime).ToString("yyyy-MM-dd") : null;
                int searchType = expenseMainViewModel.SearchType;
                string keyword = expenseMainViewModel.Keyword;
                // Writes 1 back into the view model, so the next RefreshPageData asks for page 2.
                int pageIndex = expenseMainViewModel.PageIndex = 1;
                int pageSize = expenseMainViewModel.PageSize;
                // The filter values are read here on the UI thread, because the worker lambda must
                // not touch WPF controls.
                List<string> accountIdList = this.GetSearchAccountIdList();
                // A new query may have more pages even if the previous query ran out.
                this.canRefreshPage = true;
                BusyIndicator.Show();
                FutureUtils.QueueWorkItem(() =>
                {
                    BizVo<List<ExpenseVo>> bizVo = GBiz.ExpenseService.GetAllByPage(keyword, searchType, sTime, eTime, accountIdList, pageIndex, pageSize);
                    this.Dispatcher.Invoke(() =>
                    {
                        BusyIndicator.Hide();
                    });
                    // The flag is cleared after the service call returns, before the result is
                    // checked, so it is cleared on failure as well as on success.
                    scaning = false;
                    // On failure the current list is left as it is and the result is passed to
                    // UIHelper.HandleRemoteResult on the UI thread.
                    if (!bizVo.Flag)
                    {
                        this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                        return;
                    }
                    List<ExpenseVo> expenseVoList = bizVo.Data;
                    this.Dispatcher.Invoke(() =>
                    {
                        // The list is cleared before it is refilled, so an empty or null result
                        // leaves the grid empty.
                        expenseMainViewModel.ExpenseList.Clear();
                        if (expenseVoList != null && expenseVoList.Count > 0)
                        {
                            foreach (ExpenseVo expandVo in expenseVoList)
                            {
                                ExpenseViewModel expandViewModel = new ExpenseViewModel();
                                expandViewModel.Series = expandVo.RowNum;
                                expandViewModel.Id = expandVo.Id;
                                expandViewModel.Name = expandVo.Name;
                                expandViewModel.Icon = expandVo.Icon;
                                expandViewModel.Code = expandVo.Code;
                                expandViewModel.Type = expandVo.Type;
                                expandViewModel.AccountId = expandVo.AccountId;
                                expandViewModel.AccountName = expandVo.AccountName;
                                expandViewModel.Description = expandVo.Description;
                                // Null amounts are shown as 0.
                                expandViewModel.Money = expandVo.Money.GetValueOrDefault();
                                expandViewModel.AccumulateMoney = expandVo.AccumulateMoney.GetValueOrDefault();
                                expandViewModel.AddTime = expandVo.AddTime;
                                expenseMainViewModel.ExpenseList.Add(expandViewModel);
                            }
                        }
                        // Called after the rows are rebuilt, as ChkData_OnClick also does after a
                        // row checkbox changes.
                        expenseMainViewModel.RefreshAllCheck();
                        // Moves the new result set back to the top of the scroll area.
                        GetDataGridScrollViewer().ScrollToTop();
                    });
                });
            }
        }


        private ScrollViewer dataGridScrollViewer;

        /// <summary>
        /// Searches the DgExpenses visual tree for a ScrollViewer once and caches what it finds. It
        /// is called from Dispatcher callbacks after data has loaded, when the grid's template is
        /// in place.
        /// </summary>
        private ScrollViewer GetDataGridScrollViewer() 
        {
            if (dataGridScrollViewer == null)
            {
                this.dataGridScrollViewer = VisualHelper.GetChild<ScrollViewer>(this.DgExpenses);
            }
            return this.dataGridScrollViewer;
        }

        /// <summary>
        /// Written on the worker thread and read on the UI thread.
        /// </summary>
        bool scaning = false;

        /// <summary>
        /// Runs on every Loaded event. It resets the search type to all, the dates to the current
        /// year and the account selection, then loads page 1.
        /// </summary>
        private void ExpenseMainPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            ExpenseMainViewModel expenseMainViewModel = this.DataContext as ExpenseMainViewModel;
            DateTime now = DateTime.Now;
            // -1 is the all value used by RioBtnAll_OnClick.
            expenseMainViewModel.SearchType = -1;
            expenseMainViewModel.StartDateTime = new DateTime(now.Year,1,1);
            DateTime curYear = new DateTime(now.Year,1,1);
            curYear = curYear.AddYears(1).AddSeconds(-1);
            expenseMainViewModel.EndDateTime = curYear;
            this.RioBtnAll.IsChecked = true;
            this.ChkCboAccounts.SelectedItems.Clear();
            this.RefreshData();
        }

        /// <summary>
        /// Each radio handler sets the search type and reloads from page 1: -1 all, 1 expend, 2
        /// income.
        /// </summary>
        private void RioBtnAll_OnClick(object sender, RoutedEventArgs e)
        {
            ExpenseMainViewModel expenseMainViewModel = this.DataContext as ExpenseMainViewModel;
            expenseMainViewModel.SearchType = -1;
            this.RefreshData();
        }

        private void RioBtnExpend_OnClick(object sender, RoutedEventArgs e)
        {
            ExpenseMainViewModel expenseMainViewModel = this.DataContext as ExpenseMainViewModel;
            expenseMainViewModel.SearchType = 1;
            this.RefreshData();
        }

        private void RioBtnIncome_OnClick(object sender, RoutedEventArgs e)
        {
            ExpenseMainViewModel expenseMainViewModel = this.DataContext as ExpenseMainViewModel;
            expenseMainViewModel.SearchType = 2;
            this.RefreshData();
        }

        /// <summary>
        /// The info dialog gets both the record id and the row's view model.
        /// </summary>
        private void BtnScan_Click(object sender, RoutedEventArgs e)
        {
            ExpenseViewModel expenseViewModel = ((sender as Button).DataContext) as ExpenseViewModel;
            if (this.expenseInfoDialog == null)
            {
                this.expenseInfoDialog = new ExpenseInfoDialog(this);
            }
            ExpenseInfoViewModel expenseInfoViewModel = expenseInfoDialog.DataContext as ExpenseInfoViewModel;
            expenseInfoViewModel.Id = expenseViewModel.Id;
            expenseInfoViewModel.ExpenseViewModel = expenseViewModel;
            DialogHost.Show(expenseInfoDialog);
        }

        private void BtnDel_Click(object sender, RoutedEventArgs e)
        {
            // A single-row delete goes through the same Delete path as a batch delete, using a
            // one-item list.
            ExpenseViewModel expenseViewModel = ((sender as Button).DataContext) as ExpenseViewModel;
            List<ExpenseViewModel> expenseList = new List<ExpenseViewModel>();
            expenseList.Add(expenseViewModel);
            this.Delete(this, expenseList);
        }


        private void BtnIncome_Click(object sender, RoutedEventArgs e)
        {
            if (this._expenseIncomeAddDialog == null)
            {
                this._expenseIncomeAddDialog = new ExpenseIncomeAddDialog(this);
            }
            // 2 is the same type value that RioBtnIncome_OnClick uses as its search type.
            this._expenseIncomeAddDialog.PrepareAdd(2);
            DialogHost.Show(this._expenseIncomeAddDialog);
        }

        private void BtnOutcome_Click(object sender, RoutedEventArgs e)
        {
            if (this._expenseExpendAddDialog == null)
            {
                this._expenseExpendAddDialog = new ExpenseExpendAddDialog(this);
            }
            // 1 is the same type value that RioBtnExpend_OnClick uses as its search type.
            this._expenseExpendAddDialog.PrepareAdd(1);
            DialogHost.Show(this._expenseExpendAddDialog);
        }

        /// <summary>
        /// Type 1 opens the expend edit dialog; any other value, 2 included, opens the income edit
        /// dialog.
        /// </summary>
        public void Edit(ExpenseViewModel expenseViewModel)
        {
            if (expenseViewModel.Type == 1)
            {
                if (this._expenseExpendEditDialog == null)
                {
                    this._expenseExpendEditDialog = new ExpenseExpendEditDialog(this);
                }
                this._expenseExpendEditDialog.PrepareEdit(expenseViewModel);
                DialogHost.Show(this._expenseExpendEditDialog);
            }
            else
            {
                if (this._expenseIncomeEditDialog == null)
                {
                    this._expenseIncomeEditDialog = new ExpenseIncomeEditDialog(this);
                }
                this._expenseIncomeEditDialog.PrepareEdit(expenseViewModel);
                DialogHost.Show(this._expenseIncomeEditDialog);
            }
        }

        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            ScrollViewer scrollViewer = e.OriginalSource as ScrollViewer;
            // Horizontal scrolls are ignored.
            if (e.VerticalChange != 0)
            {
                double curVerticalPosition = e.VerticalOffset;
                double scrollableHeight = scrollViewer.ScrollableHeight;
                // This is an exact double comparison. For example, with ScrollableHeight 480 the
                // next page loads only when VerticalOffset reaches 480.
                if (curVerticalPosition == scrollableHeight && this.canRefreshPage)
                {
                    this.RefreshPageData();
                }
            }
        }

        /// <summary>
        /// Appends the next page to the current list. Unlike RefreshData, it has no scaning guard
        /// and never clears the list.
        /// </summary>
        private void RefreshPageData()
        {
            ExpenseMainViewModel expenseMainViewModel = this.DataContext as ExpenseMainViewModel;
            string sTime = expenseMainViewModel.StartDateTime != null ? ((DateTime)expenseMainViewModel.StartDateTime).ToString("yyyy-MM-dd") : null;
            string eTime = expenseMainViewModel.EndDateTime != null ? ((DateTime)expenseMainViewModel.EndDateTime).ToString("yyyy-MM-dd") : null;
            int searchType = expenseMainViewModel.SearchType;
            string keyword = expenseMainViewModel.Keyword;
            // `+=` updates the view model and the local value together, so after RefreshData the
            // first bottom scroll asks for page 2, the next for page 3, and so on.
            int pageIndex = expenseMainViewModel.PageIndex += 1;
            int pageSize = expenseMainViewModel.PageSize;
            List<string> accountIdList = this.GetSearchAccountIdList();
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<ExpenseVo>> bizVo = GBiz.ExpenseService.GetAllByPage(keyword, searchType, sTime, eTime, accountIdList, pageIndex, pageSize);
                this.Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });
                if (!bizVo.Flag)
                {
                    // PageIndex has already been advanced at this point.
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                    return;
                }
                List<ExpenseVo> expenseVoList = bizVo.Data;
                this.Dispatcher.Invoke(() =>
                {
                    // Existing rows are kept and the new rows are added after them.
                    if (expenseVoList != null && expenseVoList.Count > 0)
                    {
                        foreach (ExpenseVo expandVo in expenseVoList)
                        {
                            ExpenseViewModel expandViewModel = new ExpenseViewModel();
                            expandViewModel.Series = expandVo.RowNum;
                            expandViewModel.Id = expandVo.Id;
                            expandViewModel.Name = expandVo.Name;
                            expandViewModel.Icon = expandVo.Icon;
                            expandViewModel.Code = expandVo.Code;
                            expandViewModel.Type = expandVo.Type;
                            expandViewModel.AccountId = expandVo.AccountId;
                            expandViewModel.AccountName = expandVo.AccountName;
                            expandViewModel.Description = expandVo.Description;
                            expandViewModel.Money = expandVo.Money.GetValueOrDefault();
                            expandViewModel.AccumulateMoney = expandVo.AccumulateMoney.GetValueOrDefault();
                            expandViewModel.AddTime = expandVo.AddTime;
                            expenseMainViewModel.ExpenseList.Add(expandViewModel);
                        }
                    }
                });
                // Runs on the worker thread after the synchronous Invoke returns. An empty or null
                // page stops further scroll loads until RefreshData re-enables them.
                if (expenseVoList == null || expenseVoList.Count == 0)
                {
                    this.canRefreshPage = false;
                }
            });
        }

        private void ExpenseMainPage_OnUnloaded(object sender, RoutedEventArgs e)
        {
            ExpenseMainViewModel expenseMainViewModel = this.DataContext as ExpenseMainViewModel;
            // Only the keyword is cleared here, because Loaded restores the other filters.
            expenseMainViewModel.Keyword = null;
        }

        private void ChkAll_OnClick(object sender, RoutedEventArgs e)
        {
            ExpenseMainViewModel expenseMainViewModel = this.DataContext as ExpenseMainViewModel;
            // The two check handlers split the work: the header checkbox calls RefreshDataCheck
            // and a row checkbox calls RefreshAllCheck.
            expenseMainViewModel.RefreshDataCheck();
        }

        private void ChkData_OnClick(object sender, RoutedEventArgs e)
        {
            ExpenseMainViewModel expenseMainViewModel = this.DataContext as ExpenseMainViewModel;
            expenseMainViewModel.RefreshAllCheck();
        }

        private void BtnDelBatch_Click(object sender, RoutedEventArgs e)
        {
            ExpenseMainViewModel expenseMainViewModel = this.DataContext as ExpenseMainViewModel;
            List<ExpenseViewModel> checkList = expenseMainViewModel.ExpenseList.Where(x => x.IsChecked == true).ToList();
            // With nothing checked, an error message is shown and no dialog opens.
            if (checkList.Count == 0)
            {
                Growl.Error("至少要选择一条记录");
            }
            else
            {
                this.Delete(this, checkList);
            }
        }

        /// <summary>
        /// The one delete dialog is reused. It receives the caller as Own and the list of rows to
        /// delete as its DataContext.
        /// </summary>
        public void Delete(object own, List<ExpenseViewModel> expenseList)
        {
            if (this.expenseDeleteDialog == null)
            {
                this.expenseDeleteDialog = new ExpenseDeleteDialog();
            }
            this.expenseDeleteDialog.Own = own;
            this.expenseDeleteDialog.DataContext = expenseList;
            DialogHost.Show(this.expenseDeleteDialog);
        }

        private void BtnAdvancedSearch_Click(object sender, RoutedEventArgs e)
        {
            this.PopupAdvancedSearch.IsOpen = true;
        }

        /// <summary>
        /// The account list is reloaded from the service every time the drop-down opens.
        /// </summary>
        private void ChkCboAccounts_OnDropDownOpened(object sender, RoutedEventArgs e)
        {
            ExpenseMainViewModel expenseMainViewModel = this.DataContext as ExpenseMainViewModel;
            this.ChkCboAccounts.IsLoading = true;
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<AccountVo>> bizVo = GBiz.AccountService.GetSimpleList(-1);
                this.Dispatcher.Invoke(() =>
                {
                    this.ChkCboAccounts.IsLoading = false;
                    // On failure the existing accounts are kept.
                    if (!bizVo.Flag)
                    {
                        return;
                    }
                    List<AccountVo> accountList = bizVo.Data;
                    // A null or empty result skips both loops, so the previous accounts stay.
                    if (accountList != null && accountList.Count > 0)
                    {
                        foreach (AccountVo accountVo in accountList)
                        {
                            // Accounts are added only if their Id is not already present, which
                            // keeps existing entries and their selection.
                            if (!expenseMainViewModel.Accounts.Any(x => x.Id == accountVo.Id))
                            {
                                AccountViewModel accountViewModel = new AccountViewModel();
                                accountViewModel.Id = accountVo.Id;
                                accountViewModel.Name = accountVo.Name;
                                expenseMainViewModel.Accounts.Add(accountViewModel);
                            }
                        }
                        // The collection is enumerated through a ToList copy because Remove is
                        // called inside the loop. Accounts whose Id is not in the new result are
                        // removed.
                        foreach (AccountViewModel accountViewModel in expenseMainViewModel.Accounts.ToList())
                        {
                            if (accountList.All(x => x.Id != accountViewModel.Id))
                            {
                                expenseMainViewModel.Accounts.Remove(accountViewModel);
                            }
                        }
                    }
                });
            });
        }

        private List<string> GetSearchAccountIdList()
        {
            // OfType skips any selected item that is not an AccountViewModel, so an empty
            // selection yields an empty list.
            return this.ChkCboAccounts.SelectedItems.OfType<AccountViewModel>().Select(a => a.Id).ToList();
        }
    }
}
