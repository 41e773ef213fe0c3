/*
 * Lists tally traders matching a name filter in a data grid, starting from page one on each
 * refresh. RefreshData skips a call while one is still running, fetches the page on a background
 * work item, then on the UI thread replaces TallyTraders with numbered rows and scrolls the grid
 * to the top. The search button and the page's Loaded event call RefreshData, and the reset button
 * empties the search name. The delete button opens a single, lazily created delete dialog bound to
 * the clicked row.
 */
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Skin.Helper;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Tally;
using NLog;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Action = Valnetia.SDK.Future.Action;
using Future = Valnetia.SDK.Future;

namespace Valnetia.Pages.MyApp.Tally
{
    public partial class TallyTraderScanPage
    {
        /// <summary>
        /// Created on the first delete click and reused after that; only its DataContext changes
        /// per row.
        /// </summary>
        private TallyTraderDeleteDialog tallyTraderDeleteDialog;

        //数据加载滚动条
        private ScrollViewer dataGridScrollViewer;
        private bool canRefreshPage = true;

        /// <summary>
        /// Set at the start of RefreshData and cleared when the work item finishes or fails, so a
        /// second search while one is pending is ignored.
        /// </summary>
        private bool scaning = false;
        /// <summary>
        /// Running row number for the Serial column; reset to 1 on each refresh so rows read 1, 2,
        /// 3.
        /// </summary>
        private long serial = 1;

        public TallyTraderScanPage()
        {
            InitializeComponent();
        }

        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            RefreshData();
        }

        public void RefreshData()
        {
            if (scaning)
            {
                return;
            }

            scaning = true;

            var vm = this.DataContext as TallyTraderScanViewModel;
            // Sets the view model's PageIndex to 1 and keeps that value for the query, so every
            // refresh fetches the first page.
            var pageIndex = vm.PageIndex = 1;
            var pageSize = vm.PageSize;
            canRefreshPage = true;

            serial = 1;
            var searchTraderName = vm.SearchTraderName;

            BusyIndicator.Show();
            Future.FutureUtils.QueueWorkItem((() =>
            {
                var r = GBiz.TallyTraderService.GetAllByPage(searchTraderName, pageIndex, pageSize);
                this.Dispatcher.Invoke((() =>
                {
                    BusyIndicator.Hide();
                }));
                if (!r.Flag)
                {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(r) );
                    // Cleared on failure too, otherwise later searches would be ignored.
                    scaning = false;
                    return;
                }

                var list = r.Data;
                this.Dispatcher.Invoke((() =>
                {
                    vm.TallyTraders.Clear();
                    if (list != null && list.Count > 0)
                    {
                        foreach (var tallyTraderVo in list)
                        {
                            // Null numeric fields become 0 through GetValueOrDefault, including a
                            // missing Id.
                            var tallyTraderViewModel = new TallyTraderViewModel()
                            {
                                Serial = serial,
                                Id = tallyTraderVo.Id.GetValueOrDefault(),
                                Name = tallyTraderVo.Name,
                                Phone = tallyTraderVo.Phone,
                                TallyPayeeNumber = tallyTraderVo.TallyPayeeNumber.GetValueOrDefault(),
                                TallyPayeeMoney = tallyTraderVo.TallyPayeeMoney.GetValueOrDefault(),
                                TallyPayerNumber = tallyTraderVo.TallyPayerNumber.GetValueOrDefault(),
                                TallyPayerMoney = tallyTraderVo.TallyPayerMoney.GetValueOrDefault(),
                                TallyDifferMoney = tallyTraderVo.TallyDifferMoney.GetValueOrDefault()
                            };
                            vm.TallyTraders.Add(tallyTraderViewModel);
                            serial++;
                        }
                    }

                    // Returns the view to the first row so a new result set is not shown
                    // mid-scroll.
                    GetDataGridScrollViewer().ScrollToTop();
                }));
                // Reached only after the synchronous Invoke has finished filling the grid, so a
                // new refresh cannot start while rows are still being added.
                scaning = false;
            }), Future.WorkItemPriority.Highest);
        }

        private ScrollViewer GetDataGridScrollViewer()
        {
            // Looked up once from DgTraders and cached, so later refreshes reuse the same
            // ScrollViewer.
            if (dataGridScrollViewer == null) dataGridScrollViewer = DgTraders.GetChild<ScrollViewer>();
            return dataGridScrollViewer;
        }

        private void BtnReset_OnClick(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as TallyTraderScanViewModel;
            // Only empties the filter; the list is not reloaded until the next search.
            vm.SearchTraderName = null;
        }

        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
        }

        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (tallyTraderDeleteDialog == null)
            {
                tallyTraderDeleteDialog = new TallyTraderDeleteDialog(this);
            }

            // The clicked button's DataContext is the grid row's TallyTraderViewModel, which the
            // dialog then operates on.
            var traderViewModel = (sender as Button).DataContext as TallyTraderViewModel;
            tallyTraderDeleteDialog.DataContext = traderViewModel;
            DialogHost.Show(tallyTraderDeleteDialog);
        }

        private void TallyTraderPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            RefreshData();
        }
    }
}
