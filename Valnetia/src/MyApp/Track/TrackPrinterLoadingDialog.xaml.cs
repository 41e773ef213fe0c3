/*
 * Runs a print job and shows its progress. On load, the template view model and its routes are
 * copied into a TrackTemplateVo with the dates formatted as strings. A worker thread then calls
 * TrackPrintService.Print once per print id, each time with the same printer name, template and
 * count. After each success the running count goes to PrintCompleteCount. The first failure hides
 * the dialog and reports PrintFailure to the page. If every id prints, the dialog hides and
 * PrintComplete is called. The printRunning flag is shared by the UI thread and the worker, so the
 * stop button can end the loop.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Service;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Track;

namespace Valnetia.Pages.MyApp.Track
{
    /// <summary>
    ///   StartPrintTrackTemplateRouteLoading.xaml 的交互逻辑
    /// </summary>
    public partial class TrackPrinterLoadingDialog : Border
    {
        /// <summary>
        ///   追溯单打印开始页
        /// </summary>
        private readonly TrackStartPrintRoutePage trackStartPrintRoutePage;

        /// <summary>
        ///   打印任务是否进行中
        /// </summary>
        private bool printRunning = true;

        public TrackPrinterLoadingDialog(TrackStartPrintRoutePage trackStartPrintRoutePage)
        {
            InitializeComponent();
            // The page receives the PrintFailure and PrintComplete callbacks.
            this.trackStartPrintRoutePage = trackStartPrintRoutePage;
        }

        /// <summary>
        ///   加载确认框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TrackStartPrintLoading_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Reset on every load, so a dialog whose earlier job was stopped can run again.
            printRunning = true;
            TrackPrinterLoadingViewModel trackStartPrintLoading = DataContext as TrackPrinterLoadingViewModel;
            int printCount = trackStartPrintLoading.PrintCount;
            TrackTemplateViewModel trackTemplate = trackStartPrintLoading.TrackTemplate;
            // ListingDate is read through .Value and formatted as "yyyy-MM-dd", so the template
            // must have a listing date before the dialog loads.
            TrackTemplateVo trackTemplateVo = new TrackTemplateVo
            {
                Id = trackTemplate.Id,
                Name = trackTemplate.Name,
                ProductName = trackTemplate.ProductName,
                ProductProvinceCode = trackTemplate.ProductProvinceCode,
                ProductProvinceName = trackTemplate.ProductProvinceName,
                ProductCityCode = trackTemplate.ProductCityCode,
                ProductCityName = trackTemplate.ProductCityName,
                ProductDistrictCode = trackTemplate.ProductDistrictCode,
                ProductDistrictName = trackTemplate.ProductDistrictName,
                ListingDate = trackTemplate.ListingDate.Value.ToString("yyyy-MM-dd"),
                QualityExpiration = trackTemplate.QualityExpiration,
                EnterpriseName = trackTemplate.EnterpriseName,
                EnterpriseAddress = trackTemplate.EnterpriseAddress,
                EnterpriseDescription = trackTemplate.EnterpriseDescription,
                EnterpriseProvinceCode = trackTemplate.EnterpriseProvinceCode,
                EnterpriseProvinceName = trackTemplate.EnterpriseProvinceName,
                EnterpriseCityCode = trackTemplate.EnterpriseCityCode,
                EnterpriseCityName = trackTemplate.EnterpriseCityName,
                EnterpriseDistrictCode = trackTemplate.EnterpriseDistrictCode,
                EnterpriseDistrictName = trackTemplate.EnterpriseDistrictName
            };
            // Routes are copied in view-model order. Each TrackTime is read through .Value and
            // formatted as "yyyy-MM-dd HH:mm:ss", and Sequence is copied as it is.
            List<TrackRouteVo> trackRouteVoList = new List<TrackRouteVo>();
            foreach (TrackRouteViewModel trackRoute in trackTemplate.TrackRoutes)
            {
                TrackRouteVo trackRouteVo = new TrackRouteVo
                {
                    Id = trackRoute.Id,
                    DocName = trackRoute.DocName,
                    TrackTime = trackRoute.TrackTime.Value.ToString("yyyy-MM-dd HH:mm:ss"),
                    Sequence = trackRoute.Sequence
                };
                trackRouteVoList.Add(trackRouteVo);
            }
            trackTemplateVo.TrackRouteList = trackRouteVoList;
            // The worker sends each id in this list as its own Print call.
            List<long> trackPrintIdList = trackStartPrintLoading.TrackPrintIdList;
            FutureUtils.QueueWorkItem(() =>
            {
                TrackPrintService trackPrintService = GBiz.TrackPrintService;
                // i is the 1-based number of ids printed so far. With three ids where the second
                // fails, the count shows 1, then resets to 0 and PrintFailure is called.
                int i = 1;
                foreach (long trackPrintId in trackPrintIdList)
                {
                    // The flag is checked only before each id. A Print call already running when
                    // Stop is clicked still finishes, and its result is still handled. A stop that
                    // ends the loop returns without calling PrintComplete or PrintFailure.
                    if (!printRunning)
                    {
                        return;
                    }
                    BizRemoteVo printBizRemoteVo = trackPrintService.Print(trackStartPrintLoading.PrintName,
                        trackTemplateVo,
                        trackPrintId,
                        printCount);
                    // On the first failed id the remaining ids are not sent.
                    if (!printBizRemoteVo.Flag)
                    {
                        Dispatcher.Invoke(() =>
                        {
                            TrackDialogHost.Hide();
                            // trackPrintId至少打印了i-1张
                            trackStartPrintRoutePage.PrintFailure(trackStartPrintLoading.PrintName, trackStartPrintLoading.TrackTemplate, trackStartPrintLoading.TrackPrintIdList,
                                trackStartPrintLoading.PrintCount);
                            // The count is reset only after the page has been told of the failure.
                            trackStartPrintLoading.PrintCompleteCount = 0;
                        });
                        return;
                    }
                    // The value is copied into temp and shown through the synchronous
                    // Dispatcher.Invoke before i moves on to the next id.
                    int temp = i;
                    Dispatcher.Invoke(() => { trackStartPrintLoading.PrintCompleteCount = temp; });
                    i++;
                }
                // This point is reached only when every id in the list printed and no stop ended
                // the loop.
                Dispatcher.Invoke(() =>
                {
                    TrackDialogHost.Hide();
                    trackStartPrintRoutePage.PrintComplete(trackStartPrintLoading.TrackTemplate, trackStartPrintLoading.PrintCount);
                });
            });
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

        /// <summary>
        ///   终止打印任务
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnPrintStop_Click(object sender, RoutedEventArgs e)
        {
            // 取消任务
            printRunning = false;
            // The dialog hides at once without waiting for the worker, which stops at its next
            // check of printRunning.
            TrackDialogHost.Hide();
        }
    }
}
