/*
 * Loads, edits and saves the purchaser company profile, including a cascading province/city/county
 * picker and an uploaded avatar image. Service calls run in FutureUtils work items, and every
 * change to the view model goes back through Dispatcher.Invoke. RefreshData loads the province
 * list and the company detail in parallel, and the detail item waits for the province result
 * before filling the form. Selecting a province or city refills the next list and restores the
 * code that was held before the refill. Changing the avatar starts an upload and keeps its handle
 * in avatarWir, and the save consumes that handle to get the stored link.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Setting;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Microsoft.Win32;
using SeldaTro.Utils;
using Valnetia.Support;

namespace Valnetia.Pages.Setting
{
    /// <summary>
    /// 公司信息设置页
    /// </summary>
    public partial class SettingCompanyPage : Border
    {
        private Task<BizVo<List<RegionVo>>> provinceRegionTask;
        /// <summary>
        /// Handle of the latest avatar upload queued by BtnChangeAvatar_OnClick. It is read and
        /// then set back to null by the save work item, so one upload is applied to at most one
        /// save.
        /// </summary>
        private IWorkItemResult avatarWir;

        /// <summary>
        /// constructor
        /// </summary>
        public SettingCompanyPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 保存事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            // All form values are read here on the UI thread, before the work item is queued, so
            // the background save uses the values as they were at the moment of the click.
            var vm = DataContext as SettingCompanyViewModel;
            var companyName = vm.CompanyName;
            var phone = vm.Phone;
            var contact = vm.Contact;
            var address = vm.Address;
            var description = vm.Description;
            var provinceCode = vm.ProvinceCode;
            var cityCode = vm.CityCode;
            var countyCode = vm.CountyCode;
            var avatar = vm.Avatar;

            // A blank phone is allowed. Only a non-blank phone must pass CheckUtils.CheckPhone,
            // and a failure stops the save before the busy indicator is shown.
            if (!string.IsNullOrWhiteSpace(phone))
            {
                if (!CheckUtils.CheckPhone(phone))
                {
                    Growl.Error("联系电话格式不正确");
                    return;
                }
            }

            // Codes are joined with '/', for example "11", "1101" and "110101" give
            // "11/1101/110101". A null code leaves its segment empty, such as "11//". RefreshData
            // splits this same format back into three codes.
            var region = $"{provinceCode}/{cityCode}/{countyCode}";

            BusyIndicator.Show();

            FutureUtils.QueueWorkItem(() =>
            {
                // If an upload was started, its result replaces the captured avatar when Flag is
                // true. A failed upload leaves the avatar value that was read from the view model.
                if (avatarWir != null)
                {
                    var avatarBizVo = avatarWir.GetResult() as BizVo<string>;
                    if (avatarBizVo.Flag)
                    {
                        avatar = avatarBizVo.Data;
                    }
                }

                var purchaserRemoteVo = GBiz.PurchaserCompanyService.Save(companyName, phone, contact, region, address, description, avatar);

                // Cleared after the save call whatever the outcome, so a later save does not reuse
                // this upload.
                avatarWir = null;

                // The busy indicator is hidden before the result is checked, so it closes on both
                // the failure path and the success path.
                Dispatcher.Invoke(() => { BusyIndicator.Hide(); });

                if (!purchaserRemoteVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(purchaserRemoteVo));
                    return;
                }

                var purchaserVo = purchaserRemoteVo.Data;

                // The session user is updated from the values the server returned, not from the
                // local input. A successful call with null Data updates nothing and shows no
                // success message.
                if (purchaserVo != null)
                {
                    LocalSession.AuthUser.CompanyName = purchaserVo.CompanyName;
                    LocalSession.AuthUser.CompanyContact = purchaserVo.Contact;
                    LocalSession.AuthUser.CompanyFullAddress = purchaserVo.DetailAddress;
                    LocalSession.AuthUser.CompanyAvatar = purchaserVo.Avatar;
                    LocalSession.AuthUser.CompanyContactPhone = purchaserVo.Phone;
                    LocalSession.AuthUser.CompanyRegion = purchaserVo.Region;

                    Dispatcher.Invoke(() =>
                    {
                        Growl.Success("保存成功");
                        vm.Avatar = purchaserVo.Avatar;
                    });
                }
            }, WorkItemPriority.High);
        }


        /// <summary>
        /// 页面加载后
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SettingCompanyPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            RefreshData();
        }

        /// <summary>
        /// 当选择了省之后，尝试查找市
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CboProvince_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Runs only when an item was selected. Clearing the selection, as happens when the
            // lists are emptied, adds no item and loads nothing.
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                var vm = DataContext as SettingCompanyViewModel;
                var provinceCode = vm.ProvinceCode;
                // The current city code is captured before the lists are cleared, so it can be
                // reassigned once the new city list exists.
                var cityCode = vm.CityCode;

                FutureUtils.QueueWorkItem(() =>
                 {
                     if (!string.IsNullOrWhiteSpace(provinceCode))
                     {
                         var cityBizVo = GBiz.CommonService.GetCityList(provinceCode);

                         // If the call fails, the lists are left untouched and no message is
                         // shown.
                         if (cityBizVo.Flag)
                         {
                             var cityRegionVos = cityBizVo.Data;

                             Dispatcher.Invoke(() =>
                             {
                                 // Counties are cleared along with cities because they belong to
                                 // the previous city.
                                 vm.CityRegions.Clear();
                                 vm.CountyRegions.Clear();

                                 if (cityRegionVos != null && cityRegionVos.Count > 0)
                                 {
                                     foreach (var cityRegionVo in cityRegionVos)
                                     {
                                         var cityRegionViewModel = new RegionViewModel();
                                         cityRegionViewModel.Id = cityRegionVo.Id;
                                         cityRegionViewModel.Code = cityRegionVo.Code;
                                         cityRegionViewModel.Name = cityRegionVo.Name;
                                         cityRegionViewModel.ShortName = cityRegionVo.ShortName;
                                         cityRegionViewModel.SuperCode = cityRegionVo.SuperCode;

                                         vm.CityRegions.Add(cityRegionViewModel);
                                     }
                                 }

                                 // The captured city code is restored after the refill. During
                                 // RefreshData this is the saved city, which in turn drives the
                                 // county load.
                                 vm.CityCode = cityCode;
                             });
                         }
                     }
                 }, WorkItemPriority.High);
            }
        }

        /// <summary>
        /// 当选择了市之后，尝试查找县
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CboCity_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                var vm = DataContext as SettingCompanyViewModel;
                var cityCode = vm.CityCode;
                // Captured before the refill, for the same reason as the city code in the province
                // handler.
                var countyCode = vm.CountyCode;

                FutureUtils.QueueWorkItem(() =>
                {
                    if (!string.IsNullOrWhiteSpace(cityCode))
                    {
                        var countyListBizVo = GBiz.CommonService.GetCountyList(cityCode);

                        if (countyListBizVo.Flag)
                        {
                            var countyRegionVos = countyListBizVo.Data;

                            Dispatcher.Invoke(() =>
                            {
                                // Only the county list is cleared here. The province and city
                                // lists stay as they are.
                                vm.CountyRegions.Clear();
             
                                if (countyRegionVos != null && countyRegionVos.Count > 0)
                                {
                                    foreach (var countyRegionVo in countyRegionVos)
                                    {
                                        var countyRegionViewModel = new RegionViewModel();

                                        countyRegionViewModel.Id = countyRegionVo.Id;
                                        countyRegionViewModel.Code = countyRegionVo.Code;
                                        countyRegionViewModel.Name = countyRegionVo.Name;
                                        countyRegionViewModel.ShortName = countyRegionVo.ShortName;
                                        countyRegionViewModel.SuperCode = countyRegionVo.SuperCode;

                                        vm.CountyRegions.Add(countyRegionViewModel);
                                    }
                                }

                                // Restores the county code captured before the list was refilled,
                                // such as the saved county when the form is being loaded.
                                vm.CountyCode = countyCode;
                            });
                        }
                    }
                }, WorkItemPriority.High);
            }
        }

        /// <summary>
        /// 重新加载数据
        /// </summary>
        public void RefreshData()
        {
            var vm = DataContext as SettingCompanyViewModel;
            // Loads the provinces. Dispatcher.Invoke is synchronous, so the province list is
            // already filled when this item returns its result.
            var provinceWir = FutureUtils.QueueWorkItem((state) =>
            {
                var provinceBizVo = GBiz.CommonService.GetProvinceList();
                if (provinceBizVo.Flag)
                {
                    var provinceRegionVos = provinceBizVo.Data;

                    Dispatcher.Invoke(() =>
                    {
                        // City and county lists are emptied together with the provinces, because a
                        // new province list makes any earlier child lists stale.
                        vm.ProvinceRegions.Clear();
                        vm.CityRegions.Clear();
                        vm.CountyRegions.Clear();

                        if (provinceRegionVos != null && provinceRegionVos.Count > 0)
                        {
                            foreach (var provinceRegionVo in provinceRegionVos)
                            {
                                var provinceRegionViewModel = new RegionViewModel();
                                provinceRegionViewModel.Id = provinceRegionVo.Id;
                                provinceRegionViewModel.Code = provinceRegionVo.Code;
                                provinceRegionViewModel.Name = provinceRegionVo.Name;
                                provinceRegionViewModel.ShortName = provinceRegionVo.ShortName;
                                provinceRegionViewModel.SuperCode = provinceRegionVo.SuperCode;

                                vm.ProvinceRegions.Add(provinceRegionViewModel);
                            }
                        }
                    });
                }

                // The BizVo is returned even on failure, so the detail item can report the error.
                return provinceBizVo;

            });

            // Runs in parallel with the province item. A detail failure is reported first, and in
            // that case the province result is not examined.
            FutureUtils.QueueWorkItem(() =>
            {
                var purchaserVo = GBiz.PurchaserCompanyService.GetDetail();
                if (!purchaserVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(purchaserVo));
                    return;
                }

                // Reads the province item's result, so the region codes below are assigned only
                // after the province list has been populated.
                var provinceBizVo = provinceWir.GetResult() as BizVo<List<RegionVo>>;
                if (!provinceBizVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(provinceBizVo));
                    return;
                }

                var purchaserCompanyVo = purchaserVo.Data;

                Dispatcher.Invoke(() =>
                {
                    vm.CompanyName = purchaserCompanyVo.CompanyName;
                    vm.Phone = purchaserCompanyVo.Phone;
                    vm.Description = purchaserCompanyVo.Description;
                    vm.Contact = purchaserCompanyVo.Contact;
                    vm.Address = purchaserCompanyVo.Address;
                    vm.Avatar = purchaserCompanyVo.Avatar;

                    if (!string.IsNullOrWhiteSpace(purchaserCompanyVo.Region))
                    {
                        var regiones = purchaserCompanyVo.Region.Split('/');
                        // Only a region of exactly three parts is applied. Any other value leaves
                        // the current codes as they are.
                        if (regiones.Length == 3)
                        {
                            vm.CityCode = regiones[1];
                            vm.CountyCode = regiones[2];
                            // The province is assigned last, after the city and county codes. When
                            // the province handler then runs, it reads these codes and reassigns
                            // them after refilling the lists.
                            vm.ProvinceCode = regiones[0];
                        }
                    }
                });
            }, WorkItemPriority.High);
        }

        /// <summary>
        /// 修改头像
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnChangeAvatar_OnClick(object sender, RoutedEventArgs e)
        {
            var openFileDialog = new OpenFileDialog();
            openFileDialog.Title = "请选择要上传的图片";
            // The dialog allows one file of type jpg, gif or png.
            openFileDialog.Filter = "图像文件(*.jpg;*.gif;*.png)|*.jpg;*.gif;*.png";
            openFileDialog.Multiselect = false;

            if (openFileDialog.ShowDialog(Window.GetWindow(this)) == true)
            {
                var vm = DataContext as SettingCompanyViewModel;
                var imageFileName = openFileDialog.FileName;
                if (File.Exists(imageFileName))
                {
                    // A new pick replaces the handle, so only the most recent upload is applied by
                    // the next save. The upload starts right away, even if the user never saves.
                    avatarWir = FutureUtils.QueueWorkItem((state) =>
                    {
                        var fileLinkBizVo = GBiz.ImageService.Upload(imageFileName);

                        if (fileLinkBizVo.Flag)
                        {
                            Dispatcher.Invoke(() =>
                            {
                                // On success the preview switches to the uploaded link at once,
                                // before any save.
                                vm.Avatar = fileLinkBizVo.Data;
                            });
                        }

                        // The result is returned whether or not the upload succeeded. The save
                        // checks Flag to decide whether to use it.
                        return fileLinkBizVo;
                    });
                }
            }
        }

    }
}
