/*
 * Collects a new department's name, three salary amounts, status and remark, checks them, and
 * sends them to the attendance department service on a worker thread. Callers run PrepareAdd
 * before showing the dialog so the DeptDetailViewModel in DataContext starts blank. On a
 * successful save, the owner that opened the dialog is told to reload, and the main dialog host is
 * hidden. The saveLock and saving pair stop a second click from queueing another add while one is
 * still running.
 */
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Service;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.SDK.Extension;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Attendance;

namespace Valnetia.Pages.MyApp.Attendance
{
    /// <summary>
    /// 部门新增界面
    /// </summary>
    public partial class DeptAddDialog : Border
    {
        //用于保存部门的时候，调用own的刷新数据
        private object own;
        private string deptId;
        /// <summary>
        /// Guards the check-and-set of saving, so two clicks cannot both start a save.
        /// </summary>
        private object saveLock = new object();
        /// <summary>
        /// True from the moment a save is queued until the remote call returns, whether it
        /// succeeded or failed.
        /// </summary>
        private bool saving;

        /// <summary>
        /// The owner is kept untyped; BtnSave_Click checks it against three page and dialog types
        /// and refreshes nothing for any other type.
        /// </summary>
        public DeptAddDialog(object own)
        {
            InitializeComponent();
            this.own = own;
            // 状态
            CboStatus.ItemsSource = DataConstantService.StatusDictionary;
        }

        /// <summary>
        /// 取消，按取消时调用的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        /// <summary>
        /// Checks run in order: name, then all-time, part-time and early salary. The first failure
        /// shows an error toast and returns before saving is touched.
        /// </summary>
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            DeptDetailViewModel deptDetailViewModel = DataContext as DeptDetailViewModel;
            if (string.IsNullOrWhiteSpace(deptDetailViewModel.Name))
            {
                Growl.Error("部门名称不能为空");
                return;
            }
            // Blank salary text passes this check and is later converted with ToDecimal.
            if (!NumberUtils.IsNumericWithBlank(deptDetailViewModel.AllTimeSalary))
            {
                Growl.Error("预全工薪资数据格式不正确");
                return;
            }
            if (!NumberUtils.IsNumericWithBlank(deptDetailViewModel.PartTimeSalary))
            {
                Growl.Error("半工薪资数据格式不正确");
                return;
            }
            if (!NumberUtils.IsNumericWithBlank(deptDetailViewModel.EarlyTimeSalary))
            {
                Growl.Error("早工薪资数据格式不正确");
                return;
            }
            // 非阻塞
            if (!saving)
            {
                // 防止重入
                lock (saveLock)
                {
                    // Checked again inside the lock: a click that passed the outer test while
                    // another click was setting the flag sees true here and does nothing.
                    if (!saving)
                    {
                        // Set before queueing, so further clicks are ignored until the worker
                        // clears it.
                        saving = true;
                        BusyIndicator.Show();
                        // The view model's properties are read when the work item runs, not at the
                        // moment of the click.
                        FutureUtils.QueueWorkItem(() =>
                        {
                            DeptVo deptVo = new DeptVo();
                            deptVo.Name = deptDetailViewModel.Name;
                            deptVo.EarlyTimeSalary = deptDetailViewModel.EarlyTimeSalary.ToDecimal();
                            deptVo.PartTimeSalary = deptDetailViewModel.PartTimeSalary.ToDecimal();
                            deptVo.AllTimeSalary = deptDetailViewModel.AllTimeSalary.ToDecimal();
                            deptVo.Status = deptDetailViewModel.Status;
                            deptVo.Remark = deptDetailViewModel.Remark;
                            BizVo bizVo = GBiz.AttendanceDeptService.Add(deptVo);
                            // This runs on the worker thread, so the busy indicator is hidden
                            // through the Dispatcher.
                            Dispatcher.Invoke(() => BusyIndicator.Hide());
                            // Cleared on both success and failure, so the user can retry after an
                            // error.
                            saving = false;
                            if (!bizVo.Flag)
                            {
                                // On failure the remote result goes to UIHelper on the UI thread,
                                // and the dialog stays open with the user's input.
                                Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                                return;
                            }
                            // 数据请求成功需要恢复UI上的状态等
                            Dispatcher.Invoke(() =>
                            {
                                // The department page reloads its list; either staff dialog
                                // instead merges the new department into its dropdown.
                                if (own is AttendanceDeptPage deptPage) // 调用部门界面
                                {
                                    deptPage.RefreshData();
                                }else if (own is StaffAddDialog staffAddDialog) // 调用 员工界面
                                {
                                    staffAddDialog.RefreshDept();
                                }else if (own is StaffEditDialog staffEditDialog)
                                {
                                    staffEditDialog.RefreshDept();
                                }
                                DialogHost.Hide("MainDialogHost");
                                Growl.Success("新增成功");
                            });
                        });
                    }
                }
            }
        }

        /// <summary>
        /// 关闭按钮对应的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        /// <summary>
        /// 在点击该界面的新增按钮之前先调用该方法来填充数据
        /// </summary>
        public void PrepareAdd()
        {
            // Reset clears values left from an earlier add, because callers such as StaffAddDialog
            // keep one instance and reuse it.
            DeptDetailViewModel deptDetailViewModel = DataContext as DeptDetailViewModel;
            deptDetailViewModel.Reset();
        }

        private void DeptDetailDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Puts the cursor in the name box whenever the dialog is loaded.
            TxtName.Focus();
        }
    }
}
