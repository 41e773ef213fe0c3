/*
 * Runs an add/edit dialog for a shipper record. A caller first runs PrepareAddShipper or
 * PrepareEditShipper. Each one sets ActionMode (0 add, 1 edit) and loads the enabled/disabled
 * option list, and the edit path also fetches the record. The save handler validates the fields,
 * copies them into a ShipperVo and calls the add or edit service according to ActionMode. Every
 * service call runs on a thread-pool task, and its continuation runs back on the UI thread, where
 * the busy indicator, dialog host and parent page refresh are handled. The saving flag blocks a
 * second save while one is in flight.
 */
using System;
using System.Threading.Tasks;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;

namespace Valnetia.Pages.Manage.Shipper
{
    /// <summary>
    /// ShipperDetailDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ShipperDetailDialog
    {
        /// <summary>
        /// The parent page is refreshed after a successful add or edit.
        /// </summary>
        private readonly ShipperMainPage shipperMainPage;

        // 防止重复提交
        private bool saving;

        public ShipperDetailDialog(ShipperMainPage shipperMainPage)
        {
            InitializeComponent();

            this.shipperMainPage = shipperMainPage;
        }

        private void BtnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnSaveProduct_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // A click while a save is pending is ignored. On success the flag stays set until the
            // next Loaded event resets it.
            if (saving)
                return;
            saving = true;

            var shipperDetailViewModel = DataContext as ViewModels.Manage.Shipper.ShipperDetailViewModel;
            var shipperVo = new ShipperVo();
            shipperVo.Id = shipperDetailViewModel.Id;
            shipperVo.Name = shipperDetailViewModel.Name;
            shipperVo.Description = shipperDetailViewModel.Description;
            shipperVo.Phone = shipperDetailViewModel.Phone;
            // Enabled is held as a string in the view model, for example "1", and is parsed to the
            // integer field here, so "1" becomes 1.
            shipperVo.Enabled = Convert.ToInt32(shipperDetailViewModel.Enabled);

            // Name is required. Phone is optional, but if present it must pass CheckPhone. Each
            // rejection clears saving so the user can correct the input and retry.
            if (string.IsNullOrWhiteSpace(shipperVo.Name))
            {
                Growl.Error("姓名不能为空");
                saving = false;
                return;
            }
            if (!string.IsNullOrWhiteSpace(shipperVo.Phone) && !CheckUtils.CheckPhone(shipperVo.Phone))
            {
                Growl.Error("您输入的手机号不存在或不合法！");
                saving = false;
                return;
            }

            // The indicator is shown only after validation, so a rejected input never leaves it
            // visible.
            BusyIndicator.Show(null, null);

            // ActionMode 0, set by PrepareAddShipper, selects AddShipper. Any other value, such as
            // 1 from PrepareEditShipper, falls through to EditShipper below.
            if (shipperDetailViewModel.ActionMode == 0)
            {
                // 新增
                Task.Run(() =>
                {
                    var result = GBiz.ShipperService.AddShipper(shipperVo);
                    return result;
                }).ContinueWith(task =>
                {
                    // The indicator is hidden first so it clears whatever the outcome. On failure
                    // the dialog stays open and saving is reset, letting the user fix the input
                    // and save again.
                    BusyIndicator.Hide();
                    if (task.IsCompleted)
                    {
                        var result = task.Result;
                        if (!result.Flag)
                        {
                            UIHelper.HandleRemoteResult(result);
                            saving = false;
                            return;
                        }
                        DialogHost.Hide("MainDialogHost");
                        Growl.Success("新增成功");
                        shipperMainPage.RefreshData();
                    }
                }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());   // UI线程
                // This return keeps the edit call below from also running after an add.
                return;
            }
            Task.Run(() =>
            {
                var result = GBiz.ShipperService.EditShipper(shipperVo);
                return result;
            }).ContinueWith(task =>
            {
                // The edit continuation mirrors the add path: hide the indicator, and keep the
                // dialog open with saving reset on failure.
                BusyIndicator.Hide();
                if (task.IsCompleted)
                {
                    var result = task.Result;
                    if (!result.Flag)
                    {
                        UIHelper.HandleRemoteResult(result);
                        saving = false;
                        return;
                    }
                    DialogHost.Hide("MainDialogHost");
                    Growl.Success("修改成功");
                    shipperMainPage.RefreshData();
                }
            }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());   // UI线程
        }

