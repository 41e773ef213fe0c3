/*
 * Edits one attendance staff member in a dialog opened from AttendanceStaffPage. The caller runs
 * PrepareEdit to reset the view model and set the staff Id. The Loaded handler then fetches the
 * department list and the staff detail on two work items and fills the form only after both have
 * returned. Saving checks the required fields, sends the edit from a worker thread, and on success
 * reloads the owning page and closes the dialog host. A nested DeptAddDialog lets the user add a
 * department, and RefreshDept merges newly listed departments into the combo box source.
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
    /// StaffEditDialog.xaml 的交互逻辑
    /// </summary>
    public partial class StaffEditDialog
    {
        private DeptAddDialog _deptAddDialog = null;
        private AttendanceStaffPage attendanceStaffPage;
        /// <summary>
        /// The UI thread sets saving and a worker thread clears it, which is why it is volatile.
        /// saveLock makes the check and the set a single step.
        /// </summary>
        private object saveLock = new object();
        private volatile bool saving = false;

        public StaffEditDialog(AttendanceStaffPage attendanceStaffPage)
        {
            InitializeComponent();
            this.attendanceStaffPage = attendanceStaffPage;
            // The status and gender options are bound once here and are not reloaded on later
            // shows.
            this.CboStatus.ItemsSource = DataConstantService.StatusDictionary;
            this.CboGender.ItemsSource = DataConstantService.GenderDictionary;
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            // The three required fields are checked in the order Name, DeptId, Id, and only the
            // first one that fails is reported.
            StaffDetailViewModel detailViewModel = this.DataContext as StaffDetailViewModel;
            if (string.IsNullOrWhiteSpace(detailViewModel.Name))
            {
                Growl.Error("员工名称不能为空");
                return;
            }
            if (string.IsNullOrWhiteSpace(detailViewModel.DeptId))
            {
                Growl.Error("部门不能为空");
                return;
            }
            if (string.IsNullOrWhiteSpace(detailViewModel.Id))
            {
                Growl.Error("员工ID不能为空");
                return;
            }
            // The flag is checked twice. A click that arrives while a save is in flight sees
            // saving as true and does nothing, so two quick clicks produce one Edit call.
            if (!this.saving)
            {
                lock (this.saveLock)
                {
                    if (!this.saving)
                    {
                        this.saving = true;
                        BusyIndicator.Show();
                        FutureUtils.QueueWorkItem(() =>
                        {
                            // The request is built from the view model on the worker thread.
                            StaffVo vo = new StaffVo();
                            vo.Id = detailViewModel.Id;
                            vo.Name = detailViewModel.Name;
                            vo.Phone = detailViewModel.Phone;
                            vo.Address = detailViewModel.Address;
                            vo.Gender = detailViewModel.Gender;
                            vo.DeptId = detailViewModel.DeptId;
                            vo.Status = detailViewModel.Status;
                            vo.Remark = detailViewModel.Remark;
                            BizVo rs = GBiz.AttendanceStaffService.Edit(vo);
                            this.Dispatcher.Invoke(() =>
                            {
                                BusyIndicator.Hide();
                            });
                            // The flag is cleared after the call whatever the result, so a failed
                            // save can be tried again.
                            this.saving = false;
                            if (!rs.Flag)
                            {
                                this.Dispatcher.Invoke(() =>
                                {
                                    return UIHelper.HandleRemoteResult(rs);
                                });
                            }
                            else
                            {
                                this.Dispatcher.Invoke(() =>
                                {
                                    // The owning page reloads from its first page, so the edit is
                                    // visible once the dialog closes.
                                    this.attendanceStaffPage.RefreshData();
                                    DialogHost.Hide("MainDialogHost");
                                    Growl.Success("修改成功");
                                });
                            }
                        });
                    }
                }
            }
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        /// <summary>
        /// Only the Id is carried over. The Loaded handler fetches every other field by this Id, so
        /// PrepareEdit must run before the dialog is shown.
        /// </summary>
        public void PrepareEdit(AttendStaffViewModel staffViewModel)
        {
            StaffDetailViewModel detailViewModel = this.DataContext as StaffDetailViewModel;
            detailViewModel.Reset();
            detailViewModel.Id = staffViewModel.Id;
        }

        private void StaffDetailDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The flag is reset on each load, so one left over from an earlier show cannot block
            // saving.
            this.saving = false;
            StaffDetailViewModel staffDetailViewModel = this.DataContext as StaffDetailViewModel;
            //先查询所有部门
            IWorkItemResult deptWir = FutureUtils.QueueWorkItem((state) =>
            {
                // The BizVo is returned as the work item's result, so the detail request below can
                // check its Flag.
                BizVo<List<DeptVo>> deptBizVo = GBiz.AttendanceDeptService.GetSimpleList(null);
                if (deptBizVo.Flag)
                {
                    List<DeptVo> deptVoList = deptBizVo.Data;
                    this.Dispatcher.Invoke(() =>
                    {
                        // The department list is replaced here, while RefreshDept only merges into
                        // it.
                        staffDetailViewModel.Depts.Clear();
                        if (deptVoList != null && deptVoList.Count > 0)
                        {
                            foreach (var deptVo in deptVoList)
                            {
                                DeptViewModel deptViewModel = new DeptViewModel();
                                deptViewModel.Id = deptVo.Id;
                                deptViewModel.Name = deptVo.Name;
                                staffDetailViewModel.Depts.Add(deptViewModel);
                            }
                        }
                    });
                }
                return deptBizVo;
            });
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<StaffVo> bizVo = GBiz.AttendanceStaffService.GetStaffDetail(staffDetailViewModel.Id);
                // GetResult blocks this worker until the department item has finished. That item's
                // Dispatcher.Invoke is synchronous, so Depts is already filled when the staff
                // detail is applied, and the department match below can succeed.
                BizVo<List<DeptVo>> deptBizVo = deptWir.GetResult() as BizVo<List<DeptVo>>;
                this.Dispatcher.Invoke(new System.Action(() =>
                {
                    BusyIndicator.Hide();
                }));
                // A failed staff lookup is reported first. A department failure is reported only
                // if the staff lookup succeeded, and in both cases the form is left unfilled.
                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        return UIHelper.HandleRemoteResult(bizVo);
                    });
                }
                else if (!deptBizVo.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        return UIHelper.HandleRemoteResult(deptBizVo);
                    });
                }
                else
                {
                    StaffVo staffVo = bizVo.Data;
                    this.Dispatcher.Invoke(() =>
                    {
                        staffDetailViewModel.Id = staffVo.Id;
                        staffDetailViewModel.Name = staffVo.Name;
                        staffDetailViewModel.Phone = staffVo.Phone;
                        staffDetailViewModel.Gender = staffVo.Gender;
                        staffDetailViewModel.Address = staffVo.Address;
                        staffDetailViewModel.Status = staffVo.Status ?? default(int);
                        staffDetailViewModel.Remark = staffVo.Remark;
                        // DeptId is set only when the staff member's department appears in the
                        // fetched list. Otherwise this handler leaves DeptId untouched.
                        DeptViewModel deptViewModel = staffDetailViewModel.Depts.FirstOrDefault<DeptViewModel>((x) => (x.Id == staffVo.DeptId));
                        if (deptViewModel != null)
                        {
                            staffDetailViewModel.DeptId = deptViewModel.Id;
                        }
                    });
                }
            });
        }

        private void BtnDept_Click(object sender, RoutedEventArgs e)
        {
            if (this._deptAddDialog == null)
            {
                this._deptAddDialog = new DeptAddDialog(this);
            }
            // PrepareAdd resets the reused department dialog before each show.
            this._deptAddDialog.PrepareAdd();
            DialogHost.Show(this._deptAddDialog);
        }

        /// <summary>
        /// Adds only departments whose Id is not yet in Depts, so existing entries stay in place.
        /// Departments missing from the new list are not removed, and a failed request changes
        /// nothing.
        /// </summary>
        public void RefreshDept()
        {
            StaffDetailViewModel staffDetailViewModel = this.DataContext as StaffDetailViewModel;
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<DeptVo>> deptBizVo = GBiz.AttendanceDeptService.GetSimpleList(null);
                if (deptBizVo.Flag)
                {
                    List<DeptVo> deptVoList = deptBizVo.Data;
                    this.Dispatcher.Invoke(() =>
                    {
                        if (deptVoList != null && deptVoList.Count > 0)
                        {
                            foreach (var deptVo in deptVoList)
                            {
                                // For example, if Depts holds A and B and the service returns A, B
                                // and C, only C is added.
                                if (!staffDetailViewModel.Depts.Any((x) => (x.Id == deptVo.Id)))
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
