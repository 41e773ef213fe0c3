/*
 * Code-behind for the home page: each time the page is navigated to, it fetches the day's
 * collection summary, attendance figures and top reminders on worker threads. It then copies them
 * into the HomeViewModel held as DataContext, on the UI thread. The three service calls are queued
 * separately, and a fourth, highest-priority work item reads their results so that one
 * Dispatcher.Invoke applies them together. Other public methods refresh the enterprise info and
 * profile header child controls on demand. The remaining IPage navigation hooks do nothing.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Pages.Main;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.ViewModels.Home;

namespace Valnetia.Pages.Home
{
    /// <summary>
    /// HomeMainPage.xaml 的交互逻辑
    /// </summary>
    public partial class HomeMainPage : Border, IPage
    {
        public HomeMainPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 刷新首页中的采购数据、考勤数据及提醒数据
        /// </summary>
        public void RefreshPurchaseSaleData()
        {
            ///采购首页数据
            HomeViewModel homeViewModel = this.DataContext as HomeViewModel;
            // The three service calls are queued as independent work items, and each
            // IWorkItemResult is kept so the collector item below can read its result.
            IWorkItemResult homeDayCollectWir = FutureUtils.QueueWorkItem(state =>
            {
                return GBiz.HomeService.GetDayCollectSummary();
            });
            IWorkItemResult homeRegisterWir = FutureUtils.QueueWorkItem(state =>
            {
                return GBiz.AttendanceRegisterService.GetHome();
            });
            IWorkItemResult remindWir = FutureUtils.QueueWorkItem(state => GBiz.RemindService.GetTopList());
            // The collector item, queued at highest priority, reads the three results in a fixed
            // order; because these are "as" casts, a result of a different type becomes null.
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<HomeDayCollectVo> homeDayCollectResult = homeDayCollectWir.GetResult() as BizVo<HomeDayCollectVo>;
                BizVo<HomeRegisterVo> homeRegisterResult = homeRegisterWir.GetResult() as BizVo<HomeRegisterVo>;
                BizVo<List<RemindVo>> remindResult = remindWir.GetResult() as BizVo<List<RemindVo>>;

                HomeDayCollectVo homeDayCollectVo = homeDayCollectResult.Data;
                HomeRegisterVo homeRegisterVo = homeRegisterResult.Data;
                List<RemindVo> remindVoList = remindResult.Data;
                // Dispatcher.Invoke runs the updates on the UI thread, where the view-model
                // properties and the reminder collection are changed.
                this.Dispatcher.Invoke(() =>
                {
                    // Each section is updated only when its payload is non-null, so a missing
                    // summary leaves the previous today and yesterday figures unchanged.
                    if (homeDayCollectVo != null)
                    {
                        homeViewModel.ToDayHomeHeader.PurchaseOrderCount = homeDayCollectVo.TodayCollectOrderCount;
                        homeViewModel.ToDayHomeHeader.PurchaseTonnage = homeDayCollectVo.TodayCollectTonnage;
                        homeViewModel.ToDayHomeHeader.PurchaseVolume = homeDayCollectVo.TodayCollectVolume;
                        homeViewModel.ToDayHomeHeader.PurchasePrice = homeDayCollectVo.TodayCollectPrice;
                        homeViewModel.ToDayHomeHeader.AvgPrice = homeDayCollectVo.TodayCollectAvgPrice;
                        homeViewModel.YesterdayHomeHeader.PurchaseOrderCount = homeDayCollectVo.YesterdayCollectOrderCount;
                        homeViewModel.YesterdayHomeHeader.PurchaseTonnage = homeDayCollectVo.YesterdayCollectTonnage;
                        homeViewModel.YesterdayHomeHeader.PurchaseVolume = homeDayCollectVo.YesterdayCollectVolume;
                        homeViewModel.YesterdayHomeHeader.PurchasePrice = homeDayCollectVo.YesterdayCollectPrice;
                        homeViewModel.YesterdayHomeHeader.AvgPrice = homeDayCollectVo.YesterdayCollectAvgPrice;
                    }

                    if (homeRegisterVo != null)
                    {
                        homeViewModel.AttendanceParts.RegisterCount = homeRegisterVo.RegisterCount;
                        homeViewModel.AttendanceParts.StaffCount = homeRegisterVo.StaffCount;
                        // NotRegisterCount is derived rather than fetched: with StaffCount 20 and
                        // RegisterCount 17 it becomes 3.
                        homeViewModel.AttendanceParts.NotRegisterCount = homeRegisterVo.StaffCount - homeRegisterVo.RegisterCount;
                        homeViewModel.AttendanceParts.AllTimeMonthCount = homeRegisterVo.AllTimeMonthCount;
                        homeViewModel.AttendanceParts.EarlyTimeMonthCount = homeRegisterVo.EarlyTimeMonthCount;
                        homeViewModel.AttendanceParts.PartTimeMonthCount = homeRegisterVo.PartTimeMonthCount;
                    }

                    ///设置提醒数据
                    homeViewModel.RemindParts.HomeReminds.Clear();
                    // The reminder list is cleared before this check, so a null or empty result
                    // leaves it empty instead of keeping the old reminders.
                    if (remindVoList != null && remindVoList.Count > 0)
                    {
                        foreach (RemindVo vo in remindVoList)
                        {
                            // Each RemindVo is copied into a new RemindHomeViewModel that carries
                            // only Id, Title and RegTime.
                            RemindHomeViewModel remindViewModel = new RemindHomeViewModel();
                            remindViewModel.Id = vo.Id;
                            remindViewModel.Title = vo.Title;
                            remindViewModel.RegTime = vo.RegTime;

                            homeViewModel.RemindParts.HomeReminds.Add(remindViewModel);
                        }
                    }
                });
            },WorkItemPriority.Highest);
        }

        /// <summary>
        /// 刷新用户信息
        /// </summary>
        public void RefreshUserInfo()
        {
            // Refreshes both the enterprise info block and the profile header.
            CtlEnterpriseInfoParts.RefreshData();
            CtlProfileHeaderParts.RefreshUserInfo();
        }

        /// <summary>
        /// Calls the same profile header refresh as RefreshUserInfo, but leaves the enterprise info
        /// block untouched.
        /// </summary>
        public void RefreshAvatar()
        {
            CtlProfileHeaderParts.RefreshUserInfo();
        }

        /// <summary>
        /// Empty members that exist to satisfy IPage; among the navigation hooks, only
        /// OnNavigatedTo does any work.
        /// </summary>
        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
            
        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
            
        }

        public void OnSelfNavigated(NavigationEventArgs e)
        {
            
        }

        public void OnNavigatedTo(NavigationEventArgs e)
        {
            // Home data is fetched again on every arrival, not only the first.
            RefreshPurchaseSaleData();
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
           
        }
    }
}
