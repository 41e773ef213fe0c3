/*
 * Gathers a printer and a print count for the track template in the DataContext view model, checks
 * them, converts the template and its routes into value objects, and asks the print service to
 * start the job. The ids it returns are passed with the printer name and count to the owning route
 * page, which does the printing. On load, the printer list is filled from the system printers, and
 * then the configured label printer is preselected. That preselection waits on the list work item,
 * so the lookup only runs after the list has been filled.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Service;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.MyApp.Track;

namespace Valnetia.Pages.MyApp.Track
{
    /// <summary>
    ///   StartPrintTrackTemplateRouteExecutor.xaml 的交互逻辑
    /// </summary>
    public partial class TrackStartPrintExecutorDialog : Border
    {
        /// <summary>
        ///   追溯单打印启动页
        /// </summary>
        private readonly TrackStartPrintRoutePage trackStartPrintRoutePage;

        /// <summary>
        /// Keeps the owning route page so that a successful start can hand the print job back to
        /// it. It also binds the size combo to the shared printer size dictionary.
        /// </summary>
        public TrackStartPrintExecutorDialog(TrackStartPrintRoutePage trackStartPrintRoutePage)
        {
            InitializeComponent();
            this.trackStartPrintRoutePage = trackStartPrintRoutePage;
            this.CboPrintSize.ItemsSource = DataConstantService.PrinterSizeDictionary;
            // Selects the first size so that the combo is never empty when the dialog opens.
            this.CboPrintSize.SelectedIndex = 0;
        }

        /// <summary>
        ///   关闭输入框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            TrackDialogHost.Hide();
        }

        /// <summary>
        ///   取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            TrackDialogHost.Hide();
        }

        /// <summary>
        ///   测试打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnPrintTest_Click(object sender, RoutedEventArgs e)
        {
            // Test printing only needs a printer. The print count and the template are not checked
            // here.
            TrackPrinterExecutorViewModel trackStartPrintExecutor = DataContext as TrackPrinterExecutorViewModel;
            string printerId = trackStartPrintExecutor.PrinterId;
            PrinterViewModel printer =
                trackStartPrintExecutor.Printers.FirstOrDefault(x => x.Id == printerId);
            // Both checks are needed because PrinterId may be blank or may name a printer missing
            // from the current list, for example one left from an earlier session.
            if (string.IsNullOrWhiteSpace(printerId) || printer == null)
            {
                Growl.Error("TrackGrowlPanel", "打印机型不能为空");
                return;
            }
            // The test print is queued as a work item, so the click handler returns at once. No
            // result or error is reported back to the dialog.
            FutureUtils.QueueWorkItem(() =>
            {
                GBiz.TrackPrintService.PrintTest(printer.Name);
            });
        }

        /// <summary>
        ///   开始打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnPrint_Click(object sender, RoutedEventArgs e)
        {
            TrackPrinterExecutorViewModel trackPrinterExecutor = DataContext as TrackPrinterExecutorViewModel;
            string printerId = trackPrinterExecutor.PrinterId;
            PrinterViewModel printer = trackPrinterExecutor.Printers.FirstOrDefault(x => x.Id == printerId);
            if (string.IsNullOrWhiteSpace(printerId) || printer == null)
            {
                Growl.Error("TrackGrowlPanel", "打印机型不能为空");
                return;
            }
            // A count of zero or less is rejected before any request is built. A count of 1, the
            // value set on load, passes.
            if (trackPrinterExecutor.PrintCount <= 0)
            {
                Growl.Error("TrackGrowlPanel", "打印张数必须大于0");
                return;
            }
            TrackTemplateViewModel trackTemplateViewModel = trackPrinterExecutor.TrackTemplate;
            // The routes are copied into a list only for the count and TrackTime checks. The loop
            // below reads TrackRoutes again.
            List<TrackRouteViewModel> trackRouteViewModels = trackTemplateViewModel.TrackRoutes.ToList();
            if (trackRouteViewModels == null || trackRouteViewModels.Count == 0)
            {
                Growl.Error("TrackGrowlPanel", "追溯信息至少要有一条");
                return;
            }
            // These checks guarantee that the .Value calls below cannot throw. Every route must
            // have a TrackTime, not just the first.
            if (!trackTemplateViewModel.ListingDate.HasValue || trackRouteViewModels.Any(x => !x.TrackTime.HasValue))
            {
                Growl.Error("TrackGrowlPanel", "上市日期和追溯时间不能为空");
                return;
            }
            // Copies the template fields into the value object. ListingDate becomes a date-only
            // string with a four-digit year, two-digit month and two-digit day.
            TrackTemplateVo trackTemplateVo = new TrackTemplateVo
            {
                Id = trackTemplateViewModel.Id,
                Name = trackTemplateViewModel.Name,
                ProductName = trackTemplateViewModel.ProductName,
                ProductProvinceCode = trackTemplateViewModel.ProductProvinceCode,
                ProductProvinceName = trackTemplateViewModel.ProductProvinceName,
                ProductCityCode = trackTemplateViewModel.ProductCityCode,
                ProductCityName = trackTemplateViewModel.ProductCityName,
                ProductDistrictCode = trackTemplateViewModel.ProductDistrictCode,
                ProductDistrictName = trackTemplateViewModel.ProductDistrictName,
                ListingDate = trackTemplateViewModel.ListingDate.Value.ToString("yyyy-MM-dd"),
                QualityExpiration = trackTemplateViewModel.QualityExpiration,
                EnterpriseName = trackTemplateViewModel.EnterpriseName,
                EnterpriseAddress = trackTemplateViewModel.EnterpriseAddress,
                EnterpriseDescription = trackTemplateViewModel.EnterpriseDescription,
                EnterpriseProvinceCode = trackTemplateViewModel.EnterpriseProvinceCode,
                EnterpriseProvinceName = trackTemplateViewModel.EnterpriseProvinceName,
                EnterpriseCityCode = trackTemplateViewModel.EnterpriseCityCode,
                EnterpriseCityName = trackTemplateViewModel.EnterpriseCityName,
                EnterpriseDistrictCode = trackTemplateViewModel.EnterpriseDistrictCode,
                EnterpriseDistrictName = trackTemplateViewModel.EnterpriseDistrictName
            };
            List<TrackRouteVo> trackRouteVoList = new List<TrackRouteVo>();
            // Each route keeps its Sequence, and TrackTime is formatted to 24-hour seconds
            // precision. The list follows the order of TrackRoutes.
            foreach (TrackRouteViewModel trackRouteViewModel in trackTemplateViewModel.TrackRoutes)
            {
                TrackRouteVo trackRouteVo = new TrackRouteVo
                {
                    Id = trackRouteViewModel.Id,
                    DocName = trackRouteViewModel.DocName,
                    TrackTime = trackRouteViewModel.TrackTime.Value.ToString("yyyy-MM-dd HH:mm:ss"),
                    Sequence = trackRouteViewModel.Sequence
                };
                trackRouteVoList.Add(trackRouteVo);
            }
            trackTemplateVo.TrackRouteList = trackRouteVoList;
            // The busy indicator stays shown until the queued start request returns. It is hidden
            // on both the success and the failure path.
            TrackBusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                // The service receives the VO and the count. On success, Data holds the list of
                // ids that the page needs for printing.
                BizVo<List<long>> listBizVo = GBiz.TrackPrintService.StartPrint(trackTemplateVo, trackPrinterExecutor.PrintCount);
                // 关闭加载
                Dispatcher.Invoke(() => { TrackBusyIndicator.Hide(); });
                if (!listBizVo.Flag)
                {
                    // On failure, the result is handed to the application-wide remote result
                    // handler on the UI thread. The dialog stays open so the user can retry.
                    Dispatcher.Invoke(() => ValnetiaApp.HandleTrackRemoteResult(listBizVo));
                    return;
                }
                List<long> trackIdList = listBizVo.Data;
                Dispatcher.Invoke(() =>
                {
                    // The dialog is hidden before printing starts. Printing itself is delegated to
                    // the route page with the printer's display name, the original view model, the
                    // ids and the count.
                    TrackDialogHost.Hide();
                    trackStartPrintRoutePage.Print(printer.Name, trackTemplateViewModel, trackIdList,
                        trackPrinterExecutor.PrintCount);
                });
            });
        }

        /// <summary>
        ///   加载确认框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TrackStartPrintExecutorDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Runs each time the dialog is loaded and resets the count to 1, regardless of any
            // earlier value.
            TrackPrinterExecutorViewModel trackPrinterExecutor = DataContext as TrackPrinterExecutorViewModel;
            // 默认打印张数为1
            trackPrinterExecutor.PrintCount = 1;
            // The printer list is loaded in its own work item. The returned handle lets the second
            // work item wait for it to finish.
            IWorkItemResult printerListWir = FutureUtils.QueueWorkItem(state =>
             {
                 BizVo<List<string>> printersBizVo = GBiz.CommonService.GetPrinters();
                 List<string> printerList = printersBizVo.Data;
                 Dispatcher.Invoke(() =>
                 {
                     // Clearing and refilling happen on the UI thread because Printers is bound to
                     // the view. An empty or null list leaves the combo with no entries.
                     trackPrinterExecutor.Printers.Clear();
                     if (printerList != null && printerList.Count > 0)
                     {
                         foreach (string printerName in printerList)
                         {
                             // Id and Name are both the system printer name. So PrinterId equals
                             // the name, and the lookups by Id and by Name match the same entry.
                             PrinterViewModel printer = new PrinterViewModel { Id = printerName, Name = printerName };
                             trackPrinterExecutor.Printers.Add(printer);
                         }
                     }
                 });
                 // The result is returned so that GetResult in the other work item can block until
                 // this one completes.
                 return printersBizVo;
             });

            FutureUtils.QueueWorkItem(() =>
            {
                // Fetches the configured printers in parallel with the printer list. If the call
                // fails, its message is shown and no printer is preselected.
                BizVo<PurchaserConfigPrinterVo> printerBizVo = GBiz.PurchaserConfigService.GetPrinter();
                if (!printerBizVo.Flag)
                {
                    Growl.Error("TrackGrowlPanel", printerBizVo.Mistake);
                    return;
                }
                // Blocks until the printer list work item has run, including its Dispatcher.Invoke
                // refill. Otherwise the name lookup below could search an empty list.
                printerListWir.GetResult();
                PurchaserConfigPrinterVo purchaserConfigPrinterVo = printerBizVo.Data;
                // 标签打印机
                if (!string.IsNullOrWhiteSpace(purchaserConfigPrinterVo.MarkPrinterName))
                {
                    // A configured label printer that is not installed on this machine is ignored,
                    // so the current selection stays as it was.
                    PrinterViewModel printerViewModel =
                        trackPrinterExecutor.Printers.FirstOrDefault(x => x.Name == purchaserConfigPrinterVo.MarkPrinterName);
                    if (printerViewModel != null)
                    {
                        trackPrinterExecutor.PrinterId = printerViewModel.Id;
                    }
                }
            });
        }
    }
}
