/*
 * Shows and edits the purchaser's base profile: nickname, phone, gender, address, description and
 * a three-level province/city/county region. On load it starts the province fetch and stores that
 * task, then RefreshData waits for both the province list and the profile fetch before writing
 * server values into the view model. Picking a province or city reloads the level below. Saving
 * joins the three region codes into one slash-separated string, sends the profile off the UI
 * thread, then clears the local cache and reloads. Server calls run on worker threads, and
 * view-model updates run on the UI thread through the Dispatcher or the captured synchronization
 * context.
 */
using System;
using System.Collections.Generic;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Profile;
using System.Windows;
using System.Windows.Controls;
using Valnetia.Skin.Windows.Controls;
using System.Threading.Tasks;

namespace Valnetia.Pages.Profile {
    public partial class ProfileBaseInfoPage : Border {

        /// <summary>
        /// Province-list fetch started by the Loaded handler. RefreshData passes it to
        /// Task.WhenAll, so region codes from the server are applied only after the province items
        /// exist. It stays null until the page has loaded.
        /// </summary>
        private Task<BizVo<List<RegionVo>>> provinceRegionTask;

        /// <summary>
        /// Maps each gender label shown in CboGender to the integer kept in the view model and sent
        /// on save: the male label to 1, the female label to 0.
        /// </summary>
        private Dictionary<string, int> genderDictionary = new Dictionary<string, int>();

        private ProfileMasterPage profileMasterPage;

        /// <summary>
        /// Gender items are set here, once per instance. Region and profile data load later, in the
        /// Loaded handler.
        /// </summary>
        public ProfileBaseInfoPage(ProfileMasterPage profileMasterPage) {
            this.InitializeComponent();

            this.profileMasterPage = profileMasterPage;

            this.genderDictionary.Add("男", 1);
            this.genderDictionary.Add("女", 0);
            this.CboGender.ItemsSource = this.genderDictionary;
        }

        /// <summary>
        /// Copies the bound fields into a PurchaserVo and saves it in a queued work item. Every UI
        /// step after the service call goes back through the Dispatcher because the call runs off
        /// the UI thread.
        /// </summary>
        private void BtnSave_Click(object sender, RoutedEventArgs e) {
            ProfileBaseInfoViewModel vo = this.DataContext as ProfileBaseInfoViewModel;
            string nickname = vo.Nickname;
            string phone = vo.Phone;
            int gender = vo.Gender;
            string address = vo.Address;
            string description = vo.Description;
            string provinceCode = vo.ProvinceCode;
            string cityCode = vo.CityCode;
            string countyCode = vo.CountyCode;

            PurchaserVo purchaserVo = new PurchaserVo();
            purchaserVo.Nickname = nickname;
            purchaserVo.Phone = phone;
            purchaserVo.Gender = gender;
            purchaserVo.Address = address;
            purchaserVo.Description = description;
            // For codes P, C and X this gives "P/C/X", the form RefreshData splits back into three
            // codes. A null code becomes an empty segment, so a province alone gives "P//".
            purchaserVo.Region = provinceCode + "/" + cityCode + "/" + countyCode;

            BusyIndicator.Show(null, null);
            FutureUtils.QueueWorkItem(() => {
                BizVo flag = GBiz.PurchaserService.SaveBaseInfo(purchaserVo);

                // The busy indicator is hidden before the result is checked, so it closes on both
                // the failure and the success path.
                this.Dispatcher.Invoke(() => {
                    BusyIndicator.Hide(null);
                });

                if (!flag.Flag) {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(flag));
                    return;
                }

                // The local cache is cleared before RefreshData, which then reloads the saved
                // values from the server.
                this.Dispatcher.Invoke(() => {
                    Growl.Success("保存成功");
                    LocalSession.ClearCache();
                    this.RefreshData();
                });
            }, WorkItemPriority.Normal);
        }

