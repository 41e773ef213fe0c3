/*
 * Lists system messages filtered by type. Choosing a tab sets the view model's type from the tab
 * header and calls RefreshData. RefreshData fetches one page of messages on a background task,
 * then replaces the SysInfos collection back on the UI thread. Loading the page selects the first
 * tab.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using NLog;
using SeldaTro.Model.Entity;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Profile;

namespace Valnetia.Pages.Profile
{
    /// <summary>
    /// ProfileSysInformationPage.xaml 的交互逻辑
    /// </summary>
    public partial class ProfileSysInformationPage : Border
    {
        public ProfileSysInformationPage()
        {
            InitializeComponent();
        }

        #region UI 事件

        private void ProfileSysInformationPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Setting index 0 raises SelectionChanged only when another tab was selected, and that
            // handler then refreshes.
            this.TabCtlInfo.SelectedIndex = 0;
        }

        #endregion

        /// <summary>
        /// 刷新数据
        /// </summary>
        public void RefreshData()
        {
            var viewModel = this.DataContext as ProfileSysInformationViewModel;
            // Paging and type values are read here on the UI thread, so the background task does
            // not touch the view model.
            var pageIndex = viewModel.PageIndex;
            var pageSize = viewModel.PageSize;
            var infoType = viewModel.SysInfoType;
            // The service call runs on the thread pool; the continuation is scheduled on the
            // synchronization context captured here, so collection changes happen on the UI
            // thread.
            Task.Run(() =>
            {
                return GBiz.PurchaserService.SaveSysInfo(infoType, pageIndex, pageSize);
            }).ContinueWith((task) =>
            {
                BusyIndicator.Hide();
                if (task.IsCompleted)
                {
                    var result = task.Result;
                    // On a failed result the error goes to UIHelper.HandleRemoteResult, and the
                    // list already shown stays as it was.
                    if (!result.Flag)
                    {
                        UIHelper.HandleRemoteResult(result);
                        return;
                    }

                    var list = result.Data;

                    // The collection is cleared and rebuilt, copying Id, InfoType, Content and
                    // AddTime from each returned item.
                    viewModel.SysInfos.Clear();
                    foreach (var item in list)
                    {
                        SysInfoViewModel sysInfoViewModel = new SysInfoViewModel();
                        sysInfoViewModel.Id = item.Id;
                        sysInfoViewModel.InfoType = item.InfoType;
                        sysInfoViewModel.Content = item.Content;
                        sysInfoViewModel.AddTime = item.AddTime;

                        viewModel.SysInfos.Add(sysInfoViewModel);
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void TabCtlInfo_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                var viewModel = this.DataContext as ProfileSysInformationViewModel;
                // Items that are not TabItems are ignored, as are headers other than the four
                // below.
                var tabItem = e.AddedItems[0] as TabItem;
                if (tabItem != null)
                {
                    var header = Convert.ToString(tabItem.Header);
                    // Header text picks the type: "全部消息" gives -1, "系统" 1, "公告" 2 and "通知" 3; for
                    // example, selecting "公告" sets type 2 and reloads.
                    if (header == "全部消息")
                    {
                        viewModel.SysInfoType = -1;
                        this.RefreshData();
                    }
                    else if (header == "系统")
                    {
                        viewModel.SysInfoType = 1;
                        this.RefreshData();
                    }
                    else if (header == "公告")
                    {
                        viewModel.SysInfoType = 2;
                        this.RefreshData();
                    }
                    else if (header == "通知")
                    {
                        viewModel.SysInfoType = 3;
                        this.RefreshData();
                    }
                }
            }
        }
    }
}
