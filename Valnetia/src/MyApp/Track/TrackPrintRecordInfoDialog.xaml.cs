/*
 * Shows the items of one print record. When the dialog loads it calls RefreshData, which shows a
 * busy indicator and fetches the items for the view model's Id on a worker thread through
 * GBiz.TrackPrintService.GetItems. Every UI change is sent back through Dispatcher.Invoke. A
 * failed result goes to ValnetiaApp.HandleTrackRemoteResult and leaves the shown list as it was. A
 * successful one replaces TrackPrintItems with new item view models copied from the returned
 * records.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Track;

namespace Valnetia.Pages.MyApp.Track
{
    /// <summary>
    ///   TrackPrintRecordInfo.xaml 的交互逻辑
    /// </summary>
    public partial class TrackPrintRecordInfoDialog : Border
    {
        public TrackPrintRecordInfoDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        ///   关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            TrackDialogHost.Hide();
        }

        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
        }

        /// <summary>
        ///   加载触发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TrackPrintRecordInfoDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded runs each time the dialog enters the visual tree, so the list is fetched
            // again every time it is shown.
            this.RefreshData();
        }

        /// <summary>
        ///   刷新数据
        /// </summary>
        public void RefreshData()
        {
            // The view model is read here on the UI thread and captured by the worker closure,
            // which only reads its Id and fills its collection.
            TrackPrintRecordInfoViewModel trackPrintRecordInfoViewModel = DataContext as TrackPrintRecordInfoViewModel;
            // 显示正在刷新
            TrackBusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<TrackPrintItemVo>> trackPrintListBizVo = GBiz.TrackPrintService.GetItems(trackPrintRecordInfoViewModel.Id);
                // The indicator is hidden before Flag is checked, so it closes on success and on
                // failure alike.
                Dispatcher.Invoke(() =>
                {
                    TrackBusyIndicator.Hide();
                });
                if (!trackPrintListBizVo.Flag)
                {
                    Dispatcher.Invoke(() => ValnetiaApp.HandleTrackRemoteResult(trackPrintListBizVo));
                    return;
                }
                List<TrackPrintItemVo> trackPrintItemVoList = trackPrintListBizVo.Data;
                // The bound collection is cleared and refilled in a single UI-thread call, so the
                // grid never shows old and new rows together.
                Dispatcher.Invoke(() =>
                {
                    // 清除原有数据
                    trackPrintRecordInfoViewModel.TrackPrintItems.Clear();
                    // 放入新数据
                    foreach (TrackPrintItemVo trackPrintItemVo in trackPrintItemVoList)
                    {
                        TrackPrintItemViewModel trackPrintItemViewModel = new TrackPrintItemViewModel();
                        // GetValueOrDefault turns a missing Id into 0 and a missing
                        // QualityExpiration into the default of its type, rather than leaving them
                        // null.
                        trackPrintItemViewModel.Id = trackPrintItemVo.Id.GetValueOrDefault();
                        trackPrintItemViewModel.QualityExpiration = trackPrintItemVo.QualityExpiration.GetValueOrDefault();
                        trackPrintItemViewModel.PrintCode = trackPrintItemVo.PrintCode;
                        trackPrintItemViewModel.ProductAddress = trackPrintItemVo.ProductAddress;
                        trackPrintItemViewModel.Description = trackPrintItemVo.Description;
                        trackPrintItemViewModel.AddTime = trackPrintItemVo.AddTime;
                        trackPrintItemViewModel.Description = trackPrintItemVo.Description;
                        trackPrintItemViewModel.AntiFakeNumber = trackPrintItemVo.AntiFakeNumber;
                        trackPrintRecordInfoViewModel.TrackPrintItems.Add(trackPrintItemViewModel);
                    }

                });
            });
        }
    }
}
