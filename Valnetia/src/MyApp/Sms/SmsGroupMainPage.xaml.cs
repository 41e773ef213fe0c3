/*
 * Lists SMS group sends one page at a time, filtered by the date range, status and keyword held on
 * the SmsGroupMainViewModel. RefreshData runs on load and on search: it resets to page 1, reads
 * the filters on the UI thread, queries the service on a work item, then rebuilds the SmsGroups
 * collection and scrolls the grid to the top through the Dispatcher. The status menu only changes
 * the filter, and the new value is used at the next refresh. The view and send dialogs are created
 * once and reused, and the view dialog gets the clicked row's Id before it is shown.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Support;
using SeldaTro.Model.Vo;
using Valnetia.SDK.Future;
using Valnetia.Skin.Helper;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Sms;

namespace Valnetia.Pages.MyApp.Sms {
    /// <summary>
    /// SmsGroupMainPage.xaml 的交互逻辑
    /// </summary>
    public partial class SmsGroupMainPage : Border {

        private bool canRefreshPage = true;
        /// <summary>
        /// Created on first use in BtnSmsSend_Click and kept, so the dialog keeps its state between
        /// openings.
        /// </summary>
        private SmsGroupSendDialog smsGroupSendDialog;
        private SmsGroupInfoDialog smsGroupInfoDialog;
        /// <summary>
        /// Filled on the first call to GetDataGridScrollViewer and reused afterwards.
        /// </summary>
        private ScrollViewer dataGridScrollViewer; // DataGrid的ScrollViewer
        /// <summary>
        /// Number of rows added by the last refresh: reset to 0 before each query and counted up
        /// once per row added.
        /// </summary>
        private long serial;  // 计数

        public SmsGroupMainPage() {
            this.InitializeComponent();
        }

        private void SmsGroupMainPage_OnLoaded(object sender, RoutedEventArgs e) {
            this.RefreshData();
        }

        public void RefreshData() {
            var smsGroupMainViewModel = this.DataContext as SmsGroupMainViewModel;
            // Every refresh starts at page 1, and the value is written back so the view model
            // matches the query being sent.
            var pageIndex = smsGroupMainViewModel.PageIndex = 1;
            var pageSize = smsGroupMainViewModel.PageSize;

            this.canRefreshPage = true;
            this.serial = 0;

            // Filters are copied here on the UI thread, so edits made while the query runs do not
            // affect it; dates become dash-separated year-month-day strings, and an unset date
            // stays null.
            var sTime = smsGroupMainViewModel.StartDateTime?.ToString("yyyy-MM-dd");
            var eTime = smsGroupMainViewModel.EndDateTime?.ToString("yyyy-MM-dd");
            var keyword = smsGroupMainViewModel.Keyword;
            var status = smsGroupMainViewModel.Status;

            // 显示进度指示器
            BusyIndicator.Show();

            // The remote query runs off the UI thread; the indicator is hidden before the result
            // is checked, so it also closes on failure.
            FutureUtils.QueueWorkItem(() => {
                // 执行远程服务
                var bizVo = GBiz.SmsGroupService.GetAllByPage(sTime, eTime, status, keyword, pageIndex, pageSize);

                // 隐藏进度指示器
                this.Dispatcher.Invoke(() => {
                    BusyIndicator.Hide();
                });

                // On failure the current rows stay on screen, because the Clear below is never
                // reached.
                if (!bizVo.Flag) {
                    // 处理自定义错误结果
                    this.Dispatcher.Invoke(() => {
                        return UIHelper.HandleRemoteResult(bizVo);
                    });
                    return;
                }

                var smsGroupVoList = bizVo.Data;

                // 显示成功
                this.Dispatcher.Invoke(() => {
                    // The old page is cleared before adding, and a null or empty result leaves the
                    // grid empty.
                    smsGroupMainViewModel.SmsGroups.Clear();
                    if (smsGroupVoList != null && smsGroupVoList.Count > 0) {
                        foreach (var smsGroupVo in smsGroupVoList) {
                            var smsGroup = new SmsGroupViewModel();
                            // Null Id and null sender count both become 0.
                            smsGroup.Id = smsGroupVo.Id.GetValueOrDefault();
                            smsGroup.TotalSenderCount = smsGroupVo.TotalSenderCount.GetValueOrDefault();
                            smsGroup.Content = smsGroupVo.Content;
                            smsGroup.SendTime = smsGroupVo.SendTime;
                            smsGroup.WorkerName = smsGroupVo.WorkerName;
                            smsGroup.WorkerId = smsGroupVo.WorkerId;
                            smsGroupMainViewModel.SmsGroups.Add(smsGroup);
                            this.serial++;
                        }
                    }

                    // 滚动到顶部
                    var scrollViewer = this.GetDataGridScrollViewer();
                    // Brings the new first page into view from its first row instead of the scroll
                    // position of the previous list.
                    scrollViewer.ScrollToTop();
                });
            });
        }

        /// <summary>
        /// 获取DataGrid的ScrollViewer
        /// </summary>
        private ScrollViewer GetDataGridScrollViewer() {
            // 获取DataGrid的ScrollViewer
            if (this.dataGridScrollViewer == null) {
                // Looked up through the grid once and cached for later refreshes.
                this.dataGridScrollViewer = this.DgSmsGroups.GetChild<ScrollViewer>();
            }

            return this.dataGridScrollViewer;
        }

        private void BtnReturn_OnClick(object sender, RoutedEventArgs e) {
            string url = "/Pages/MyApp/MyAppGuidePage.xaml";
            UIPage.GoToPage(url);
        }

        private void BtnMenuListBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (e.AddedItems != null && e.AddedItems.Count > 0) {
                // The selected item is taken as a ListViewItem whose Tag holds the status number;
                // Convert.ToInt32 turns a Tag of "2" into 2 and a null Tag into 0.
                var listViewItem = e.AddedItems[0] as ListViewItem;
                var smsGroupMainViewModel = this.DataContext as SmsGroupMainViewModel;

                // Only the filter changes here; no query runs until the next refresh, such as the
                // search button.
                smsGroupMainViewModel.Status = Convert.ToInt32(listViewItem.Tag);
            }
        }

        private void RioBtnAll_OnClick(object sender, RoutedEventArgs e) {
        }

        private void RioBtnToDay_OnClick(object sender, RoutedEventArgs e) {
        }

        private void RioBtnYesterday_OnClick(object sender, RoutedEventArgs e) {
        }

        private void RioBtnSeven_OnClick(object sender, RoutedEventArgs e) {
        }

        private void RioBtnThirty_OnClick(object sender, RoutedEventArgs e) {
        }

        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e) {
        }

        private void BtnSearch_Click(object sender, RoutedEventArgs e) {
            this.RefreshData();
        }

        private void BtnScan_Click(object sender, RoutedEventArgs e) {
            // One info dialog is reused for every row; only its Id changes between openings.
            if (this.smsGroupInfoDialog == null) {
                this.smsGroupInfoDialog = new SmsGroupInfoDialog();
            }

            var btn = sender as Button;
            // The button sits in a grid row, so its DataContext is that row's SmsGroupViewModel.
            var smsGroupViewModel = btn.DataContext as SmsGroupViewModel;
            var smsGroupInfoViewModel = this.smsGroupInfoDialog.DataContext as SmsGroupInfoViewModel;
            // Only the Id is passed; the dialog's Loaded handler fetches the rest from the
            // service.
            smsGroupInfoViewModel.Id = smsGroupViewModel.Id;
            DialogHost.Show(this.smsGroupInfoDialog);
        }

        private void BtnSmsSend_Click(object sender, RoutedEventArgs e) {
            if (this.smsGroupSendDialog == null) {
                this.smsGroupSendDialog = new SmsGroupSendDialog();
            }

            DialogHost.Show(this.smsGroupSendDialog);
        }

        private void BtnSmsBuy_Click(object sender, RoutedEventArgs e) {
        }
    }
}
