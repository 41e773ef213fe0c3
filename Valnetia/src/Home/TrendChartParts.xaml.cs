/*
 * Loads the recent average-price trend summary in a queued work item, both when the part loads and
 * on request, and binds the returned list to the trend items through the dispatcher; a failed
 * result leaves the current data shown.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;

namespace Valnetia.Pages.Home
{
    /// <summary>
    /// TrendChartParts.xaml 的交互逻辑：首页的近期均价走势
    /// </summary>
    public partial class TrendChartParts : Border
    {
        public TrendChartParts()
        {
            InitializeComponent();
        }

        private void TrendChartParts_OnLoaded(object sender, RoutedEventArgs e)
        {
            RefreshData();
        }

        /// <summary>
        /// 刷新近期均价走势
        /// </summary>
        public void RefreshData()
        {
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<HomeLatelyTrendSummaryVo>> result = GBiz.HomeService.GetLatelyAvgPriceSummary();
                if (!result.Flag) return;
                this.Dispatcher.Invoke(() => ItemsTrend.ItemsSource = result.Data);
            }, WorkItemPriority.Normal);
        }
    }
}
