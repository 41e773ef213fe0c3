/*
 * Code-behind for a dialog that adds or edits a department record. A caller first runs PrepareAdd
 * or PrepareEdit to set the title and reset the DeptDetailViewModel held in DataContext. On
 * Loaded, a present Id triggers a background fetch of the department, whose values are copied into
 * the view model on the UI thread. Save checks the name and three salary strings, then a
 * lock-guarded saving flag lets one request through. That request builds a DeptVo off the UI
 * thread and calls Add or Edit depending on whether the view model has an Id. On success it
 * refreshes the owning view, closes the dialog and shows a success message.
 */
using System.Windows;
using SeldaTro.Model.Vo;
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
    /// DeptDetailDialog.xaml 的交互逻辑
    /// </summary>
    public partial class DeptDetailDialog
    {
        /// <summary>
        /// After a successful save, the runtime type of this object decides which view is asked to
        /// reload its department data.
        /// </summary>
        private object own = null;
        private string deptId = null;

        //是否正在保存表示
        private readonly object saveLock = new object();
        /// <summary>
        /// Set true just before a save is queued and cleared by the worker once the service call
        /// returns, so clicks during a pending request do nothing.
        /// </summary>
        private bool saving = false;

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide(Constant.DialogHostName.MainDialogHost);
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            // The handler requires DataContext to be a DeptDetailViewModel, because every check
            // below reads it directly.
            var deptDetailViewModel = this.DataContext as DeptDetailViewModel;
            if (string.IsNullOrWhiteSpace(deptDetailViewModel.Name))
            {
                Growl.Error("部门名称不能为空");
                return;
            }

            // The checks run in a fixed order and each returns early, so only the first bad field
            // is reported. Here that means the name, then the full-time salary, then part-time,
            // then early.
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

            // This is a double-checked flag. The outer test skips the lock when a save is already
            // running, and the inner test makes sure only one caller inside the lock sets saving
            // to true.
            if (!saving)
            {
                lock (saveLock)
                {
                    if (!saving)
                    {
                        saving = true;
                        // A blank or whitespace Id means the record is new and goes to Add. Any
                        // other Id takes the Edit branch, which differs only in also sending the
                        // Id.
                        if (string.IsNullOrWhiteSpace(deptDetailViewModel.Id))
                        {

                            BusyIndicator.Show();
                            // The service call runs as a queued work item. Because of that, every
                            // touch of UI elements in the lambda goes through Dispatcher.Invoke.
                            FutureUtils.QueueWorkItem(() =>
                            {
                                DeptVo representDeptVo = new DeptVo();
                                representDeptVo.Name = deptDetailViewModel.Name;
                                // The view model keeps salaries as text for the text boxes, and
                                // they are converted to decimals only when the DeptVo is built.
                                representDeptVo.EarlyTimeSalary = deptDetailViewModel.EarlyTimeSalary.ToDecimal();
                                representDeptVo.PartTimeSalary = deptDetailViewModel.PartTimeSalary.ToDecimal();
                                representDeptVo.AllTimeSalary = deptDetailViewModel.AllTimeSalary.ToDecimal();
                                representDeptVo.Status = deptDetailViewModel.Status;
                                representDeptVo.Remark = deptDetailViewModel.Remark;

                                var bizVo = GBiz.AttendanceDeptService.Add(representDeptVo);
                                // The busy indicator is hidden whatever the outcome, before the
                                // result is checked.
                                this.Dispatcher.Invoke(() =>
                                {
                                    BusyIndicator.Hide();
                                });
                                // The flag is cleared before the result is checked, so a rejected
                                // save can be retried with the same dialog still open.
                                saving = false;
                                // If Flag is false, the remote result is passed to the UI helper
                                // for display and the dialog stays open with the user's input
                                // intact.
                                if (!bizVo.Flag)
                                {
                                    this.Dispatcher.Invoke(() =>
                                    {
                                        UIHelper.HandleRemoteResult(bizVo);
                                    });
                                    saving = false;
                                    return;
                                }

                                this.Dispatcher.Invoke(() =>
                                {
                                    // Only the first matching owner type is refreshed. For any
                                    // other owner, including null, the dialog just closes.
                                    if (own is AttendanceDeptPage page)
                                    {
                                        page.RefreshData();
                                    }
                                    else if (own is StaffAddDialog staffAddDialog)
                                    {
                                        staffAddDialog.RefreshDept();
                                    }
                                    else if (own is StaffEditDialog staffEditDialog)
                                    {
                                        staffEditDialog.RefreshDept();
                                    }
                                    // The dialog is hidden first, and then the success message is
                                    // shown.
                                    DialogHost.Hide(Constant.DialogHostName.MainDialogHost);
                                    Growl.Success("新增成功");
                                });
                            });
                        }
                        else
                        {
                            BusyIndicator.Show();
                            FutureUtils.QueueWorkItem(() =>
                            {
                                DeptVo representDeptVo = new DeptVo();
                                // Copying the Id tells Edit which existing department to
                                // overwrite.
                                representDeptVo.Id = deptDetailViewModel.Id;
                                representDeptVo.Name = deptDetailViewModel.Name;
                                representDeptVo.EarlyTimeSalary = deptDetailViewModel.EarlyTimeSalary.ToDecimal();
                                representDeptVo.PartTimeSalary = deptDetailViewModel.PartTimeSalary.ToDecimal();
                                representDeptVo.AllTimeSalary = deptDetailViewModel.AllTimeSalary.ToDecimal();
                                representDeptVo.Status = deptDetailViewModel.Status;
                                representDeptVo.Remark = deptDetailViewModel.Remark;

                                var bizVo = GBiz.AttendanceDeptService.Edit(representDeptVo);
                                this.Dispatcher.Invoke(() =>
                                {
                                    BusyIndicator.Hide();
                                });
                                saving = false;
                                if (!bizVo.Flag)
                                {
                                    this.Dispatcher.Invoke(() =>
                                    {
                                        UIHelper.HandleRemoteResult(bizVo);
                                    });
                                    saving = false;
                                    return;
                                }

                                this.Dispatcher.Invoke(() =>
                                {
                                    if (own is AttendanceDeptPage page)
                                    {
                                        page.RefreshData();
                                    }
                                    else if(own is StaffAddDialog staffAddDialog)
                                    {
                                        staffAddDialog.RefreshDept();
                                    }
                                    else if (own is StaffEditDialog staffEditDialog)
                                    {
                                        staffEditDialog.RefreshDept();
                                    }
                                    DialogHost.Hide(Constant.DialogHostName.MainDialogHost);
                                    Growl.Success("修改成功");
                                });
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Like Cancel, closing only hides the shared main dialog host and discards unsaved input.
        /// </summary>
        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide(Constant.DialogHostName.MainDialogHost);
        }

        /// <summary>
        /// The view model is reset so that no values remain from an earlier opening. Loaded then
        /// fetches details only when an Id is present.
        /// </summary>
        public void PrepareAdd()
        {
            var deptDetailViewModel = this.DataContext as DeptDetailViewModel;
            this.TblTitle.Text = "新增部门";
            deptDetailViewModel.Reset();
        }

        /// <summary>
        /// Only the Id is taken from the list item. All other fields are reloaded from the service
        /// in the Loaded handler.
        /// </summary>
        public void PrepareEdit(DeptViewModel deptViewModel)
        {
            this.TblTitle.Text = "编辑部门";
            var deptDetailViewModel = this.DataContext as DeptDetailViewModel;
            deptDetailViewModel.Reset();
            deptDetailViewModel.Id = deptViewModel.Id;
        }

        private void DeptDetailDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The flag is reset on every load, so a dialog instance that is shown again can save
            // even if an earlier request was interrupted.
            this.saving = false;
            var deptDetailViewModel = this.DataContext as DeptDetailViewModel;
            if (!string.IsNullOrWhiteSpace(deptDetailViewModel.Id))
            {
                // The Id is captured in a local variable so the background fetch uses the value
                // seen at load time.
                var _deptId = deptDetailViewModel.Id;
                BusyIndicator.Show();
                FutureUtils.QueueWorkItem(() =>
                {
                    var bizVo = GBiz.AttendanceDeptService.GetDeptDetail(_deptId);
                    this.Dispatcher.Invoke(() =>
                    {
                        BusyIndicator.Hide();
                    });
                    if (!bizVo.Flag)
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            UIHelper.HandleRemoteResult(bizVo);
                        });
                        return;
                    }
                    // Data is read only after the Flag check has passed.
                    var deptVo = bizVo.Data;
                    this.Dispatcher.Invoke(() =>
                    {
                        deptDetailViewModel.Id = deptVo.Id;
                        deptDetailViewModel.Name = deptVo.Name;
                        // Decimal values are turned back into strings for binding. A null Status
                        // becomes the type's default value.
                        deptDetailViewModel.EarlyTimeSalary = deptVo.EarlyTimeSalary.ToStr();
                        deptDetailViewModel.PartTimeSalary = deptVo.PartTimeSalary.ToStr();
                        deptDetailViewModel.AllTimeSalary = deptVo.AllTimeSalary.ToStr();
                        deptDetailViewModel.Status = deptVo.Status.GetValueOrDefault();
                        deptDetailViewModel.Remark = deptVo.Remark;
                        // Focus moves to the name box only after the fields have been filled.
                        this.TxtName.Focus();
                    });
                });
            }
            else
            {
                // A new department has nothing to fetch, so the name box gets focus right away.
                this.TxtName.Focus();
            }
        }
    }
}
