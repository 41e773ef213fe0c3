/*
 * Collects the print template fields from the dialog's TrackTemplateViewModel and saves them as a
 * new or existing template. The save button first checks the name, the route list and the dates.
 * It then copies the view model into a TrackTemplateVo with its TrackRouteVo list and calls the
 * template service on a worker thread. Results come back to the UI through Dispatcher.Invoke. On
 * success the dialog closes and the owning route page is told to move on.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Skin.Windows.Controls;
using Valnetia.SDK.Future;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Track;
using Newtonsoft.Json;

namespace Valnetia.Pages.MyApp.Track
{
    /// <summary>
    /// TrackStartPrintSaveDialog.xaml 的交互逻辑
    /// </summary>
    public partial class TrackStartPrintSaveDialog : Border
    {
        /// <summary>
        /// Page that receives the DirectPrintTemplatePage call after a successful add or edit.
        /// </summary>
        private TrackStartPrintRoutePage trackStartPrintRoutePage = null;
        /// <summary>
        /// Blocks repeat saves. It is cleared when validation fails, when the remote call fails, or
        /// on Loaded, so after a successful save it stays set until the dialog is loaded again.
        /// </summary>
        private bool saving = false;

        public TrackStartPrintSaveDialog(TrackStartPrintRoutePage trackStartPrintRoutePage)
        {
            InitializeComponent();
            this.trackStartPrintRoutePage = trackStartPrintRoutePage;
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            TrackDialogHost.Hide();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            TrackDialogHost.Hide();
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            // Ignores clicks while a save is already in progress.
            if(saving)
                return;

            saving = true;

            // The DataContext must be a TrackTemplateViewModel, otherwise this cast throws.
            TrackTemplateViewModel viewModel = (TrackTemplateViewModel)DataContext;
            if (string.IsNullOrWhiteSpace(viewModel.Name))
            {
                Growl.Error("TrackGrowlPanel", "打印模板名称不能为空");
                saving = false;
                return;
            }

            // A snapshot of the routes, used only for the checks below.
            var trackRouteViewModels = viewModel.TrackRoutes.ToList();
            if (trackRouteViewModels == null || trackRouteViewModels.Count == 0)
            {
                Growl.Error("TrackGrowlPanel", "追溯信息至少要有一条");
                saving = false;
                return;
            }

            // The checks here guarantee that the .Value reads on ListingDate and on each TrackTime
            // further down cannot throw.
            if (!viewModel.ListingDate.HasValue || trackRouteViewModels.Any(x => !x.TrackTime.HasValue))
            {
                Growl.Error("TrackGrowlPanel", "上市日期和追溯时间不能为空");
                saving = false;
                return;
            }

            TrackTemplateVo trackTemplateVo = new TrackTemplateVo();
            trackTemplateVo.Id = viewModel.Id;
            trackTemplateVo.Name = viewModel.Name;
            trackTemplateVo.ProductName = viewModel.ProductName;

            trackTemplateVo.ProductProvinceCode = viewModel.ProductProvinceCode;
            trackTemplateVo.ProductProvinceName = viewModel.ProductProvinceName;
            trackTemplateVo.ProductCityCode = viewModel.ProductCityCode;
            trackTemplateVo.ProductCityName = viewModel.ProductCityName;
            trackTemplateVo.ProductDistrictCode = viewModel.ProductDistrictCode;
            trackTemplateVo.ProductDistrictName = viewModel.ProductDistrictName;



            // The listing date is sent as a date-only string (year-month-day); route times below
            // also carry a 24-hour time.
            trackTemplateVo.ListingDate = viewModel.ListingDate.Value.ToString("yyyy-MM-dd");
            trackTemplateVo.QualityExpiration = viewModel.QualityExpiration;

            trackTemplateVo.EnterpriseName = viewModel.EnterpriseName;
            trackTemplateVo.EnterpriseAddress = viewModel.EnterpriseAddress;
            trackTemplateVo.EnterpriseDescription = viewModel.EnterpriseDescription;

            trackTemplateVo.EnterpriseProvinceCode = viewModel.EnterpriseProvinceCode;
            trackTemplateVo.EnterpriseProvinceName = viewModel.EnterpriseProvinceName;
            trackTemplateVo.EnterpriseCityCode = viewModel.EnterpriseCityCode;
            trackTemplateVo.EnterpriseCityName = viewModel.EnterpriseCityName;
            trackTemplateVo.EnterpriseDistrictCode = viewModel.EnterpriseDistrictCode;
            trackTemplateVo.EnterpriseDistrictName = viewModel.EnterpriseDistrictName;

            List<TrackRouteVo> trackRouteVos = new List<TrackRouteVo>();

            // Loops over the view model's live TrackRoutes collection, not the snapshot, so the
            // order and Sequence values come straight from the view model.
            foreach (var trackRouteViewModel in viewModel.TrackRoutes)
            {
                TrackRouteVo trackRouteVo = new TrackRouteVo();
                trackRouteVo.Id = trackRouteViewModel.Id;
                trackRouteVo.DocName = trackRouteViewModel.DocName;
                trackRouteVo.TrackTime = trackRouteViewModel.TrackTime.Value.ToString("yyyy-MM-dd HH:mm:ss");
                trackRouteVo.Sequence = trackRouteViewModel.Sequence;
                trackRouteVos.Add(trackRouteVo);
            }

            trackTemplateVo.TrackRouteList = trackRouteVos;

            // An Id of 0 marks a template that has not been saved yet and goes to Add; any other
            // Id goes to Edit.
            if (viewModel.Id == 0)
            {
                TrackBusyIndicator.Show();
                // The service call runs off the UI thread, so every touch of controls inside this
                // lambda goes through Dispatcher.Invoke. The busy indicator is hidden before the
                // result is examined.
                FutureUtils.QueueWorkItem(() =>
                {
                    BizVo bizVo = GBiz.TrackTemplateService.Add(trackTemplateVo);

                    Dispatcher.Invoke(() =>
                    {
                        TrackBusyIndicator.Hide();

                    });

                    // On failure the result is handed to HandleTrackRemoteResult on the UI thread.
                    // The dialog stays open, and saving is cleared so the user can retry.
                    if (!bizVo.Flag)
                    {
                        Dispatcher.Invoke(() =>
                        {
                            return ValnetiaApp.HandleTrackRemoteResult(bizVo);
                        });

                        saving = false;
                        return;
                    }

                    // Success closes the dialog, shows a toast and hands control back to the route
                    // page.
                    Dispatcher.Invoke(() =>
                    {
                        TrackDialogHost.Hide();
                        Growl.Success("TrackGrowlPanel", "新增成功");
                        this.trackStartPrintRoutePage.DirectPrintTemplatePage();
                    });
                }, WorkItemPriority.High);
            }
            else
            {
                TrackBusyIndicator.Show();
                FutureUtils.QueueWorkItem(() =>
                {
                    // Same flow as the add branch, but for an existing template.
                    BizVo bizVo = GBiz.TrackTemplateService.Edit(trackTemplateVo);

                    Dispatcher.Invoke(() =>
                    {
                        TrackBusyIndicator.Hide();
                    });

                    if (!bizVo.Flag)
                    {
                        Dispatcher.Invoke(() =>
                        {
                            return ValnetiaApp.HandleTrackRemoteResult(bizVo);
                        });

                        saving = false;
                        return;
                    }

                    Dispatcher.Invoke(() =>
                    {
                        TrackDialogHost.Hide();
                        Growl.Success("TrackGrowlPanel", "修改成功");
                        this.trackStartPrintRoutePage.DirectPrintTemplatePage();
                    });


                }, WorkItemPriority.High);
            }

        }

        private void TrackStartPrintSaveDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Each time the dialog is loaded it starts with saving cleared, which also releases
            // the lock left by an earlier successful save.
            saving = false;
        }
    }
}
