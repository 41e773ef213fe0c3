/*
 * Add/edit dialog for a stock record bound to a StockDetailViewModel. PrepareAddShipper or
 * PrepareEditShipper resets the view model and sets ActionMode before the user saves; both load
 * the enabled-state options, and edit also fetches the record into the view model. Saving checks
 * the name, then runs AddStock or EditStock off the UI thread. Continuations return to the
 * captured synchronization context to show messages, hide MainDialogHost and refresh the owning
 * StockMainPage, while the saving flag blocks repeated clicks during a request.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading.Tasks;
using Valnetia.Pages.Manage.Stock;
using Valnetia.Skin.Windows.Controls;
using Valnetia.SDK.Future;
using SeldaTro.Support;
using SeldaTro.Model.Vo;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Manage.Stock;
using Valnetia.ViewModels.Manage.Shipper;

namespace Valnetia.Pages.Manage.Shipper
{
    public partial class StockDetailDialog
    {
        private readonly StockMainPage stockMainPage;

        /// <summary>
        /// Set while a save is pending and cleared on a blank name, on a failed remote result, and
        /// whenever the dialog loads.
        /// </summary>
        private bool saving;

        public StockDetailDialog(StockMainPage stockMainPage)
        {
            this.InitializeComponent();
            this.stockMainPage = stockMainPage;
        }

        private void BtnSaveProduct_Click(object sender, RoutedEventArgs e)
        {
            // Ignores clicks while an earlier save is still running, so one press yields at most
            // one AddStock or EditStock call.
            if (saving)
            {
                return;
            }
            saving = true;
            StockDetailViewModel vm = this.DataContext as StockDetailViewModel;
            String id = vm.Id;
            String name = vm.Name;
            String description = vm.Description;
            // Enabled holds text such as the "1" set by PrepareAddShipper, which Convert.ToInt32
            // parses into the integer passed to the service.
            Int32 enabled = Convert.ToInt32(vm.Enabled);
            if (string.IsNullOrWhiteSpace(name))
            {
                Growl.Error("姓名不能为空");
                saving = false;
                return;
            }
            // ActionMode 0 is set only by PrepareAddShipper; any other value, such as the 1 from
            // PrepareEditShipper, takes the edit path and sends vm.Id.
            if (vm.ActionMode == 0)
            {
                // The service call runs on a thread-pool thread, and the continuation is scheduled
                // on the context captured here, so Growl, DialogHost and RefreshData run on the UI
                // thread.
                Task.Run(() => GBiz.StockService.AddStock(name, enabled, description)).ContinueWith(task =>
                {
                    if (task.IsCompleted)
                    {
                        var result = task.Result;
                        // Clearing the flag on failure lets the user correct the input and retry;
                        // after success it stays set until the next Loaded event.
                        if (!result.Flag)
                        {
                            UIHelper.HandleRemoteResult(result);
                            saving = false;
                            return;
                        }
                        Growl.Success("新增成功");
                        DialogHost.Hide("MainDialogHost");
                        stockMainPage.RefreshData();
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
            else
            {
                Task.Run(() => GBiz.StockService.EditStock(id, name, enabled, description)).ContinueWith(task =>
                {
                    if (task.IsCompleted)
                    {
                        var result = task.Result;
                        if (!result.Flag)
                        {
                            UIHelper.HandleRemoteResult(result);
                            saving = false;
                            return;
                        }
                        Growl.Success("修改成功 ");
                        DialogHost.Hide("MainDialogHost");
                        stockMainPage.RefreshData();
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Returns the fetch task itself, not the continuation that fills EnabledCollection.
        /// </summary>
        private Task<Dictionary<string, int>> LoadEnabledData()
        {
            StockDetailViewModel vm = this.DataContext as StockDetailViewModel;
            var task = Task.Run(() => GBiz.DataConstantService.GetEnableDictionary());
            task.ContinueWith(t =>
            {
                // Fills only an empty collection, so repeated Prepare calls on the same dialog add
                // no duplicates; each pair becomes one entry, e.g. a value of 1 becomes DataValue
                // "1".
                if (t.IsCompleted && vm.EnabledCollection.Count == 0)
                {
                    foreach (var kv in t.Result)
                    {
                        DataValueViewModel dv = new DataValueViewModel();
                        dv.DataName = kv.Key;
                        dv.DataValue = Convert.ToString(kv.Value);
                        vm.EnabledCollection.Add(dv);
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
            return task;
        }

        public void PrepareAddShipper()
        {
            TblTitle.Text = "新增仓库";
            StockDetailViewModel vm = this.DataContext as StockDetailViewModel;
            vm.Reset();
            vm.ActionMode = 0;
            // Selects "1" as the default once the options fetch has finished.
            LoadEnabledData().ContinueWith(task => { vm.Enabled = "1"; }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        public void PrepareEditShipper(String id)
        {
            TblTitle.Text = "编辑仓库";
            StockDetailViewModel vm = this.DataContext as StockDetailViewModel;
            vm.Reset();
            vm.ActionMode = 1;

            // The two fetches run in parallel, and the busy indicator stays up until both have
            // finished.
            var enabledDictTask = LoadEnabledData();
            var stockDetailTask = Task.Run(() => GBiz.StockService.GetStockDetail(id));
            BusyIndicator.Show();
            Task.WhenAll(enabledDictTask, stockDetailTask).ContinueWith(task =>
            {
                BusyIndicator.Hide();
                if (task.IsCompleted)
                {
                    var result = stockDetailTask.Result;

                    // On a failed result the fields keep the values left by Reset.
                    if (!result.Flag)
                    {
                        UIHelper.HandleRemoteResult(result);
                        return;
                    }

                    StockVo stockVo = result.Data;
                    vm.Id = stockVo.Id;
                    vm.Name = stockVo.Name;
                    vm.Description = stockVo.Description;
                    vm.Enabled = Convert.ToString(stockVo.Enabled);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void StockDetailDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Resets the save guard each time the dialog loads, which also frees it after a
            // successful save in an earlier use.
            saving = false;
            TxtName.Focus();
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
