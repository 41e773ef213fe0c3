/*
 * Add/edit dialog for one farmer, backed by a FarmerDetailViewModel as DataContext. The caller
 * first calls PrepareAddFarmer or PrepareEditFarmer, which set the title, clear the view model and
 * pick ActionMode; edit mode also fetches the farmer remotely and copies its fields into the view
 * model. Saving copies the view model into a new FarmerVo, validates it locally, then calls
 * AddFarmer or EditFarmer on a worker thread and, on success, closes the shared dialog host and
 * refreshes the owning main page. A saving flag blocks repeated clicks while a request is pending.
 */
using System.Windows;
using SeldaTro.Model.Entity;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Manage.Farmer;

namespace Valnetia.Pages.Manage.Farmer
{
    /// <summary>
    /// FarmerDetailDialog.xaml 的交互逻辑
    /// </summary>
    public partial class FarmerDetailDialog
    {
        /// <summary>
        /// Owning page, refreshed after a successful add or edit.
        /// </summary>
        private readonly FarmerMainPage farmerMainPage;

        public FarmerDetailDialog(FarmerMainPage farmerMainPage)
        {
            InitializeComponent();
            this.farmerMainPage = farmerMainPage;
        }

        /// <summary>
        /// Runs each time the dialog is loaded; clearing saving here is what re-enables saving
        /// after an earlier successful save, whose continuation leaves the flag set.
        /// </summary>
        private void FarmerDetailDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            saving = false;
            TxtName.Focus();
        }

        /// <summary>
        /// [新增 - 准备构造]
        /// </summary>
        public void PrepareAddFarmer()
        {
            TblTitle.Text = "新增农户";

            var farmerDetailViewModel = DataContext as FarmerDetailViewModel;
            // Reset clears whatever a previous add or edit left in the shared view model before
            // the mode is set.
            farmerDetailViewModel.Reset();
            farmerDetailViewModel.ActionMode = 0; // 新增
        }

        /// <summary>
        /// [编辑 - 准备构造]
        /// </summary>
        public void PrepareEditFarmer(string id)
        {
            TblTitle.Text = "编辑农户";

            var farmerDetailViewModel = DataContext as FarmerDetailViewModel;
            farmerDetailViewModel.Reset();
            // The fields are filled asynchronously, so until the fetch finishes the dialog shows
            // the reset values while the busy indicator is shown.
            farmerDetailViewModel.ActionMode = 1; // 编辑

            // 调用远程 获取农户详情
            var farmerDetailTask = System.Threading.Tasks.Task.Run(() =>
            {
                // 远程调用
                return GBiz.FarmerService.GetFarmerDetail(id);
            });
            BusyIndicator.Show();
            // 代码执行完成后进行异常和UI处理
            farmerDetailTask.ContinueWith(task =>
            {
                // Hidden before the result is examined, so it goes away whether the fetch reports
                // failure or success.
                BusyIndicator.Hide();
                if (task.IsCompleted)
                {
                    // 获取结果
                    BizVo<FarmerVo> result = farmerDetailTask.Result;
                    if (!result.Flag)
                    {
                        // 检验是否被使用并显示
                        UIHelper.HandleRemoteResult(result);
                        return;
                    }
                    // 反映到界面
                    var farmerVo = result.Data;
                    // Id is copied too, so a later save in edit mode sends the loaded farmer's key
                    // to EditFarmer.
                    farmerDetailViewModel.Id = farmerVo.Id;
                    farmerDetailViewModel.Name = farmerVo.Name;
                    farmerDetailViewModel.Phone = farmerVo.Phone;
                    farmerDetailViewModel.Description = farmerVo.Description;
                }
            }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// [保存]
        /// </summary>
        private bool saving;
        /// <summary>
        /// Guard against double submission: the flag is set before validation, cleared on each
        /// validation failure and on a failed remote result, but not on success, where the dialog
        /// closes instead.
        /// </summary>
        private void BtnSaveFarmer_Click(object sender, RoutedEventArgs e)
        {
            if (saving)
            {
                return;
            }
            saving = true;

            // 获取参数
            var farmerDetailViewModel = DataContext as FarmerDetailViewModel;
            // A separate FarmerVo is built on the UI thread, and the worker lambdas below read
            // only this copy, not the bound view model.
            FarmerVo newFarmerVo = new FarmerVo();
            newFarmerVo.Id = farmerDetailViewModel.Id;
            newFarmerVo.Name = farmerDetailViewModel.Name;
            newFarmerVo.Description = farmerDetailViewModel.Description;
            newFarmerVo.Phone = farmerDetailViewModel.Phone;

            // 验证参数 如果失败则给出提示
            if (string.IsNullOrWhiteSpace(newFarmerVo.Name))
            {
                Growl.Error("姓名不能为空");
                saving = false;
                return;
            }

            // A blank phone is rejected here, so CheckPhone only ever sees non-blank input.
            if (string.IsNullOrWhiteSpace(newFarmerVo.Phone))
            {
                Growl.Error("电话不能为空");
                saving = false;
                return;
            }
            if (!CheckUtils.CheckPhone(newFarmerVo.Phone))
            {
                Growl.Error("联系电话格式不正确");
                saving = false;
                return;
            }

            // 执行异步任务
            BusyIndicator.Show();

            // ActionMode 0 means add; any other value takes the edit path, which relies on the Id
            // loaded by PrepareEditFarmer.
            if (farmerDetailViewModel.ActionMode == 0)
            {
                var task = System.Threading.Tasks.Task.Run(() =>
                {
                    // 执行保存
                    return GBiz.FarmerService.AddFarmer(newFarmerVo);
                });
                task.ContinueWith(t =>
                {
                    BusyIndicator.Hide();
                    if (t.IsCompleted)
                    {
                        // 获取结果
                        BizVo result = t.Result;
                        // 执行判断
                        if (!result.Flag)
                        {
                            // 检验是否被使用并显示
                            UIHelper.HandleRemoteResult(result);
                            // Clearing the flag on failure lets the user correct the input and
                            // retry while the dialog stays open.
                            saving = false;
                            return;
                        }
                        // 关闭会话
                        DialogHost.Hide("MainDialogHost");
                        // 处理成功后通知界面更新（※通知机制）
                        Growl.Success("新增成功");
                        // Refreshing lets the main page reload its list after the add.
                        farmerMainPage.RefreshData();
                    }
                }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
            }
            else
            {
                // 执行异步任务
                var task = System.Threading.Tasks.Task.Run(() =>
                {
                    // 远程调用
                    return GBiz.FarmerService.EditFarmer(newFarmerVo);
                });
                task.ContinueWith(t =>
                {
                    BusyIndicator.Hide();
                    if (t.IsCompleted)
                    {
                        // 获取结果
                        BizVo result = t.Result;
                        // 验证结果
                        if (!result.Flag)
                        {
                            // 检验是否被使用并显示
                            UIHelper.HandleRemoteResult(result);
                            saving = false;
                            return;
                        }
                        // 关闭会话
                        DialogHost.Hide("MainDialogHost");
                        // 处理成功后通知界面更新（※通知机制）
                        Growl.Success("修改成功");
                        farmerMainPage.RefreshData();
                    }
                }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// [关闭农户详情 - 取消关闭]
        /// </summary>
        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            // Closes without saving; the view model keeps its values until the next Prepare call
            // resets them.
            DialogHost.Hide("MainDialogHost");
        }
    }
}
