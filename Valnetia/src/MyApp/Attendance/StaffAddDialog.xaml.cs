/*
 * Adds a staff member. On load, it fetches departments into the view model's Depts collection for
 * the dropdown and preselects the first one. Save requires a name and a department, calls the
 * staff service's Add on a worker thread, and on success reloads the staff page. The department
 * button opens a cached DeptAddDialog owned by this dialog; after a department is added, that
 * dialog calls RefreshDept, which adds only departments missing from the dropdown. The saveLock
 * and saving pair keep one add in flight at a time.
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
using Valnetia.ViewModels.MyApp.Attendance;

namespace Valnetia.Pages.MyApp.Attendance
{
    /// <summary>
    /// 员工新增界面
    /// </summary>
    public partial class StaffAddDialog : Border
    {
        /// <summary>
        /// Created on the first click of the department button and reused afterwards; this dialog
        /// is its owner, so a successful add there calls RefreshDept here.
        /// </summary>
        private DeptAddDialog _deptAddDialog; // 用于调用新增部门的界面
        /// <summary>
        /// Its RefreshData is called after a staff member is saved, so the list shows the new
        /// entry.
        /// </summary>
        private AttendanceStaffPage attendanceStaffPage; // 点击保存的时候需要回传
        /// <summary>
        /// Guards the check-and-set of saving against two clicks at once.
        /// </summary>
        private object saveLock = new object();
        /// <summary>
        /// True from the moment an add is queued until the service replies; also reset on every
        /// load.
        /// </summary>
        private bool saving;

        public StaffAddDialog(AttendanceStaffPage attendanceStaffPage)
        {
            InitializeComponent();
            this.attendanceStaffPage = attendanceStaffPage;
            CboStatus.ItemsSource = DataConstantService.StatusDictionary;
            CboGender.ItemsSource = DataConstantService.GenderDictionary;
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
        /// Only name and department are required; phone, address, gender, status and remark are
        /// sent as entered.
        /// </summary>
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            StaffDetailViewModel staffDetailViewModel = DataContext as StaffDetailViewModel;
            if (string.IsNullOrWhiteSpace(staffDetailViewModel.Name))
            {
                Growl.Error("员工名称不能为空");
                saving = false;
                return;
            }
            // DeptId can be empty when the department list came back empty, because the first
            // department is preselected only when one exists.
            if (string.IsNullOrWhiteSpace(staffDetailViewModel.DeptId))
            {
                Growl.Error("分组不能为空");
                saving = false;
                return;
            }
            // 非阻塞
            if (!saving)
            {
                // 防止重入
                lock (saveLock)
                {
                    // Rechecked under the lock so that only one click starts a save.
                    if (!saving)
                    {
                        // Set before queueing, so clicks are ignored until the worker clears it.
                        saving = true;
                        BusyIndicator.Show();
                        FutureUtils.QueueWorkItem(() =>
                        {
                            // Values are read from the view model when the work item runs, on the
                            // worker thread.
                            StaffVo staffVo = new StaffVo();
                            staffVo.Name = staffDetailViewModel.Name;
                            staffVo.Phone = staffDetailViewModel.Phone;
                            staffVo.Address = staffDetailViewModel.Address;
                            staffVo.Gender = staffDetailViewModel.Gender;
                            staffVo.DeptId = staffDetailViewModel.DeptId;
                            staffVo.Status = staffDetailViewModel.Status;
                            staffVo.Remark = staffDetailViewModel.Remark;
                            BizVo bizVo = GBiz.AttendanceStaffService.Add(staffVo);
                            Dispatcher.Invoke(() => BusyIndicator.Hide());
                            // Cleared on both outcomes so the user can retry after a failure.
                            saving = false;
                            if (!bizVo.Flag)
                            {
                                // On failure the result goes to UIHelper on the UI thread, and the
                                // dialog stays open.
                                Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                                return;
                            }
                            // 数据请求成功需要恢复UI上的状态等
                            Dispatcher.Invoke(() =>
                            {
                                // Runs only after a successful add, on the UI thread, before the
                                // dialog closes.
                                attendanceStaffPage.RefreshData();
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
            StaffDetailViewModel staffDetailViewModel = DataContext as StaffDetailViewModel;
            // Reset clears fields from the previous add, since the same dialog instance can be
            // shown again.
            staffDetailViewModel.Reset();
        }

        private void StaffDetailDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Clears the save guard each time the dialog appears, so a reopened dialog can save.
            saving = false;
            StaffDetailViewModel staffDetailViewModel = DataContext as StaffDetailViewModel;
            BusyIndicator.Show();
            // 获取部门下拉的数据【start】
            FutureUtils.QueueWorkItem(() =>
            {
                // The department list is fetched on a worker thread while the busy indicator
                // shows.
                BizVo<List<DeptVo>> bizVo = GBiz.AttendanceDeptService.GetSimpleList(null);
                Dispatcher.Invoke(() => BusyIndicator.Hide());
                // On failure Depts is left as it was, not cleared.
                if (!bizVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                    return;
                }
                // 数据请求成功需要恢复UI上的状态等
                List<DeptVo> list = bizVo.Data;
                Dispatcher.Invoke(() =>
                {
                    // Cleared before refilling, so reopening the dialog does not add the same
                    // departments twice.
                    staffDetailViewModel.Depts.Clear();
                    // With at least one department, each one becomes an entry and DeptId is set to
                    // the first entry's Id; an empty or null list leaves Depts empty and DeptId
                    // unchanged.
                    if (list != null && list.Count > 0)
                    {
                        foreach (DeptVo deptVo in list)
                        {
                            DeptViewModel deptViewModel = new DeptViewModel();
                            deptViewModel.Id = deptVo.Id;
                            deptViewModel.Name = deptVo.Name;
                            staffDetailViewModel.Depts.Add(deptViewModel);
                        }
                        // 默认选中第一个，防止下拉的时候送了空的部门id
                        staffDetailViewModel.DeptId = staffDetailViewModel.Depts.FirstOrDefault().Id;
                    }
                });
            });
            // 获取部门下拉的数据【end】
            TxtName.Focus();
        }

        /// <summary>
        /// 调用新增部门的界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnDept_Click(object sender, RoutedEventArgs e)
        {
            // Built on first use only; later clicks reset the same instance with PrepareAdd and
            // show it again.
            if (_deptAddDialog == null)
            {
                _deptAddDialog = new DeptAddDialog(this);
            }
            // ViewModel 填充
            _deptAddDialog.PrepareAdd();
            // 调用新增部门的界面
            DialogHost.Show(_deptAddDialog);
        }

        /// <summary>
        /// Reloads departments after one is added from this dialog. It shows no busy indicator,
        /// does nothing if the call fails, and leaves the current DeptId selection alone.
        /// </summary>
        public void RefreshDept()
        {
            StaffDetailViewModel staffDetailViewModel = DataContext as StaffDetailViewModel;
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<DeptVo>> bizVo = GBiz.AttendanceDeptService.GetSimpleList(null);
                if (bizVo.Flag)
                {
                    List<DeptVo> list = bizVo.Data;
                    Dispatcher.Invoke(() =>
                    {
                        if (list != null && list.Count > 0)
                        {
                            foreach (DeptVo deptVo in list)
                            {
                                // Merges by Id rather than clearing. For example, if Depts holds A
                                // and B and the service returns A, B and C, only C is appended, so
                                // the existing entries and the selection stay in place.
                                if (!staffDetailViewModel.Depts.Any(x=>x.Id == deptVo.Id))
                                {
                                    DeptViewModel deptViewModel = new DeptViewModel();
                                    deptViewModel.Id = deptVo.Id;
                                    deptViewModel.Name = deptVo.Name;
                                    staffDetailViewModel.Depts.Add(deptViewModel);
                                }
                            }
                        }
                    });
                }
            });
        }
    }
}
