/*
 * Shows a paged, searchable staff list for attendance and opens dialogs to add, edit, delete or
 * register a staff member by scan. RefreshData starts a new search from page one and replaces the
 * rows. RefreshPageData appends the next page when the grid is scrolled to its bottom. Both fetch
 * on a background work item and touch the view model only through the Dispatcher. The counters
 * canRefreshPage, series and searchVersion tie the two paths together, so that late pages from an
 * old search are dropped and paging stops once a page comes back empty.
 */
using System.Collections.Generic;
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
    /// 考勤员工列表
    /// </summary>
    public partial class AttendanceStaffPage
    {
        /// <summary>
        /// Cleared by RefreshPageData when a page for the current search returns no rows, so the
        /// scroll handler stops asking for more; RefreshData sets it back to true.
        /// </summary>
        private bool canRefreshPage = true;
        /// <summary>
        /// Next row number to display, shared by both loaders so numbering continues across pages;
        /// after a first page of 20 rows it holds 21.
        /// </summary>
        private int series = 1;
        /// <summary>
        /// Incremented by each new search; a page request remembers the value it started with and
        /// discards its rows if the value has since changed.
        /// </summary>
        private int searchVersion;
        /// <summary>
        /// Each dialog is built on first use with this page as its owner and then reused for every
        /// later click.
        /// </summary>
        private StaffAddDialog _staffAddDialog;
        private StaffEditDialog _staffEditDialog;
        private StaffDeleteDialog deptDeleteDialog;
        private AttendanceStaffRegisterDialog _attendanceStaffRegisterDialog;
        /// <summary>
        /// Cached by GetDataGridScrollViewer after the first lookup in the grid's visual tree.
        /// </summary>
        private ScrollViewer dataGridScrollViewer;

        public AttendanceStaffPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 根据查询关键字刷新数据
        /// </summary>
        private void BtnSearch_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            RefreshData();
        }

        /// <summary>
        /// 首次加载页面时加载数据
        /// </summary>
        private void AttendanceStaffPage_OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            RefreshData();
        }

        /// <summary>
        /// 根据查询条件和视图显示数量刷新界面表格
        /// </summary>
        public void RefreshData()
        {
            AttendanceStaffViewModel attendanceStaffViewModel = DataContext as AttendanceStaffViewModel;
            string keyword = attendanceStaffViewModel.Keyword;
            // A new search always restarts at page one; RefreshPageData later increments this same
            // PageIndex.
            int pageIndex = attendanceStaffViewModel.PageIndex = 1;
            int pageSize = attendanceStaffViewModel.PageSize;
            canRefreshPage = true;
            // Bumping the version makes any page request still in flight discard its rows once it
            // reaches the UI thread.
            searchVersion++;

            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                // Runs off the UI thread; keyword, pageIndex and pageSize were copied to locals
                // beforehand so the work item does not read the view model.
                BizVo<List<StaffVo>> bizVo = GBiz.AttendanceStaffService.GetAllByPage(keyword, pageIndex, pageSize);

                //停止繁忙显示
                Dispatcher.Invoke(() =>
                {
                    // The busy indicator is hidden before the result is checked, so it also
                    // disappears when the call fails.
                    BusyIndicator.Hide();
                });

                //远程获取数据后的前端信息处理
                if (!bizVo.Flag)
                {
                    // On failure the existing rows are left untouched and the remote result is
                    // passed to UIHelper for display.
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                    return;
                }

                List<StaffVo> staffVoList = bizVo.Data;
                Dispatcher.Invoke(() =>
                {
                    // Clearing here, on the UI thread, replaces the whole list even when the new
                    // search returns nothing.
                    attendanceStaffViewModel.Staffs.Clear();

                    // Numbering restarts at 1 for a fresh search, so the first page shows rows 1
                    // to PageSize.
                    series = 1;
                    if (staffVoList != null && staffVoList.Count > 0)
                    {
                        foreach (StaffVo vo in staffVoList)
                        {
                            AttendStaffViewModel model = new AttendStaffViewModel
                            {
                                Series = series++,
                                Id = vo.Id,
                                Name = vo.Name,
                                Phone = vo.Phone,
                                Status = vo.Status ?? 0,
                                Gender = vo.Gender,
                                DeptId = vo.DeptId,
                                DeptName = vo.DeptName,
                                Address = vo.Address,
                                AddTime = vo.AddTime,
                                RegisterCount = vo.RegisterCount,
                            };
                            // After the loop a non-empty result scrolls the grid back to the top;
                            // an empty result skips the scroll.
                            attendanceStaffViewModel.Staffs.Add(model);
                        }
                        //刷新到顶端
                        GetDataGridScrollViewer().ScrollToTop();
                    }
                });
            }, WorkItemPriority.Normal);
        }

        /// <summary>
        /// 获取表格的滚动视图
        /// </summary>
        private ScrollViewer GetDataGridScrollViewer()
        {
            // The first call must happen after the grid's template is applied, because the
            // ScrollViewer is found among its children.
            if (dataGridScrollViewer == null)
            {
                dataGridScrollViewer = this.DgStaffs.GetChild<ScrollViewer>();
            }
            return dataGridScrollViewer;
        }

        /// <summary>
        /// 增加滚动条滑动到底部刷新数据功能
        /// </summary>
        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            ScrollViewer target = e.OriginalSource as ScrollViewer;
            // Skipping events with no vertical movement ignores ones raised only by size or
            // content changes, such as rows being appended.
            if (e.VerticalChange != 0)
            {
                double verticalOffset = e.VerticalOffset;
                double scrollableHeight = target.ScrollableHeight;
                // Loads the next page only at the exact bottom; for example, with ScrollableHeight
                // 500 an offset of 500 triggers it, while 499.5 does not.
                if (verticalOffset == scrollableHeight && canRefreshPage)
                {
                    RefreshPageData();
                }
            }
        }

        /// <summary>
        /// 刷新单页数据
        /// </summary>
        private void RefreshPageData()
        {
            AttendanceStaffViewModel attendanceStaffViewModel = DataContext as AttendanceStaffViewModel;
            string keyword = attendanceStaffViewModel.Keyword;
            // The page index is advanced before the request is sent, so a second scroll to the
            // bottom asks for the following page.
            int pageIndex = attendanceStaffViewModel.PageIndex += 1;
            int pageSize = attendanceStaffViewModel.PageSize;
            // Captured on the UI thread so it can be compared with searchVersion when the result
            // comes back.
            int version = searchVersion;

            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<StaffVo>> bizVo = GBiz.AttendanceStaffService.GetAllByPage(keyword, pageIndex, pageSize);

                //远程获取数据后的前端信息处理
                if (!bizVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                    return;
                }

                List<StaffVo> staffVoList = bizVo.Data;
                if (staffVoList != null && staffVoList.Count > 0)
                {
                    Dispatcher.Invoke(() =>
                    {
                        // A search started while this page was loading has already cleared and
                        // renumbered the list, so these rows are stale and are dropped.
                        if (version != searchVersion)
                        {
                            return;
                        }
                        foreach (StaffVo vo in staffVoList)
                        {
                            AttendStaffViewModel model = new AttendStaffViewModel
                            {
                                Series = series++,
                                Id = vo.Id,
                                Name = vo.Name,
                                Phone = vo.Phone,
                                Status = vo.Status ?? 0,
                                Gender = vo.Gender,
                                DeptId = vo.DeptId,
                                DeptName = vo.DeptName,
                                Address = vo.Address,
                                AddTime = vo.AddTime,
                                RegisterCount = vo.RegisterCount,
                            };
                            attendanceStaffViewModel.Staffs.Add(model);
                        }
                    });
                }
                else if (version == searchVersion)
                {
                    // Reached only when the page is empty and no newer search has started; once
                    // this is set, scrolling no longer triggers loads until RefreshData runs
                    // again.
                    canRefreshPage = false;
                }
            }, WorkItemPriority.Normal);
        }

        #region 综合按钮处理


        /// <summary>
        /// 处理【新增】按钮
        /// </summary>
        private void BtnAdd_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // PrepareAdd is called on every click, so a reused dialog is readied anew each time it
            // is shown.
            if (_staffAddDialog == null)
            {
                _staffAddDialog = new StaffAddDialog(this);
            }
            _staffAddDialog.PrepareAdd();

            DialogHost.Show(_staffAddDialog);
        }

        /// <summary>
        /// 处理数据【编辑】按钮
        /// </summary>
        private void BtnEdit_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Button btnEdit = sender as Button;
            if (_staffEditDialog == null)
            {
                _staffEditDialog = new StaffEditDialog(this);
            }

            // The row's view model comes from the clicked button's DataContext, which is the grid
            // row it sits in.
            AttendStaffViewModel selectVm = btnEdit.DataContext as AttendStaffViewModel;
            _staffEditDialog.PrepareEdit(selectVm);

            DialogHost.Show(_staffEditDialog);
        }

        /// <summary>
        /// 处理【删除】按钮
        /// </summary>
        private void BtnDel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Button btnDel = sender as Button;
            if (deptDeleteDialog == null)
            {
                deptDeleteDialog = new StaffDeleteDialog(this);
            }
            AttendStaffViewModel selectVm = btnDel.DataContext as AttendStaffViewModel;
            // The delete dialog binds directly to the selected row's view model rather than being
            // prepared through a method.
            deptDeleteDialog.DataContext = selectVm;

            DialogHost.Show(deptDeleteDialog);
        }

        /// <summary>
        /// 页面跳转
        /// </summary>
        public void RedirectDeptPage()
        {
            // Navigates the AttendancePageFrame to the department page.
            UIPage.GoToPage("AttendancePageFrame", this, "/Pages/MyApp/Attendance/AttendanceDeptPage.xaml");
        }

        /// <summary>
        /// 页面关闭
        /// </summary>
        private void AttendanceStaffPage_OnUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            //刷新界面数据后及时释放搜索关键字内存
            AttendanceStaffViewModel vm = this.DataContext as AttendanceStaffViewModel;
            // Clearing the keyword means that if the page is loaded again, its first RefreshData
            // runs without a search filter.
            vm.Keyword = null;
        }

        /// <summary>
        /// 打开扫码登记对话框
        /// </summary>
        private void BtnScanRegister_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Button btnScanRegister = sender as Button;
            AttendStaffViewModel selectVm = btnScanRegister.DataContext as AttendStaffViewModel;
            if (_attendanceStaffRegisterDialog == null)
            {
                _attendanceStaffRegisterDialog = new AttendanceStaffRegisterDialog(this);
            }
            // The register dialog's view model is reused between clicks, so the staff id, name and
            // phone are overwritten with the selected row's values before each show.
            AttendanceStaffRegisterDialogViewModel scanRegisterDialogViewModel = _attendanceStaffRegisterDialog.DataContext as AttendanceStaffRegisterDialogViewModel;
            scanRegisterDialogViewModel.StaffId = selectVm.Id;
            scanRegisterDialogViewModel.StaffName = selectVm.Name;
            scanRegisterDialogViewModel.StaffPhone = selectVm.Phone;
            DialogHost.Show(_attendanceStaffRegisterDialog);
        }



        #endregion

    }
}
