/*
 * Loads the yearly collection summary off the UI thread and copies it into the
 * YearSummaryViewModel held as DataContext. RefreshData runs when the panel loads and when the
 * refresh button is clicked. The service call runs in a queued high-priority work item. Only the
 * property assignments are sent back through the Dispatcher, because the view model is bound to UI
 * elements.
 */
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.ViewModels.Home;
using System.Windows;
using System.Windows.Controls;

namespace Valnetia.Pages.Home {
    /// <summary>
    /// YearCollectSaleParts.xaml 的互动逻辑
    /// </summary>
    public partial class YearCollectSaleParts : Border {
        public YearCollectSaleParts() {
            this.InitializeComponent();
        }

        private void YearSummaryPanel_OnLoaded(object sender, RoutedEventArgs e) {
            this.RefreshData();
        }

        public void RefreshData() {
            // The DataContext is read here on the UI thread, before the work item is queued. If
            // the cast gives null, the failure only appears later, inside the Dispatcher callback.
            YearSummaryViewModel yearSummaryViewModel = this.DataContext as YearSummaryViewModel;
            FutureUtils.QueueWorkItem(() => {
                BizVo<HomeYearCollectVo> homeYearBizVo = GBiz.HomeService.GetYearCollectSummary();
                // When Flag is false, nothing is assigned and the values already on screen stay as
                // they are.
                if (!homeYearBizVo.Flag) return;

                HomeYearCollectVo homeYesterdayCollectVo = homeYearBizVo.Data;
                if (homeYesterdayCollectVo != null) {
                    this.Dispatcher.Invoke(() => {
                        yearSummaryViewModel.NowSummary.PurchasePrice = homeYesterdayCollectVo.TotalCollectPrice;
                        yearSummaryViewModel.NowSummary.PurchaseVolume = homeYesterdayCollectVo.TotalCollectVolume;
                        yearSummaryViewModel.NowSummary.PurchaseTonnage = homeYesterdayCollectVo.TotalCollectTonnage;
                        yearSummaryViewModel.NowSummary.AvgPrice = homeYesterdayCollectVo.TotalCollectAvgPrice;
                        yearSummaryViewModel.NowSummary.PurchaseOrderCount = homeYesterdayCollectVo.TotalOrderNumber;
                        yearSummaryViewModel.Proportion = homeYesterdayCollectVo.Proportion;

                        // LastUpdateTime is nullable. When it is absent, the previous timestamp
                        // text is kept rather than cleared.
                        if (homeYesterdayCollectVo.LastUpdateTime != null) {
                            yearSummaryViewModel.LastUpdateTime = homeYesterdayCollectVo.LastUpdateTime.Value.ToString("更新时间:yyyy-MM-dd HH:mm:ss");
                        }
                    });
                }
            }, WorkItemPriority.High);
        }

        private void BtnRefresh_Click(object sender, RoutedEventArgs e) {
            this.RefreshData();
        }
    }
}
