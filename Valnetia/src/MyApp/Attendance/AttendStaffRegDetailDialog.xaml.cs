/*
 * Lists one staff member's attendance registrations in a grid, loaded page by page from the
 * attendance register service. When the dialog loads, RefreshData resets the view model to page 1,
 * requests that page on a worker thread, replaces AttendList and scrolls the grid to the top.
 * Scrolling the grid to its bottom calls RefreshPageData, which moves to the next page and appends
 * its rows. A null or empty page clears canRefreshPage, so further bottom scrolls stop requesting
 * until RefreshData runs again. Both loaders read StaffId, PageIndex and PageSize from the
 * AttendStaffRegDetailViewModel in DataContext and update the list through Dispatcher.Invoke.
 */
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Remote.RBO;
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
    ///     员工考勤明细查询
    /// </summary>
    public partial class AttendStaffRegDetailDialog
    {
        /// <summary>
        ///     获取数据控件ScrollViewer
        /// </summary>
        private ScrollViewer dataGridScrollViewer;

        /// <summary>
        ///     是否能刷新页面：分页时，数据全部加载完毕后，不进行分页刷新
        /// </summary>
        private bool canRefreshPage = true;

        public AttendStaffRegDetailDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        ///     关闭
        /// </summary>
        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        /// <summary>
        ///     考勤登记更改
        /// </summary>
        private void BtnRegChange_Click(object sender, RoutedEventArgs e)
        {
            // The clicked button's DataContext is the grid row's AttendViewModel, and its RegTime
            // is passed to the main page's GotoRegisterPage.
            var attendViewModel = (sender as Button).DataContext as AttendViewModel;
            if (attendViewModel != null)
            {
                //跳转到考勤登记页面
                var attendStaffPage = UI.MainForm.MainPageFrame.Content as AttendanceMainPage;
                // If the main frame is not showing an AttendanceMainPage, no navigation happens,
                // but the dialogs are still hidden below.
                attendStaffPage?.GotoRegisterPage(attendViewModel.RegTime);
            }           

            //隐藏
            DialogHost.HideAll("MainDialogHost");
        }

        /// <summary>
        ///     页面加载完成
        /// </summary>
        private void AttendStaffRegDetailDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            RefreshData();
        }

        /// <summary>
        ///     刷新数据（第1页数据）
        /// </summary>
        public void RefreshData()
        {
            // The dialog expects its DataContext to be an AttendStaffRegDetailViewModel by the
            // time it loads.
            var attendStaffRegDetailViewModel = DataContext as AttendStaffRegDetailViewModel;
            var staffId = attendStaffRegDetailViewModel.StaffId; //考勤登记员工Id
            // Setting the page back to 1 and re-enabling paging lets a refresh page again after an
            // earlier load reached the end of the data.
            var pageIndex = attendStaffRegDetailViewModel.PageIndex = 1; //页码
            canRefreshPage = true;
            // These values are copied into locals before queueing, so the worker thread does not
            // read the view model.
            var pageSize = attendStaffRegDetailViewModel.PageSize; //单页数据条数

            // The indicator is hidden on the UI thread once the request returns, whether it
            // succeeded or failed.
            BusyIndicator.Show();

            //加载考勤登记列表
            FutureUtils.QueueWorkItem(() =>
            {
                // Runs on a worker thread. Only the staff id and the page position are passed to
                // the service.
                var bizVo = GBiz.AttendanceRegisterService.GetRegisterList(null, staffId, null, pageIndex, pageSize);

                //隐藏加载提示
                Dispatcher.Invoke(() => { BusyIndicator.Hide(); });

                if (!bizVo.Flag)
                {
                    // On failure, the result is handed to UIHelper on the UI thread and the
                    // current list is left as it is.
                    Dispatcher.Invoke(() => { return UIHelper.HandleRemoteResult(bizVo); });
                    return;
                }

                var attendRegisterVoList = bizVo.Data;
                Dispatcher.Invoke(() =>
                {
                    // Clearing first makes a refresh replace the rows instead of appending to
                    // them.
                    attendStaffRegDetailViewModel.AttendList.Clear();

                    if (attendRegisterVoList != null)
                    {
                        foreach (var attendVo in attendRegisterVoList)
                        {
                            var attendViewModel = new AttendViewModel
                            {
                                Id = attendVo.Id,
                                UserId = attendVo.UserId,
                                UserName = attendVo.UserName,
                                DeptId = attendVo.DeptId,
                                DeptName = attendVo.DeptName,
                                StaffId = attendVo.StaffId,
                                StaffName = attendVo.StaffName,
                                RegTime = attendVo.RegTime, //考勤日期
                                RegTimeWeek = attendVo.RegTimeWeek, //考勤日期星期几
                                SalaryPrice = attendVo.SalaryPrice, //工资价格
                                SalaryType = attendVo.SalaryType, //考勤工资类型
                                CreateTime = attendVo.CreateTime //记录创建时间
                            };

                            attendStaffRegDetailViewModel.AttendList.Add(attendViewModel);
                        }
                    }

                    // Returning to the top keeps the first page in view after the rows are
                    // replaced.
                    GetDataGridScrollViewer().ScrollToTop();
                });
            });
        }

        /// <summary>
        ///     获取数据控件ScrollViewer
        /// </summary>
        private ScrollViewer GetDataGridScrollViewer()
        {
            // The grid's internal ScrollViewer is found once by walking DgStaffRegDetail's visual
            // tree, then cached in the field.
            if (dataGridScrollViewer == null)
            {
                dataGridScrollViewer = VisualHelper.GetChild<ScrollViewer>(DgStaffRegDetail);
            }

            return dataGridScrollViewer;
        }

        /// <summary>
        ///     滚动发生变化
        /// </summary>
        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            //滚动ScrollViewer
            var scrollViewer = e.OriginalSource as ScrollViewer;
            // Only vertical movement counts, so horizontal scrolling and changes with no vertical
            // offset change never load pages.
            if (e.VerticalChange != 0) //垂直滚动
            {
                var verticalOffset = e.VerticalOffset;
                var scrollableHeight = scrollViewer.ScrollableHeight;
                // Exact equality means the grid reached its bottom. For example, with a
                // ScrollableHeight of 400, an offset of 400 loads the next page and an offset of
                // 399.5 does not.
                if (verticalOffset == scrollableHeight && canRefreshPage)
                {
                    RefreshPageData();
                }
            }
        }

        /// <summary>
        ///     刷新分页数据
        /// </summary>
        private void RefreshPageData()
        {
            var attendStaffRegDetailViewModel = DataContext as AttendStaffRegDetailViewModel;
            var staffId = attendStaffRegDetailViewModel.StaffId; //考勤登记员工Id
            // The view model's PageIndex is incremented in place, for example from 1 to 2, and the
            // new value is captured for the request.
            var pageIndex = attendStaffRegDetailViewModel.PageIndex += 1; //页码
            var pageSize = attendStaffRegDetailViewModel.PageSize; //单页数据条数
            //加载考勤登记列表
            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.AttendanceRegisterService.GetRegisterList(null, staffId, null, pageIndex, pageSize);
                if (!bizVo.Flag)
                {
                    Dispatcher.Invoke(() => { return UIHelper.HandleRemoteResult(bizVo); });
                    return;
                }

                var attendRegisterVoList = bizVo.Data;
                Dispatcher.Invoke(() =>
                {
                    // Rows are appended to the ones already shown, because paging extends the
                    // list.
                    if (attendRegisterVoList != null)
                    {
                        foreach (var attendVo in attendRegisterVoList)
                        {
                            var attendViewModel = new AttendViewModel
                            {
                                Id = attendVo.Id,
                                UserId = attendVo.UserId,
                                UserName = attendVo.UserName,
                                DeptId = attendVo.DeptId,
                                DeptName = attendVo.DeptName,
                                StaffId = attendVo.StaffId,
                                StaffName = attendVo.StaffName,
                                RegTime = attendVo.RegTime, //考勤日期
                                RegTimeWeek = attendVo.RegTimeWeek, //考勤日期星期几
                                SalaryPrice = attendVo.SalaryPrice, //工资价格
                                SalaryType = attendVo.SalaryType, //考勤工资类型
                                CreateTime = attendVo.CreateTime //记录创建时间
                            };

                            attendStaffRegDetailViewModel.AttendList.Add(attendViewModel);
                        }
                    }

                    // Only a null or empty page ends paging. A short page, such as 7 rows with a
                    // PageSize of 20, leaves paging enabled, so the next bottom scroll makes one
                    // more request, which returns nothing and then stops paging.
                    if (attendRegisterVoList == null || attendRegisterVoList.Count == 0)
                    {
                        canRefreshPage = false;
                    }
                });
            });
        }
    }
}
