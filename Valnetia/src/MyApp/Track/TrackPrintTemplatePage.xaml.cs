/*
 * Lists track templates from the template service and lets each row be deleted, viewed or used for
 * printing. Every remote call follows one pattern: show the busy indicator, run the service call
 * on a queued work item, hide the indicator through the Dispatcher, pass a failed result to the
 * app's remote-result handler, and otherwise build view models back on the UI thread. The page's
 * DataContext is a TrackPrintTemplateViewModel whose Keyword, PageIndex and PageSize drive the
 * query. Each row's Button carries its TrackTemplateViewModel as DataContext. The two dialogs and
 * the grid's ScrollViewer are created or looked up once and then reused.
 */
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Helper;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Track;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Valnetia.Pages.MyApp.Track
{
    /// <summary>
    /// TrackPrintTemplatePage.xaml 的交互逻辑
    /// </summary>
    public partial class TrackPrintTemplatePage : Border
    {
        #region 字段

        /// <summary>
        /// 模板删除窗口
        /// </summary>
        private TrackTemplateDeleteDialog trackTemplateDeleteDialog;

        /// <summary>
        /// 模板详情窗口
        /// </summary>
        private TrackTemplateInfoDialog trackTemplateInfoDialog;

        /// <summary>
        /// 数据网格的滚动条。
        /// </summary>
        private ScrollViewer dataGridScrollViewer;

        /// <summary>
        /// 控件是否渲染。
        /// </summary>
        private bool rendered = false;
        
        /// <summary>
        /// 是否能刷新滚动刷新。如果一个页码全部刷新失败就不再刷新 
        /// </summary>
        private bool canRefreshPage = true;

        /// <summary>
        /// 序号
        /// </summary>
        private int serial = 0;

        #endregion

        #region 构造器

        /// <summary>
        /// TrackPrintTemplatePage构造器
        /// </summary>
        public TrackPrintTemplatePage()
        {
            InitializeComponent();
        }

        #endregion

        #region 模板删除

        /// <summary>
        /// Opens the shared delete dialog for the clicked row. The dialog is built on first use
        /// with this page passed in, then reused; each click only swaps its DataContext to the
        /// row's view model before showing it.
        /// </summary>
        private void BtnDel_Click(object sender, RoutedEventArgs e)
        {
            if (this.trackTemplateDeleteDialog == null)
            {
                this.trackTemplateDeleteDialog = new TrackTemplateDeleteDialog(this);
            }
            Button button = sender as Button;
            TrackTemplateViewModel trackTemplateViewModel = button.DataContext as TrackTemplateViewModel;
            this.trackTemplateDeleteDialog.DataContext = trackTemplateViewModel;
            TrackDialogHost.Show(this.trackTemplateDeleteDialog);
        }

        #endregion

        #region 使用模板

        /// <summary>
        /// Loads the full template for the clicked row, including its route list, which RefreshData
        /// never fills on row view models, and then navigates to the start-print route page with
        /// it. Only the row's Id is used; every other value comes from the detail response.
        /// </summary>
        private void BtnUse_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            TrackTemplateViewModel trackTemplateViewModel = button.DataContext as TrackTemplateViewModel;
            TrackBusyIndicator.Show();

            // The service call runs off the UI thread; every later touch of controls or view
            // models goes through Dispatcher.Invoke, which blocks the worker until the UI thread
            // has run the delegate.
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<TrackTemplateVo> getTrackTemplateBizVo = GBiz.TrackTemplateService.GetDetail(trackTemplateViewModel.Id);
                // The indicator is hidden before the result is checked, so it goes away on both
                // the failure and the success path.
                this.Dispatcher.Invoke(() =>
                {
                    TrackBusyIndicator.Hide();
                });

                if (!getTrackTemplateBizVo.Flag)
                {
                    // On failure the remote-result handler runs on the UI thread and nothing else
                    // happens: no view model is built and no navigation takes place.
                    this.Dispatcher.Invoke(() =>
                    {
                        return ValnetiaApp.HandleTrackRemoteResult(getTrackTemplateBizVo);
                    });
                    return;
                }

                TrackTemplateVo trackTemplateVo = getTrackTemplateBizVo.Data;

                this.Dispatcher.Invoke(() =>
                {
                    // A fresh view model is filled rather than reusing the row, so list-only
                    // fields such as Serial and ProductFullAddress stay unset, and ListingDate is
                    // parsed into a DateTime instead of kept as text. A missing Id becomes 0.
                    TrackTemplateViewModel detailViewModel = new TrackTemplateViewModel();
                    detailViewModel.Id = trackTemplateVo.Id.GetValueOrDefault();
                    detailViewModel.Name = trackTemplateVo.Name;
                    detailViewModel.ProductName = trackTemplateVo.ProductName;
                    detailViewModel.ProductProvinceCode = trackTemplateVo.ProductProvinceCode;
                    detailViewModel.ProductProvinceName = trackTemplateVo.ProductProvinceName;
                    detailViewModel.ProductCityCode = trackTemplateVo.ProductCityCode;
                    detailViewModel.ProductCityName = trackTemplateVo.ProductCityName;
                    detailViewModel.ProductDistrictCode = trackTemplateVo.ProductDistrictCode;
                    detailViewModel.ProductDistrictName = trackTemplateVo.ProductDistrictName;
                    // DateTime.Parse throws if ListingDate is null or not a recognisable date,
                    // which stops this delegate before navigation.
                    detailViewModel.ListingDate = DateTime.Parse(trackTemplateVo.ListingDate);
                    detailViewModel.QualityExpiration = trackTemplateVo.QualityExpiration;
                    detailViewModel.EnterpriseName = trackTemplateVo.EnterpriseName;
                    detailViewModel.EnterpriseAddress = trackTemplateVo.EnterpriseAddress;
                    detailViewModel.EnterpriseDescription = trackTemplateVo.EnterpriseDescription;
                    detailViewModel.EnterpriseProvinceCode = trackTemplateVo.EnterpriseProvinceCode;
                    detailViewModel.EnterpriseProvinceName = trackTemplateVo.EnterpriseProvinceName;
                    detailViewModel.EnterpriseCityCode = trackTemplateVo.EnterpriseCityCode;
                    detailViewModel.EnterpriseCityName = trackTemplateVo.EnterpriseCityName;
                    detailViewModel.EnterpriseDistrictCode = trackTemplateVo.EnterpriseDistrictCode;
                    detailViewModel.EnterpriseDistrictName = trackTemplateVo.EnterpriseDistrictName;
                    detailViewModel.TrackRoutes.Clear();

                    // Routes are copied in the order the service returns them. Sequence is copied
                    // as given, not recomputed, and a missing Sequence or Id becomes 0. Each
                    // TrackTime goes through DateTime.Parse with the same throwing rule as
                    // ListingDate.
                    foreach (TrackRouteVo trackRouteVo in trackTemplateVo.TrackRouteList)
                    {
                        TrackRouteViewModel trackRouteViewModel = new TrackRouteViewModel();
                        trackRouteViewModel.Id = trackRouteVo.Id.GetValueOrDefault();
                        trackRouteViewModel.DocName = trackRouteVo.DocName;
                        trackRouteViewModel.TrackTime = DateTime.Parse(trackRouteVo.TrackTime);
                        trackRouteViewModel.Sequence = trackRouteVo.Sequence.GetValueOrDefault();
                        detailViewModel.TrackRoutes.Add(trackRouteViewModel);
                    }

                    // The whole detail view model, routes included, is serialized with
                    // Newtonsoft.Json. It is passed as one string under the key PrintContentInfo,
                    // the only parameter given to the start-print route page shown in the
                    // TrackMainPageFrame frame.
                    string printContentInfo = JsonConvert.SerializeObject(detailViewModel);

                    Dictionary<String, String> dictionary = new Dictionary<string, string>();
                    dictionary.Add("PrintContentInfo", printContentInfo);
                    UIPage.GoToPage("TrackMainPageFrame", this, "/Pages/MyApp/Track/TrackStartPrintRoutePage.xaml", dictionary);
                });
            }, WorkItemPriority.Highest);
        }

        #endregion

        #region 查看详情

        /// <summary>
        /// Same fetch-and-map steps as BtnUse_Click, but the result becomes the DataContext of the
        /// reused info dialog instead of being serialized. The dialog is created on the UI thread
        /// before the work item is queued, so the worker's delegate finds the field already set.
        /// </summary>
        private void BtnScan_Click(object sender, RoutedEventArgs e)
        {
            if (this.trackTemplateInfoDialog == null)
            {
                this.trackTemplateInfoDialog = new TrackTemplateInfoDialog();
            }
            Button button = sender as Button;
            TrackTemplateViewModel trackTemplateViewModel = button.DataContext as TrackTemplateViewModel;
            TrackBusyIndicator.Show();

            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<TrackTemplateVo> getTrackTemplateBizVo = GBiz.TrackTemplateService.GetDetail(trackTemplateViewModel.Id);
                this.Dispatcher.Invoke(() =>
                {
                    TrackBusyIndicator.Hide();
                });

                if (!getTrackTemplateBizVo.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        return ValnetiaApp.HandleTrackRemoteResult(getTrackTemplateBizVo);
                    });
                    return;
                }

                TrackTemplateVo trackTemplateVo = getTrackTemplateBizVo.Data;

                this.Dispatcher.Invoke(() =>
                {
                    TrackTemplateViewModel detailViewModel = new TrackTemplateViewModel();
                    detailViewModel.Id = trackTemplateVo.Id.GetValueOrDefault();
                    detailViewModel.Name = trackTemplateVo.Name;
                    detailViewModel.ProductName = trackTemplateVo.ProductName;
                    detailViewModel.ProductProvinceCode = trackTemplateVo.ProductProvinceCode;
                    detailViewModel.ProductProvinceName = trackTemplateVo.ProductProvinceName;
                    detailViewModel.ProductCityCode = trackTemplateVo.ProductCityCode;
                    detailViewModel.ProductCityName = trackTemplateVo.ProductCityName;
                    detailViewModel.ProductDistrictCode = trackTemplateVo.ProductDistrictCode;
                    detailViewModel.ProductDistrictName = trackTemplateVo.ProductDistrictName;
                    detailViewModel.ListingDate = DateTime.Parse(trackTemplateVo.ListingDate);
                    detailViewModel.QualityExpiration = trackTemplateVo.QualityExpiration;
                    detailViewModel.EnterpriseName = trackTemplateVo.EnterpriseName;
                    detailViewModel.EnterpriseAddress = trackTemplateVo.EnterpriseAddress;
                    detailViewModel.EnterpriseDescription = trackTemplateVo.EnterpriseDescription;
                    detailViewModel.EnterpriseProvinceCode = trackTemplateVo.EnterpriseProvinceCode;
                    detailViewModel.EnterpriseProvinceName = trackTemplateVo.EnterpriseProvinceName;
                    detailViewModel.EnterpriseCityCode = trackTemplateVo.EnterpriseCityCode;
                    detailViewModel.EnterpriseCityName = trackTemplateVo.EnterpriseCityName;
                    detailViewModel.EnterpriseDistrictCode = trackTemplateVo.EnterpriseDistrictCode;
                    detailViewModel.EnterpriseDistrictName = trackTemplateVo.EnterpriseDistrictName;
                    detailViewModel.TrackRoutes.Clear();

                    foreach (TrackRouteVo trackRouteVo in trackTemplateVo.TrackRouteList)
                    {
                        TrackRouteViewModel trackRouteViewModel = new TrackRouteViewModel();
                        trackRouteViewModel.Id = trackRouteVo.Id.GetValueOrDefault();
                        trackRouteViewModel.DocName = trackRouteVo.DocName;
                        trackRouteViewModel.TrackTime = DateTime.Parse(trackRouteVo.TrackTime);
                        trackRouteViewModel.Sequence = trackRouteVo.Sequence.GetValueOrDefault();
                        detailViewModel.TrackRoutes.Add(trackRouteViewModel);
                    }

                    // DataContext is set before Show, so the dialog opens bound to the freshly
                    // loaded template rather than the one from the previous click.
                    this.trackTemplateInfoDialog.DataContext = detailViewModel;
                    TrackDialogHost.Show(this.trackTemplateInfoDialog);
                });
            }, WorkItemPriority.Highest);
        }

        #endregion

        #region 数据加载

        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
        }
        
        /// <summary>
        /// 页面加载事件, 刷新数据.
        /// </summary>
        private void TrackPrintTemplatePage_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once for the same element, for example when it is removed
            // and re-added to the visual tree. The rendered flag limits the automatic refresh to
            // the first time.
            if (!this.rendered)
            {
                this.rendered = true; // 设置控件已经渲染

                // 刷新数据 - 第1次渲染的时候刷新数据
                this.RefreshData();
            }
        }
        
        /// <summary>
        /// 刷新数据
        /// </summary>
        public void RefreshData()
        {
            // Each refresh loads page 1 with the current keyword. PageIndex is reset on the view
            // model itself. Keyword, page index and page size are copied into locals on the UI
            // thread, so the worker sends the values as they were when the refresh started.
            TrackPrintTemplateViewModel trackPrintTemplateViewModel = this.DataContext as TrackPrintTemplateViewModel;
            string keyword = trackPrintTemplateViewModel.Keyword;
            int pageIndex = trackPrintTemplateViewModel.PageIndex = 1;
            int pageSize = trackPrintTemplateViewModel.PageSize;
            this.canRefreshPage = true;
            // Serial restarts so rows are numbered from 1 in each fresh result; three templates
            // get serials 1, 2 and 3.
            this.serial = 0;

            TrackBusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<TrackTemplateVo>> getPageBizVo = GBiz.TrackTemplateService.GetAllByPage(keyword, pageIndex, pageSize);
                this.Dispatcher.Invoke(() =>
                {
                    TrackBusyIndicator.Hide();
                });

                if (!getPageBizVo.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        return ValnetiaApp.HandleTrackRemoteResult(getPageBizVo);
                    });
                    return;
                }
                List<TrackTemplateVo> trackTemplateVoList = getPageBizVo.Data;

                this.Dispatcher.Invoke(() =>
                {
                    // The list is replaced, not appended to: old rows are cleared before the new
                    // page's rows are added.
                    trackPrintTemplateViewModel.TrackTemplates.Clear();
                    foreach (TrackTemplateVo trackTemplateVo in trackTemplateVoList)
                    {
                        this.serial++;
                        TrackTemplateViewModel trackTemplateViewModel = new TrackTemplateViewModel();
                        trackTemplateViewModel.Serial = this.serial;
                        trackTemplateViewModel.Id = trackTemplateVo.Id.GetValueOrDefault();
                        trackTemplateViewModel.Name = trackTemplateVo.Name;
                        trackTemplateViewModel.ProductName = trackTemplateVo.ProductName;
                        trackTemplateViewModel.ProductProvinceCode = trackTemplateVo.ProductProvinceCode;
                        trackTemplateViewModel.ProductProvinceName = trackTemplateVo.ProductProvinceName;
                        trackTemplateViewModel.ProductCityCode = trackTemplateVo.ProductCityCode;
                        trackTemplateViewModel.ProductCityName = trackTemplateVo.ProductCityName;
                        trackTemplateViewModel.ProductDistrictCode = trackTemplateVo.ProductDistrictCode;
                        trackTemplateViewModel.ProductDistrictName = trackTemplateVo.ProductDistrictName;
                        // The full address is the three region names joined with no separator. A
                        // null name adds an empty string, so province A, a null city and district
                        // C give AC.
                        trackTemplateViewModel.ProductFullAddress = trackTemplateVo.ProductProvinceName + trackTemplateVo.ProductCityName + trackTemplateVo.ProductDistrictName;
                        // ListingDate is kept here as raw text for display, unlike the detail
                        // paths, which parse it.
                        trackTemplateViewModel.ListingDateName = trackTemplateVo.ListingDate;
                        trackTemplateViewModel.QualityExpiration = trackTemplateVo.QualityExpiration;
                        trackTemplateViewModel.EnterpriseName = trackTemplateVo.EnterpriseName;
                        trackTemplateViewModel.EnterpriseAddress = trackTemplateVo.EnterpriseAddress;
                        trackTemplateViewModel.EnterpriseDescription = trackTemplateVo.EnterpriseDescription;
                        trackTemplateViewModel.EnterpriseProvinceCode = trackTemplateVo.EnterpriseProvinceCode;
                        trackTemplateViewModel.EnterpriseProvinceName = trackTemplateVo.EnterpriseProvinceName;
                        trackTemplateViewModel.EnterpriseCityCode = trackTemplateVo.EnterpriseCityCode;
                        trackTemplateViewModel.EnterpriseCityName = trackTemplateVo.EnterpriseCityName;
                        trackTemplateViewModel.EnterpriseDistrictCode = trackTemplateVo.EnterpriseDistrictCode;
                        trackTemplateViewModel.EnterpriseDistrictName = trackTemplateVo.EnterpriseDistrictName;
                        trackPrintTemplateViewModel.TrackTemplates.Add(trackTemplateViewModel);
                    }
                    // Scrolls back to the first row so a new search does not keep the old scroll
                    // position.
                    this.GetDataGridScrollViewer().ScrollToTop();
                });
            }, WorkItemPriority.Highest);
        }

        #endregion

        #region 共享方法

        /// <summary>
        /// 获取数据网格的滚动条。
        /// </summary>
        /// <returns>获取数据网格的滚动条。</returns>
        private ScrollViewer GetDataGridScrollViewer()
        {
            // The grid's ScrollViewer is searched for once and cached; later calls return the
            // cached instance. If the search returns null, the next call searches again.
            if (null == this.dataGridScrollViewer)
            {
                this.dataGridScrollViewer = VisualHelper.GetChild<ScrollViewer>(this.DgTrackTemplates);
            }
            return this.dataGridScrollViewer;
        }

        #endregion

        /// <summary>
        /// Search reruns RefreshData, which resets to page 1 with whatever Keyword the view model
        /// holds at that moment.
        /// </summary>
        private void BtnSearch_OnClick(object sender, RoutedEventArgs e)
        {
            this.RefreshData();
        }
    }
}
