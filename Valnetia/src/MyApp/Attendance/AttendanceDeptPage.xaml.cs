/*
 * Shows a paged list of attendance departments and lets the user search, page, add, edit, delete
 * and view a department's staff. RefreshData starts again at page 1 and replaces the list, while
 * scrolling to the bottom of the grid calls RefreshPageData to append the next page. Both read the
 * keyword and page size from the page's AttendanceDeptViewModel DataContext. Each remote call runs
 * on a FutureUtils worker and hands its result back through Dispatcher.Invoke, because the Depts
 * collection and the dialogs belong to the UI thread. The add, edit, delete and staff dialogs are
 * created on first use, receive this page, and are reused on later clicks.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Helper;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Attendance;

namespace Valnetia.Pages.MyApp.Attendance
{
    /// <summary>
    /// AttendanceDeptPage.xaml 的交互逻辑
    /// </summary>
    public partial class AttendanceDeptPage
    {
        /// <summary>
        /// The button handlers create these dialogs lazily and keep them for the page's lifetime,
        /// so each show must prepare their content again.
        /// </summary>
        private DeptAddDialog _deptAddDialog;
        private DeptEditDialog _deptEditDialog;
        private DeptDeleteDialog deptDeleteDialog;
        private AttendanceDeptStaffDialog _attendanceDeptStaffDialog;
        /// <summary>
        /// Only the scroll handler reads this flag; while it is false, reaching the bottom appends
        /// nothing.
        /// </summary>
        private bool canRefreshPage = true;
        /// <summary>
        /// GetDataGridScrollViewer fills this cache after its first successful lookup.
        /// </summary>
        private ScrollViewer dataGridScrollViewer = null;

        public AttendanceDeptPage()
        {
            InitializeComponent();
        }

        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            this.RefreshData();
        }

        /// <summary>
        /// Loading the page runs the first search, so the grid fills without a click.
        /// </summary>
        private void AttendanceDeptPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            this.RefreshData();
        }

        public void RefreshData()
        {
            // The keyword, page index and page size are read here on the UI thread and captured as
            // locals, so the worker never touches the view model.
            AttendanceDeptViewModel attendanceDeptViewModel = this.DataContext as AttendanceDeptViewModel;
            String keyword = attendanceDeptViewModel.Keyword;
            // Every full refresh resets paging, so later bottom scrolls continue from page 2.
            int pageIndex = attendanceDeptViewModel.PageIndex = 1;
            int pageSize = attendanceDeptViewModel.PageSize;
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<DeptVo>> bizVo = GBiz.AttendanceDeptService.GetAllByPage(keyword, pageIndex, pageSize);
                // The indicator is hidden before the result is checked, so it closes on both the
                // failure path and the success path.
                this.Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });
                // On failure the result goes to UIHelper on the UI thread, and the current rows
                // stay as they were.
                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        return UIHelper.HandleRemoteResult(bizVo);
                    });
                    return;
                }
                List<DeptVo> dataList = bizVo.Data;
                this.Dispatcher.Invoke(() =>
                {
                    // The list is cleared even when the page is empty, so a search with no matches
                    // shows an empty grid instead of stale rows.
                    attendanceDeptViewModel.Depts.Clear();
                    if (dataList != null && dataList.Count > 0)
                    {
                        foreach (DeptVo entity in dataList)
                        {
                            DeptViewModel deptViewModel = new DeptViewModel();
                            deptViewModel.Id = entity.Id;
                            deptViewModel.Name = entity.Name;
                            deptViewModel.StaffCount = entity.StaffCount;
                            // A null Status becomes 0.
                            deptViewModel.Status = entity.Status ?? default(int);
                            deptViewModel.AllTimeSalary = entity.AllTimeSalary;
                            deptViewModel.PartTimeSalary = entity.PartTimeSalary;
                            deptViewModel.EarlyTimeSalary = entity.EarlyTimeSalary;
                            deptViewModel.AddTime = entity.AddTime;
                            attendanceDeptViewModel.Depts.Add(deptViewModel);
                        }
                        // The grid scrolls to the top only when rows came back, so a new search
                        // starts at its first row.
                        this.GetDataGridScrollViewer().ScrollToTop();
                    }
                });
            });
        }

        /// <summary>
        /// Finds the first ScrollViewer inside DgDepts and caches it. If none is found yet, null is
        /// cached and the lookup is tried again on the next call.
        /// </summary>
        private ScrollViewer GetDataGridScrollViewer()
        {
            if (this.dataGridScrollViewer == null)
            {
                this.dataGridScrollViewer = VisualHelper.GetChild<ScrollViewer>(this.DgDepts);
            }
            return dataGridScrollViewer;
        }

        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            ScrollViewer scrollViewer = e.OriginalSource as ScrollViewer;
            // Events with no vertical movement, such as horizontal scrolling, are ignored.
            if (e.VerticalChange != 0.0)
            {
                // An offset equal to ScrollableHeight means the last row is in view. For example,
                // with a ScrollableHeight of 600, dragging to offset 600 loads the next page.
                if (e.VerticalOffset == scrollViewer.ScrollableHeight && canRefreshPage)
                {
                    this.RefreshPageData();
                }
            }
        }

        /// <summary>
        /// Appends the next page without clearing Depts and without showing the busy indicator.
        /// </summary>
        private void RefreshPageData()
        {
            AttendanceDeptViewModel attendanceDeptViewModel = this.DataContext as AttendanceDeptViewModel;
            String keyword = attendanceDeptViewModel.Keyword;
            // The index moves forward before the request is made. After RefreshData has set it to
            // 1, the first bottom scroll asks for page 2 and the next one for page 3.
            int pageIndex = attendanceDeptViewModel.PageIndex = attendanceDeptViewModel.PageIndex + 1;
            int pageSize = attendanceDeptViewModel.PageSize;
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<DeptVo>> bizVo = GBiz.AttendanceDeptService.GetAllByPage(keyword, pageIndex, pageSize);
                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        return UIHelper.HandleRemoteResult(bizVo);
                    });
                }
                else
                {
                    List<DeptVo> deptVoList = bizVo.Data;
                    // A null or empty page adds no rows.
                    if (deptVoList != null && deptVoList.Count > 0)
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            foreach (DeptVo deptVo in deptVoList)
                            {
                                DeptViewModel deptViewModel = new DeptViewModel();
                                deptViewModel.Id = deptVo.Id;
                                deptViewModel.Name = deptVo.Name;
                                deptViewModel.StaffCount = deptVo.StaffCount;
                                deptViewModel.Status = deptVo.Status ?? default(int);
                                deptViewModel.AllTimeSalary = deptVo.AllTimeSalary;
                                deptViewModel.EarlyTimeSalary = deptVo.EarlyTimeSalary;
                                deptViewModel.PartTimeSalary = deptVo.PartTimeSalary;
                                deptViewModel.AddTime = deptVo.AddTime;
                                attendanceDeptViewModel.Depts.Add(deptViewModel);
                            }
                        });
                    }
                }
            });
        }

        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            if (this._deptAddDialog == null)
            {
                this._deptAddDialog = new DeptAddDialog(this);
            }
            // PrepareAdd runs on every click, so the reused dialog opens empty.
            _deptAddDialog.PrepareAdd();
            DialogHost.Show(this._deptAddDialog);
        }

        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (this._deptEditDialog == null)
            {
                this._deptEditDialog = new DeptEditDialog(this);
            }
            // The clicked button's DataContext is the grid row's DeptViewModel.
            DeptViewModel deptViewModel = ((Button) sender).DataContext as DeptViewModel;
            this._deptEditDialog.PrepareEdit(deptViewModel);
            DialogHost.Show(this._deptEditDialog);
        }

        private void BtnDel_Click(object sender, RoutedEventArgs e)
        {
            if (this.deptDeleteDialog == null)
            {
                this.deptDeleteDialog = new DeptDeleteDialog(this);
            }
            DeptViewModel deptViewModel = ((Button) sender).DataContext as DeptViewModel;
            // The delete dialog is bound directly to the row's view model instead of being
            // prepared through a method.
            this.deptDeleteDialog.DataContext = deptViewModel;
            DialogHost.Show(this.deptDeleteDialog);
        }

        /// <summary>
        /// Clearing Keyword makes the search that runs on the next Loaded event unfiltered.
        /// </summary>
        private void AttendanceDeptPage_OnUnloaded(object sender, RoutedEventArgs e)
        {
            AttendanceDeptViewModel attendanceDeptViewModel = this.DataContext as AttendanceDeptViewModel;
            attendanceDeptViewModel.Keyword = null;
        }

        /// <summary>
        /// Fetches all staff of the clicked department and shows them in the staff dialog. Clicks
        /// from a sender that is not a Button, or from a row without a DeptViewModel, do nothing.
        /// </summary>
        private void BtnScanStaff_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            if (button != null)
            {
                DeptViewModel deptViewModel = button.DataContext as DeptViewModel;
                if (deptViewModel != null)
                {
                    BusyIndicator.Show();
                    FutureUtils.QueueWorkItem(() =>
                    {
                        BizVo<List<StaffVo>> bizVo = GBiz.AttendanceStaffService.GetAllByDeptId(deptViewModel.Id);
                        this.Dispatcher.Invoke(() =>
                        {
                            BusyIndicator.Hide();
                        });
                        // On failure the error is reported and the staff dialog is not opened.
                        if (!bizVo.Flag)
                        {
                            this.Dispatcher.Invoke(() =>
                            {
                                return UIHelper.HandleRemoteResult(bizVo);
                            });
                        }
                        else
                        {
                            List<StaffVo> dataList = bizVo.Data;
                            this.Dispatcher.Invoke(() =>
                            {
                                // The staff dialog is created inside the dispatcher callback, so
                                // it is built on the UI thread.
                                if (this._attendanceDeptStaffDialog == null)
                                {
                                    this._attendanceDeptStaffDialog = new AttendanceDeptStaffDialog(this);
                                }
                                AttendDeptStaffViewModel attendDeptStaffViewModel =
                                    this._attendanceDeptStaffDialog.DataContext as AttendDeptStaffViewModel;
                                // The same dialog instance serves every department, so its view
                                // model is filled again for this department each time.
                                attendDeptStaffViewModel.DeptId = deptViewModel.Id;
                                attendDeptStaffViewModel.DeptName = deptViewModel.Name;
                                // The list is cleared even when Data is null, so staff from a
                                // department viewed earlier never remain.
                                attendDeptStaffViewModel.StaffList.Clear();
                                if (dataList != null)
                                {
                                    foreach (StaffVo entity in dataList)
                                    {
                                        AttendStaffViewModel staffViewModel = new AttendStaffViewModel();
                                        staffViewModel.Id = entity.Id;
                                        staffViewModel.Name = entity.Name;
                                        staffViewModel.Phone = entity.Phone;
                                        staffViewModel.Status = entity.Status ?? default(int);
                                        staffViewModel.Gender = entity.Gender;
                                        staffViewModel.DeptId = entity.DeptId;
                                        staffViewModel.DeptName = entity.DeptName;
                                        staffViewModel.Address = entity.Address;
                                        staffViewModel.AddTime = entity.AddTime;
                                        attendDeptStaffViewModel.StaffList.Add(staffViewModel);
                                    }
                                }
                                DialogHost.Show(this._attendanceDeptStaffDialog);
                            });
                        }
                    });
                }
            }
        }
    }
}