        private void ShipperDetailDialog_OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Resetting here re-enables saving when the dialog is shown again after a successful
            // save left the flag set.
            saving = false;
            TxtName.Focus();
        }

        /// <summary>
        /// Returns the fetch task itself, not the continuation that fills EnabledCollection, so
        /// callers chain their own work on the fetch.
        /// </summary>
        private Task<System.Collections.Generic.Dictionary<string, int>> LoadEnabledData()
        {
            var shipperDetailViewModel = DataContext as ViewModels.Manage.Shipper.ShipperDetailViewModel;

            // 获取是否禁用
            var loadEnabledDataTask = Task.Run(() =>
            {
                var defaultEnableDictionary =
                    GBiz.DataConstantService.GetEnableDictionary();
                return defaultEnableDictionary;
            });
            loadEnabledDataTask.ContinueWith(task =>
            {
                if (task.IsCompleted)
                {
                    // The collection is filled only while empty, so reopening the dialog does not
                    // add duplicate options. Each value is converted to a string, for example 1
                    // becomes "1", to match the string form of Enabled.
                    if (shipperDetailViewModel.EnabledCollection.Count == 0)
                    {
                        foreach (var item in task.Result)
                        {
                            var dataValueViewModel = new DataValueViewModel();
                            dataValueViewModel.DataName = item.Key;
                            dataValueViewModel.DataValue = Convert.ToString(item.Value);
                            shipperDetailViewModel.EnabledCollection.Add(dataValueViewModel);
                        }
                    }
                }
            }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());   // UI线程
            return loadEnabledDataTask;
        }

        public void PrepareAddShipper()
        {
            TblTitle.Text = "新增收购商";
            var shipperDetailViewModel = DataContext as ViewModels.Manage.Shipper.ShipperDetailViewModel;
            shipperDetailViewModel.Reset();
            // ActionMode 0 makes the save handler call AddShipper.
            shipperDetailViewModel.ActionMode = 0;

            // Once the option list has been fetched, the continuation on the UI thread defaults
            // Enabled to "1".
            LoadEnabledData().ContinueWith(task =>
            {
                // 默认为启用
                shipperDetailViewModel.Enabled = "1";
            }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());   // UI线程
        }

        public void PrepareEditShipper(string id)
        {
            TblTitle.Text = "编辑收购商";
            var shipperDetailViewModel = DataContext as ViewModels.Manage.Shipper.ShipperDetailViewModel;
            shipperDetailViewModel.Reset();
            // ActionMode 1 makes the save handler call EditShipper.
            shipperDetailViewModel.ActionMode = 1;

            var loadEnabledDataTask = LoadEnabledData();

            // 加载指定收购商
            var shipperDetailTask = Task<BizVo<ShipperVo>>.Run(() =>
            {
                var result = GBiz.ShipperService.GetShipperDetail(id);
                return result;
            });

            BusyIndicator.Show(null, null);

            // WhenAll waits for both fetches, so the form is filled only after the option list has
            // been fetched.
            Task.WhenAll(loadEnabledDataTask, shipperDetailTask).ContinueWith(task =>
            {
                BusyIndicator.Hide();
                if (task.IsCompleted)
                {
                    // The shipper result is read from its own task because the combined task
                    // carries no result for these two differently typed tasks.
                    var shipperDetailResult = shipperDetailTask.Result;
                    if (!shipperDetailResult.Flag)
                    {
                        UIHelper.HandleRemoteResult(shipperDetailResult);
                        return;
                    }
                    var shipperVo = shipperDetailResult.Data;
                    shipperDetailViewModel.Id = shipperVo.Id;
                    shipperDetailViewModel.Name = shipperVo.Name;
                    shipperDetailViewModel.Phone = shipperVo.Phone;
                    shipperDetailViewModel.Description = shipperVo.Description;
                    // The integer flag is turned back into a string, for example 0 becomes "0", so
                    // it matches the option values built in LoadEnabledData.
                    shipperDetailViewModel.Enabled = Convert.ToString(shipperVo.Enabled);
                }
            }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());   // UI线程
        }

        /// <summary>
        /// Closing hides the shared host without saving anything.
        /// </summary>
        private void BtnClose_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
