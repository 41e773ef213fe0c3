/*
 * Drives a print-setup form with two cascading province/city/county pickers, one for product
 * origin and one for the enterprise. On navigation, one work item loads the province list and
 * fills both province lists. If a "PrintContentInfo" JSON template was passed, it is deserialized.
 * A second, low-priority work item then waits for the province result and either copies the
 * template into the view model or resets the fields. The province and city selection handlers
 * fetch the next level of regions off the UI thread, apply them through Dispatcher.Invoke, and
 * reapply template codes. The Next button writes the form back into the template, serializes it
 * and navigates to the route page under the same key.
 */
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.MyApp.Track;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Valnetia.Pages.MyApp.Track
{
    public partial class TrackStartPrintPage : Border, IPage
    {
        public TrackStartPrintPage()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Required by IPage; nothing happens on this page for fragment navigation.
        /// </summary>
        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
        }

        /// <summary>
        /// Required by IPage; leaving the page keeps the view model state untouched.
        /// </summary>
        public void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        /// <summary>
        /// Required by IPage; no work is done when the page navigates to itself.
        /// </summary>
        public void OnSelfNavigated(NavigationEventArgs e)
        {
        }

        /// <summary>
        /// Runs on each navigation to the page, so lists and fields are rebuilt every time rather
        /// than kept from a previous visit.
        /// </summary>
        public void OnNavigatedTo(NavigationEventArgs e)
        {
            // The same view model instance is captured by every lambda below, so all worker
            // results land in one shared object.
            var viewModel = this.DataContext as TrackStartPrintViewModel;

            //获得省列表
            var provinceWir = FutureUtils.QueueWorkItem(state =>
            {
                // The remote call runs on a worker thread, keeping the UI responsive while
                // provinces are fetched.
                var bizResult = GBiz.CommonService.GetProvinceList();
                if (bizResult.Flag)
                {
                    var regionVos = bizResult.Data;
                    // Collections the UI reads are changed on the dispatcher thread; Invoke also
                    // blocks the worker until the lists are filled, so the work item's result is
                    // returned only after the UI update.
                    this.Dispatcher.Invoke(() =>
                    {
                        // City and county lists are cleared together with provinces because they
                        // belong to whichever province was chosen before and would otherwise show
                        // stale entries.
                        viewModel.ProductProvinceRegions.Clear();
                        viewModel.ProductCityRegions.Clear();
                        viewModel.ProductCountyRegions.Clear();
                        if (regionVos != null && regionVos.Count > 0)
                        {
                            foreach (var regionVo in regionVos)
                            {
                                // A fresh RegionViewModel is built per list, so the product and
                                // enterprise province lists never share item instances.
                                var region = new RegionViewModel();
                                region.Id = regionVo.Id;
                                region.Code = regionVo.Code;
                                region.Name = regionVo.Name;
                                region.ShortName = regionVo.ShortName;
                                region.SuperCode = regionVo.SuperCode;

                                viewModel.ProductProvinceRegions.Add(region);
                            }
                        }

                        // The enterprise lists are filled from the same service result, saving a
                        // second remote call.
                        viewModel.EnterpriseProvinceRegions.Clear();
                        viewModel.EnterpriseCityRegions.Clear();
                        viewModel.EnterpriseCountyRegions.Clear();
                        if (regionVos != null && regionVos.Count > 0)
                        {
                            foreach (var regionVo in regionVos)
                            {
                                var region = new RegionViewModel();
                                region.Id = regionVo.Id;
                                region.Code = regionVo.Code;
                                region.Name = regionVo.Name;
                                region.ShortName = regionVo.ShortName;
                                region.SuperCode = regionVo.SuperCode;

                                viewModel.EnterpriseProvinceRegions.Add(region);
                            }
                        }
                    });
                }

                // The result is returned even when Flag is false, so the waiting work item can see
                // the failure and report it.
                return bizResult;
            });

            //获得打印详情
            if (e.Parameters.ContainsKey("PrintContentInfo"))
            {
                var printContentInfo = e.Parameters["PrintContentInfo"];
                var trackTemplate = JsonConvert.DeserializeObject<TrackTemplateViewModel>(printContentInfo);
                viewModel.TrackTemplate = trackTemplate;
            }
            else
            {
                // A null template marks a new entry; the second work item then resets the form
                // instead of copying values.
                viewModel.TrackTemplate = null;
            }

            
            // Low priority and queued after the province load; its first step waits on that load,
            // so the fields below are assigned only after the province lists hold their items.
            FutureUtils.QueueWorkItem(() =>
            {
                // GetResult blocks this worker until the province work item finishes, then casts
                // its BizVo result back to the list type.
                var bizResult1 = provinceWir.GetResult() as BizVo<List<RegionVo>>;
                if (!bizResult1.Flag)
                {
                    // On failure the error is reported on the UI thread and no template values are
                    // applied, leaving the form as the province step left it.
                    this.Dispatcher.Invoke(() => ValnetiaApp.HandleTrackRemoteResult(bizResult1));
                    return;
                }

                this.Dispatcher.Invoke(() =>
                {
                    if (viewModel.TrackTemplate != null)
                    {
                        // City and district codes copied here may not match any loaded list yet;
                        // the province and city handlers later reapply them from TrackTemplate
                        // once those lists arrive.
                        viewModel.Id = viewModel.TrackTemplate.Id;
                        viewModel.Name = viewModel.TrackTemplate.Name;
                        viewModel.ProductName = viewModel.TrackTemplate.ProductName;
                        viewModel.ProductCityCode = viewModel.TrackTemplate.ProductCityCode;
                        viewModel.ProductCityName = viewModel.TrackTemplate.ProductCityName;
                        viewModel.ProductDistrictCode = viewModel.TrackTemplate.ProductDistrictCode;
                        viewModel.ProductDistrictName = viewModel.TrackTemplate.ProductDistrictName;
                        viewModel.ProductProvinceCode = viewModel.TrackTemplate.ProductProvinceCode;
                        viewModel.ProductProvinceName = viewModel.TrackTemplate.ProductProvinceName;
                        viewModel.ListingDate = viewModel.TrackTemplate.ListingDate;
                        viewModel.QualityExpiration = viewModel.TrackTemplate.QualityExpiration;
                        viewModel.EnterpriseName = viewModel.TrackTemplate.EnterpriseName;
                        viewModel.EnterpriseAddress = viewModel.TrackTemplate.EnterpriseAddress;
                        viewModel.EnterpriseDescription = viewModel.TrackTemplate.EnterpriseDescription;
                        viewModel.EnterpriseCityCode = viewModel.TrackTemplate.EnterpriseCityCode;
                        viewModel.EnterpriseCityName = viewModel.TrackTemplate.EnterpriseCityName;
                        viewModel.EnterpriseDistrictCode = viewModel.TrackTemplate.EnterpriseDistrictCode;
                        viewModel.EnterpriseDistrictName = viewModel.TrackTemplate.EnterpriseDistrictName;
                        viewModel.EnterpriseProvinceCode = viewModel.TrackTemplate.EnterpriseProvinceCode;
                        viewModel.EnterpriseProvinceName = viewModel.TrackTemplate.EnterpriseProvinceName;
                    }
                    else
                    {
                        // Only codes and free-text fields are reset; the province, city and
                        // district name properties keep their previous values.
                        viewModel.Id = 0;
                        viewModel.Name = null;
                        viewModel.ProductName = null;
                        viewModel.ProductCityCode = null;
                        viewModel.ProductDistrictCode = null;
                        viewModel.ProductProvinceCode = null;
                        // A new entry defaults to today's date and a QualityExpiration of 1.
                        viewModel.ListingDate = DateTime.Now;
                        viewModel.QualityExpiration = 1;
                        viewModel.EnterpriseName = null;
                        viewModel.EnterpriseAddress = null;
                        viewModel.EnterpriseDescription = null;
                        viewModel.EnterpriseCityCode = null;
                        viewModel.EnterpriseDistrictCode = null;
                        viewModel.EnterpriseProvinceCode = null;
                    }
                });
            }, WorkItemPriority.Low);

        }

        /// <summary>
        /// Required by IPage; navigation away is never cancelled here.
        /// </summary>
        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }

        /// <summary>
        /// 产品归属地省份选择
        /// </summary>
        private void CboProductProvince_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A selection change that only removes items, as when the bound list is cleared, has
            // no added item and is ignored.
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                var viewModel = this.DataContext as TrackStartPrintViewModel;

                // Only the first added item matters, since the picker holds one selection.
                var regionViewModel = e.AddedItems[0] as RegionViewModel;
                // The code is copied to a local so the queued lambda uses the province chosen now,
                // even if the selection changes before it runs.
                var provinceRegionCode = regionViewModel.Code;
                // The display name is recorded at selection time; BtnNext_OnClick later resolves
                // names from the lists again.
                viewModel.ProductProvinceName = regionViewModel.Name;

                //获得市列表
                FutureUtils.QueueWorkItem(() =>
                {
                    // Cities are fetched by the parent province code on a worker thread.
                    var bizResult = GBiz.CommonService.GetCityList(provinceRegionCode);
                    if (!bizResult.Flag)
                    {
                        this.Dispatcher.Invoke(() => ValnetiaApp.HandleTrackRemoteResult(bizResult));
                        return;
                    }

                    var regionVos = bizResult.Data;
                    this.Dispatcher.Invoke(() =>
                    {
                        // Counties are cleared together with cities, because counties of the old
                        // city would not belong to the new province.
                        viewModel.ProductCityRegions.Clear();
                        viewModel.ProductCountyRegions.Clear();
                        if (regionVos != null && regionVos.Count > 0)
                        {
                            foreach (var regionVo in regionVos)
                            {
                                var region = new RegionViewModel();
                                region.Id = regionVo.Id;
                                region.Code = regionVo.Code;
                                region.Name = regionVo.Name;
                                region.ShortName = regionVo.ShortName;
                                region.SuperCode = regionVo.SuperCode;

                                viewModel.ProductCityRegions.Add(region);
                            }
                        }

                        // With a template loaded, its city is kept only if it belongs to the new
                        // province; for example, switching from province X to Y clears a template
                        // city of X, together with its district, so it cannot be reapplied even
                        // after switching back to X.
                        if (viewModel.TrackTemplate != null)
                        {
                            // The membership check compares region codes, so the template city is
                            // reselected only when an item with that exact code is in the new
                            // list.
                            if (viewModel.ProductCityRegions.Any(x => x.Code == viewModel.TrackTemplate.ProductCityCode))
                            {
                                viewModel.ProductCityCode = viewModel.TrackTemplate.ProductCityCode;
                            }
                            else
                            {
                                // Both the view model code and the template copy are cleared, so
                                // later city or county loads cannot restore the stale value.
                                viewModel.ProductCityCode = null;
                                viewModel.TrackTemplate.ProductCityCode = null;
                                viewModel.TrackTemplate.ProductCityName = null;
                                viewModel.TrackTemplate.ProductDistrictCode = null;
                                viewModel.TrackTemplate.ProductDistrictName = null;
                            }
                        }
                    });
                }, WorkItemPriority.Low);
                
            }
        }

        /// <summary>
        /// 产品归属地市份选择
        /// </summary>
        private void CboProductCity_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // As with provinces, a selection that only removes items is skipped.
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                var viewModel = this.DataContext as TrackStartPrintViewModel;

                var regionViewModel = e.AddedItems[0] as RegionViewModel;
                // The city code is captured before queuing so the county lookup uses the city
                // chosen at this moment.
                var cityRegionCode = regionViewModel.Code;
                viewModel.ProductCityName = regionViewModel.Name;

                //获得区列表
                FutureUtils.QueueWorkItem(() =>
                {
                    // Counties are fetched by the parent city code.
                    var bizResult = GBiz.CommonService.GetCountyList(cityRegionCode);
                    if (!bizResult.Flag)
                    {
                        this.Dispatcher.Invoke(() => ValnetiaApp.HandleTrackRemoteResult(bizResult));
                        return;
                    }

                    var regionVos = bizResult.Data;
                    this.Dispatcher.Invoke(() =>
                    {
                        // Only the county list depends on the city, so it alone is rebuilt.
                        viewModel.ProductCountyRegions.Clear();
                        if (regionVos != null && regionVos.Count > 0)
                        {
                            foreach (var regionVo in regionVos)
                            {
                                var region = new RegionViewModel();
                                region.Id = regionVo.Id;
                                region.Code = regionVo.Code;
                                region.Name = regionVo.Name;
                                region.ShortName = regionVo.ShortName;
                                region.SuperCode = regionVo.SuperCode;

                                viewModel.ProductCountyRegions.Add(region);
                            }
                        }

                        if (viewModel.TrackTemplate != null)
                        {
                            // The template district code is reapplied without checking it against
                            // the new list; BtnNext_OnClick only writes a district back when its
                            // code is found in ProductCountyRegions.
                            viewModel.ProductDistrictCode = viewModel.TrackTemplate.ProductDistrictCode;
                        }
                    });
                }, WorkItemPriority.Low);
            }
        }

        /// <summary>
        /// 产品归属地区份选择
        /// </summary>
        private void CboProductCounty_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Counties have no child level, so selecting one only records its name.
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                var viewModel = this.DataContext as TrackStartPrintViewModel;

                var regionViewModel = e.AddedItems[0] as RegionViewModel;
                // The district name is stored directly; no lookup or service call is needed.
                viewModel.ProductDistrictName = regionViewModel.Name;
            }
        }

        /// <summary>
        /// Mirrors the product province handler for the enterprise pickers, but sets no province
        /// name; BtnNext_OnClick derives that name from EnterpriseProvinceRegions instead.
        /// </summary>
        private void CboEnterpriseProvince_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                var viewModel = this.DataContext as TrackStartPrintViewModel;

                var regionViewModel = e.AddedItems[0] as RegionViewModel;
                var provinceRegionCode = regionViewModel.Code;

                //获得市列表
                FutureUtils.QueueWorkItem(() =>
                {
                    // Enterprise cities are fetched by the chosen enterprise province code on a
                    // worker thread.
                    var bizResult = GBiz.CommonService.GetCityList(provinceRegionCode);
                    if (!bizResult.Flag)
                    {
                        this.Dispatcher.Invoke(() => ValnetiaApp.HandleTrackRemoteResult(bizResult));
                        return;
                    }

                    var regionVos = bizResult.Data;
                    this.Dispatcher.Invoke(() =>
                    {
                        // Enterprise counties are cleared along with cities, since they belonged
                        // to the previous province.
                        viewModel.EnterpriseCityRegions.Clear();
                        viewModel.EnterpriseCountyRegions.Clear();
                        if (regionVos != null && regionVos.Count > 0)
                        {
                            foreach (var regionVo in regionVos)
                            {
                                var region = new RegionViewModel();
                                region.Id = regionVo.Id;
                                region.Code = regionVo.Code;
                                region.Name = regionVo.Name;
                                region.ShortName = regionVo.ShortName;
                                region.SuperCode = regionVo.SuperCode;

                                viewModel.EnterpriseCityRegions.Add(region);
                            }
                        }

                        // The same keep-or-drop rule as for product cities applies: a template
                        // city outside the new province is cleared along with its district.
                        if (viewModel.TrackTemplate != null)
                        {
                            if (viewModel.EnterpriseCityRegions.Any(x => x.Code == viewModel.TrackTemplate.EnterpriseCityCode))
                            {
                                viewModel.EnterpriseCityCode = viewModel.TrackTemplate.EnterpriseCityCode;
                            }
                            else
                            {
                                viewModel.EnterpriseCityCode = null;
                                viewModel.TrackTemplate.EnterpriseCityCode = null;
                                viewModel.TrackTemplate.EnterpriseCityName = null;
                                viewModel.TrackTemplate.EnterpriseDistrictCode = null;
                                viewModel.TrackTemplate.EnterpriseDistrictName = null;
                            }
                        }
                    });
                }, WorkItemPriority.Low);
            }
        }

        /// <summary>
        /// Mirrors the product city handler for the enterprise pickers, again without storing a
        /// city name.
        /// </summary>
        private void CboEnterpriseCity_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                var viewModel = this.DataContext as TrackStartPrintViewModel;

                var regionViewModel = e.AddedItems[0] as RegionViewModel;
                var cityRegionCode = regionViewModel.Code;

                //获得区列表
                FutureUtils.QueueWorkItem(() =>
                {
                    // Enterprise counties are fetched by the captured city code.
                    var bizResult = GBiz.CommonService.GetCountyList(cityRegionCode);
                    if (!bizResult.Flag)
                    {
                        this.Dispatcher.Invoke(() => ValnetiaApp.HandleTrackRemoteResult(bizResult));
                        return;
                    }

                    var regionVos = bizResult.Data;
                    this.Dispatcher.Invoke(() =>
                    {
                        // Only the enterprise county list is rebuilt, because only it depends on
                        // the city.
                        viewModel.EnterpriseCountyRegions.Clear();
                        if (regionVos != null && regionVos.Count > 0)
                        {
                            foreach (var regionVo in regionVos)
                            {
                                var region = new RegionViewModel();
                                region.Id = regionVo.Id;
                                region.Code = regionVo.Code;
                                region.Name = regionVo.Name;
                                region.ShortName = regionVo.ShortName;
                                region.SuperCode = regionVo.SuperCode;

                                viewModel.EnterpriseCountyRegions.Add(region);
                            }
                        }

                        if (viewModel.TrackTemplate != null)
                        {
                            // The district code is reapplied unchecked; it is resolved against the
                            // list only when Next is pressed.
                            viewModel.EnterpriseDistrictCode = viewModel.TrackTemplate.EnterpriseDistrictCode;
                        }
                    });
                }, WorkItemPriority.Low);
            }
        }


        /// <summary>
        /// Merges the form back into the template, serializes it and moves on; it runs on the UI
        /// thread and calls no services.
        /// </summary>
        private void BtnNext_OnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = this.DataContext as TrackStartPrintViewModel;
            // Without a loaded template, a new one is created, so a fresh entry and an edited one
            // serialize the same way.
            if (viewModel.TrackTemplate == null)
            {
                viewModel.TrackTemplate = new TrackTemplateViewModel();
            }
            viewModel.TrackTemplate.Id = viewModel.Id;
            viewModel.TrackTemplate.Name = viewModel.Name;
            viewModel.TrackTemplate.ProductName = viewModel.ProductName;
            // Codes are resolved against the currently loaded list; if no item matches, the
            // template keeps its earlier province code and name rather than being cleared.
            var tmpProductProvince =
                viewModel.ProductProvinceRegions.FirstOrDefault(x => x.Code == viewModel.ProductProvinceCode);
            if (tmpProductProvince != null)
            {
                viewModel.TrackTemplate.ProductProvinceCode = tmpProductProvince.Code;
                viewModel.TrackTemplate.ProductProvinceName = tmpProductProvince.Name;
            }
            // For example, if ProductCityCode is null because the template city was dropped, no
            // item matches and the template city fields stay as the province handler left them,
            // that is, null.
            var tmpProductCity =
                viewModel.ProductCityRegions.FirstOrDefault(x => x.Code == viewModel.ProductCityCode);
            if (tmpProductCity != null)
            {
                viewModel.TrackTemplate.ProductCityCode = tmpProductCity.Code;
                viewModel.TrackTemplate.ProductCityName = tmpProductCity.Name;
            }
            // A district is written only when its code is in the county list now shown, which
            // covers district codes that were reapplied unchecked.
            var tmpProductCounty =
                viewModel.ProductCountyRegions.FirstOrDefault(x => x.Code == viewModel.ProductDistrictCode);
            if (tmpProductCounty != null)
            {
                viewModel.TrackTemplate.ProductDistrictCode = tmpProductCounty.Code;
                viewModel.TrackTemplate.ProductDistrictName = tmpProductCounty.Name;
            }
            // Date, expiration and enterprise text fields are copied unconditionally, since they
            // need no list lookup.
            viewModel.TrackTemplate.ListingDate = viewModel.ListingDate;
            viewModel.TrackTemplate.QualityExpiration = viewModel.QualityExpiration;
            viewModel.TrackTemplate.EnterpriseName = viewModel.EnterpriseName;
            viewModel.TrackTemplate.EnterpriseAddress = viewModel.EnterpriseAddress;
            viewModel.TrackTemplate.EnterpriseDescription = viewModel.EnterpriseDescription;
            // Enterprise codes and names are resolved the same way as product ones, so names come
            // from the loaded lists even though the enterprise handlers never store them.
            var tmpEnterpriseProvince =
                viewModel.EnterpriseProvinceRegions.FirstOrDefault(x => x.Code == viewModel.EnterpriseProvinceCode);
            if (tmpEnterpriseProvince != null)
            {
                viewModel.TrackTemplate.EnterpriseProvinceCode = tmpEnterpriseProvince.Code;
                viewModel.TrackTemplate.EnterpriseProvinceName = tmpEnterpriseProvince.Name;
            }
            var tmpEnterpriseCity =
                viewModel.EnterpriseCityRegions.FirstOrDefault(x => x.Code == viewModel.EnterpriseCityCode);
            if (tmpEnterpriseCity != null)
            {
                viewModel.TrackTemplate.EnterpriseCityCode = tmpEnterpriseCity.Code;
                viewModel.TrackTemplate.EnterpriseCityName = tmpEnterpriseCity.Name;
            }
            var tmpEnterpriseCounty =
                viewModel.EnterpriseCountyRegions.FirstOrDefault(x => x.Code == viewModel.EnterpriseDistrictCode);
            if (tmpEnterpriseCounty != null)
            {
                viewModel.TrackTemplate.EnterpriseDistrictCode = tmpEnterpriseCounty.Code;
                viewModel.TrackTemplate.EnterpriseDistrictName = tmpEnterpriseCounty.Name;
            }

            // Serialized under the same key that OnNavigatedTo reads, so a template coming back to
            // this page restores the form.
            var printContentInfo = JsonConvert.SerializeObject(viewModel.TrackTemplate);
            var parameters = new Dictionary<string, string>();
            parameters.Add("PrintContentInfo", printContentInfo);

            // The route page opens inside the TrackMainPageFrame frame, with the JSON template as
            // its only parameter.
            UIPage.GoToPage("TrackMainPageFrame", this, "/Pages/MyApp/Track/TrackStartPrintRoutePage.xaml", parameters);
        }
    }
}