        /// <summary>
        /// Fetches provinces on the thread pool and returns the task so callers can wait on it. The
        /// continuation runs on the synchronization context captured at the call, so the method
        /// must be called from the UI thread to update the bound collections.
        /// </summary>
        public Task<BizVo<List<RegionVo>>> RefreshProvinceRegions() {
            ProfileBaseInfoViewModel vo = this.DataContext as ProfileBaseInfoViewModel;

            Task<BizVo<List<RegionVo>>> task = Task.Run<BizVo<List<RegionVo>>>(() => GBiz.CommonService.GetProvinceList());
            task.ContinueWith((t) => {
                if (task.IsCompleted) {
                    BizVo<List<RegionVo>> comInfo = task.Result;
                    if (!comInfo.Flag) {
                        UIHelper.HandleRemoteResult(comInfo);
                        return;
                    }

                    List<RegionVo> regionList = comInfo.Data;
                    // City and county lists are cleared as well, because their items belong to a
                    // previously loaded province.
                    vo.ProvinceRegions.Clear();
                    vo.CityRegions.Clear();
                    vo.CountyRegions.Clear();
                    if (regionList != null && regionList.Count > 0) {
                        foreach (RegionVo region in regionList) {
                            RegionViewModel regionVo = new RegionViewModel();
                            regionVo.Id = region.Id;
                            regionVo.Code = region.Code;
                            regionVo.Name = region.Name;
                            regionVo.ShortName = region.ShortName;
                            regionVo.SuperCode = region.SuperCode;
                            vo.ProvinceRegions.Add(regionVo);
                        }
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
            return task;
        }

        /// <summary>
        /// Loads the cities of the province now in the view model. With a blank province code it
        /// completes with an empty success result, which only clears the city and county lists.
        /// </summary>
        public Task<BizVo<List<RegionVo>>> RefreshCityRegions() {
            ProfileBaseInfoViewModel vo = this.DataContext as ProfileBaseInfoViewModel;
            String provinceCode = vo.ProvinceCode;

            Task<BizVo<List<RegionVo>>> task = null;
            if (String.IsNullOrWhiteSpace(provinceCode)) {
                task = Task.Run<BizVo<List<RegionVo>>>(() => BizVo.Success(new List<RegionVo>()));
            } else {
                task = Task.Run<BizVo<List<RegionVo>>>(() => GBiz.CommonService.GetCityList(provinceCode));
            }
            task.ContinueWith((t) => {
                if (task.IsCompleted) {
                    BizVo<List<RegionVo>> comInfo = task.Result;
                    if (!comInfo.Flag) {
                        UIHelper.HandleRemoteResult(comInfo);
                        return;
                    }

                    List<RegionVo> regionList = comInfo.Data;
                    // Counties depend on the chosen city, so they are cleared along with the
                    // cities.
                    vo.CityRegions.Clear();
                    vo.CountyRegions.Clear();
                    if (regionList != null && regionList.Count > 0) {
                        foreach (RegionVo region in regionList) {
                            RegionViewModel regionVo = new RegionViewModel();
                            regionVo.Id = region.Id;
                            regionVo.Code = region.Code;
                            regionVo.Name = region.Name;
                            regionVo.ShortName = region.ShortName;
                            regionVo.SuperCode = region.SuperCode;
                            vo.CityRegions.Add(regionVo);
                        }
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
            return task;
        }

        /// <summary>
        /// Same pattern as RefreshCityRegions one level down: keyed by CityCode, and it clears only
        /// the county list.
        /// </summary>
        public Task<BizVo<List<RegionVo>>> RefreshCountyRegions() {
            ProfileBaseInfoViewModel vo = this.DataContext as ProfileBaseInfoViewModel;
            String cityCode = vo.CityCode;

            Task<BizVo<List<RegionVo>>> task = null;
            if (String.IsNullOrWhiteSpace(cityCode)) {
                task = Task.Run<BizVo<List<RegionVo>>>(() => BizVo.Success(new List<RegionVo>()));
            } else {
                task = Task.Run<BizVo<List<RegionVo>>>(() => GBiz.CommonService.GetCountyList(cityCode));
            }
            task.ContinueWith((t) => {
                if (task.IsCompleted) {
                    BizVo<List<RegionVo>> comInfo = task.Result;
                    if (!comInfo.Flag) {
                        UIHelper.HandleRemoteResult(comInfo);
                        return;
                    }

                    List<RegionVo> regionList = comInfo.Data;
                    vo.CountyRegions.Clear();
                    if (regionList != null && regionList.Count > 0) {
                        foreach (RegionVo region in regionList) {
                            RegionViewModel regionVo = new RegionViewModel();
                            regionVo.Id = region.Id;
                            regionVo.Code = region.Code;
                            regionVo.Name = region.Name;
                            regionVo.ShortName = region.ShortName;
                            regionVo.SuperCode = region.SuperCode;
                            vo.CountyRegions.Add(regionVo);
                        }
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
            return task;
        }

        /// <summary>
        /// The province task must be stored before RefreshData runs, because RefreshData waits on
        /// it.
        /// </summary>
        private void ProfileBaseInfoPage_OnLoaded(object sender, RoutedEventArgs e) {
            this.provinceRegionTask = this.RefreshProvinceRegions();
            this.RefreshData();
        }

        /// <summary>
        /// Cities reload only when an item is newly selected. A change that only removes the
        /// selection does nothing.
        /// </summary>
        private void CboProvince_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (e.AddedItems != null && e.AddedItems.Count > 0) {
                this.RefreshCityRegions();
            }
        }

        private void CboCity_OnSelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (e.AddedItems != null && e.AddedItems.Count > 0) {
                this.RefreshCountyRegions();
            }
        }

        /// <summary>
        /// Fetches the purchaser's base info while the stored province fetch finishes. Once both
        /// are done, it writes the result into the view model on the UI context. A failed result is
        /// handed to UIHelper and leaves the fields unchanged.
        /// </summary>
        public void RefreshData() {
            ProfileBaseInfoViewModel vo = this.DataContext as ProfileBaseInfoViewModel;

            Task<BizVo<PurchaserUserInfoVO>> comTask = Task.Run<BizVo<PurchaserUserInfoVO>>(() => GBiz.PurchaserService.BaseInfo());
            Task.WhenAll(provinceRegionTask, comTask).ContinueWith((task) => {
                if (task.IsCompleted) {
                    BizVo<PurchaserUserInfoVO> comInfo = comTask.Result;
                    if (!comInfo.Flag) {
                        UIHelper.HandleRemoteResult(comInfo);
                        return;
                    }

                    PurchaserUserInfoVO comDetail = comInfo.Data;
                    if (comDetail != null) {
                        vo.Nickname = comDetail.Nickname;
                        vo.Phone = comDetail.Phone;
                        vo.Description = comDetail.Description;
                        // A missing gender falls back to 0, which matches the female entry in
                        // CboGender.
                        vo.Gender = comDetail.Gender ?? default(int);
                        vo.Address = comDetail.Address;

                        String region = comDetail.Region;
                        // Codes are applied only when the stored region splits into exactly three
                        // parts. Any other form keeps the current codes.
                        if (!String.IsNullOrWhiteSpace(region)) {
                            string[] arr = region.Split('/');
                            if (arr.Length == 3) {
                                vo.ProvinceCode = arr[0];
                                vo.CityCode = arr[1];
                                vo.CountyCode = arr[2];
                            }
                        }
                    }

                    // The main window's avatar is refreshed on every successful result, even when
                    // it carries no detail data.
                    UI.MainForm.RefreshAvatar();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
