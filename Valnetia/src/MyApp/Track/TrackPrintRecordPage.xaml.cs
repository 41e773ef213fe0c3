/*
 * Code-behind for a WPF page that lists print records for the track platform. The date buttons
 * write a start and end date into the page's TrackPrintRecordViewModel. Search and the first
 * Loaded event both call RefreshData. RefreshData shows a busy indicator and queues a background
 * job that fetches page one. Through the Dispatcher, that job then rebuilds the TrackPrints
 * collection with rows numbered from 1, or passes a failed result to the app-wide handler. A row's
 * button opens a single reused detail dialog, given that row's Id.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Helper;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Track;

namespace Valnetia.Pages.MyApp.Track
{
    /// <summary>
    /// 追溯平台:打印记录(pages/myapp/track/trackprintrecordpage.xaml)
    /// </summary>
    public partial class TrackPrintRecordPage
    {
        #region 变量

        /// <summary>
        /// Created on the first detail request and reused afterwards; each open only changes the Id
        /// on its view model.
        /// </summary>
        private TrackPrintRecordInfoDialog trackPrintRecordInfoDialog;

        /// <summary>
        /// Cache for the ScrollViewer inside DgTrackPrints, filled on first use by
        /// GetDataGridScrollViewer.
        /// </summary>
        private ScrollViewer dataGridScrollViewer;

        private bool canRefreshPage = true;

        private bool rendered;

        /// <summary>
        /// Running row number; RefreshData resets it to 1 and each added row takes the current
        /// value then increments, so rows read 1, 2, 3 in result order.
        /// </summary>
        private int serial;

        #endregion

        #region 构造方法

        /// <summary>
        /// 构造一个追溯平台:打印记录实例
        /// </summary>
        public TrackPrintRecordPage()
        {
            InitializeComponent();
        }

        #endregion

        #region 还原查询条件

        /// <summary>
        /// 按【今天】
        /// </summary>
        private void RioBtnToDay_OnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as TrackPrintRecordViewModel;
            // Both ends are the current moment; RefreshData sends only the yyyy-MM-dd part, so the
            // query covers today alone.
            viewModel.StartDateTime = DateTime.Now;
            viewModel.EndDateTime = DateTime.Now;
        }

        /// <summary>
        /// 按【昨天】
        /// </summary>
        private void RioBtnYesterday_OnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as TrackPrintRecordViewModel;
            // Yesterday for both ends, which after date-only formatting is a single-day range.
            viewModel.StartDateTime = DateTime.Now.AddDays(-1);
            viewModel.EndDateTime = DateTime.Now.AddDays(-1);
        }

        /// <summary>
        /// 按【最近7天】
        /// </summary>
        private void RioBtnSeven_OnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as TrackPrintRecordViewModel;
            // On the 10th this sends start 3rd and end 10th, both dates included in the strings.
            viewModel.StartDateTime = DateTime.Now.AddDays(-7);
            viewModel.EndDateTime = DateTime.Now;
        }

        /// <summary>
        /// 按【最近30天】
        /// </summary>
        private void RioBtnThirty_OnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as TrackPrintRecordViewModel;
            viewModel.StartDateTime = DateTime.Now.AddDays(-30);
            viewModel.EndDateTime = DateTime.Now;
        }

        /// <summary>
        /// 按【自定义】
        /// </summary>
        private void RioBtnCustom_OnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as TrackPrintRecordViewModel;
            // Resets both ends to today, the same values as the Today button.
            viewModel.StartDateTime = DateTime.Now;
            viewModel.EndDateTime = DateTime.Now;
        }

        #endregion

        #region 搜索数据

        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            // Search always restarts from the first page with the current filters.
            RefreshData();
        }

        #endregion

        #region 加载更多

        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
        }

        #endregion

        #region 打印信息

        private void BtnScan_Click(object sender, RoutedEventArgs e)
        {
            // The clicked button's DataContext is the row's TrackPrintViewModel.
            var viewModel = (sender as Button).DataContext as TrackPrintViewModel;
            if (trackPrintRecordInfoDialog == null)
            {
                trackPrintRecordInfoDialog = new TrackPrintRecordInfoDialog();
            }
            (trackPrintRecordInfoDialog.DataContext as TrackPrintRecordInfoViewModel).Id = viewModel.Id;
            // The dialog's Id is set just above, before it is shown.
            TrackDialogHost.Show(trackPrintRecordInfoDialog);
        }

        #endregion

        #region 页面渲染完成,加载数据

        private void TrackPrintRecordPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once; the flag limits the automatic load to the first
            // time.
            if (!rendered)
            {
                rendered = true;
                RefreshData();
            }
        }

        #endregion

        #region 刷新数据

        /// <summary>
        /// 刷新数据
        /// </summary>
        public void RefreshData()
        {
            var trackPrintRecordViewModel = DataContext as TrackPrintRecordViewModel;
            // Chained assignment writes 1 back to the view model and also into the local captured
            // by the background job.
            int pageIndex = trackPrintRecordViewModel.PageIndex = 1;
            int pageSize = trackPrintRecordViewModel.PageSize;

            canRefreshPage = true;
            serial = 1;

            // A null date yields a null string that is passed to the service as is.
            string sTime = trackPrintRecordViewModel.StartDateTime?.ToString("yyyy-MM-dd");
            string eTime = trackPrintRecordViewModel.EndDateTime?.ToString("yyyy-MM-dd");
            string keyword = trackPrintRecordViewModel.Keyword;
            // Shown here on the UI thread; the job hides it through the Dispatcher once the
            // service call returns, success or not.
            TrackBusyIndicator.Show(null);

            // Runs off the UI thread, so every view-model and control access inside goes through
            // Dispatcher.Invoke.
            Valnetia.SDK.Future.Action action = () =>
            {
                var bizVo = GBiz.TrackPrintService.GetAllByPage(sTime, eTime, keyword, pageIndex, pageSize);

                Dispatcher.Invoke(() => TrackBusyIndicator.Hide());

                if (bizVo.Flag)
                {
                    List<TrackPrintVo> trackPrintVoList = bizVo.Data;
                    System.Action actionInner = () =>
                    {
                        // Clearing first means each refresh shows only the fetched page rather
                        // than appending to old rows.
                        trackPrintRecordViewModel.TrackPrints.Clear();

                        foreach (var trackPrintVo in trackPrintVoList)
                        {
                            // A missing Id or PrintCount becomes 0.
                            var cashier = new TrackPrintViewModel
                            {
                                Id = trackPrintVo.Id.GetValueOrDefault(),
                                Serial = serial++,
                                EnterpriseName = trackPrintVo.EnterpriseName,
                                ProductName = trackPrintVo.ProductName,
                                ProductBatchNumber = trackPrintVo.ProductBatchNumber,
                                PrintCount = trackPrintVo.PrintCount.GetValueOrDefault(),
                                AddTime = trackPrintVo.AddTime
                            };
                            trackPrintRecordViewModel.TrackPrints.Add(cashier);
                        }

                        // Returns the grid to the top after its rows are replaced.
                        GetDataGridScrollViewer().ScrollToTop();
                    };
                    Dispatcher.Invoke(actionInner);
                }
                else
                {
                    // On failure the result goes to the app-wide handler on the UI thread; its
                    // bool return is not used here.
                    Func<bool> func = () => ValnetiaApp.HandleTrackRemoteResult(bizVo);
                    Dispatcher.Invoke(func);
                }
            };
            // Queued at normal priority, so RefreshData returns before any data arrives.
            FutureUtils.QueueWorkItem(action, WorkItemPriority.Normal);
        }

        private ScrollViewer GetDataGridScrollViewer()
        {
            if (dataGridScrollViewer == null)
            {
                // Looked up in the grid's children once, then served from the field.
                dataGridScrollViewer = DgTrackPrints.GetChild<ScrollViewer>();
            }
            return dataGridScrollViewer;
        }

        #endregion

    }
}
