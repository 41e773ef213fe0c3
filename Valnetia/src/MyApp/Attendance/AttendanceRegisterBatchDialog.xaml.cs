/*
 * Registers or cancels attendance for several staff at once, using the staff checked and the date
 * held in the owning AttendanceRegisterPage's view model. The OK handler validates the selection
 * and the salary type, then calls the batch service on a worker thread and sends every UI update
 * back through the Dispatcher. On success it closes the MainDialogHost dialog and asks the page to
 * reload its data.
 */
using System.Windows;
using SeldaTro.Support;
using Valnetia.Skin.Windows.Controls;
using Valnetia.SDK.Future;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Attendance;

namespace Valnetia.Pages.MyApp.Attendance
{
    /// <summary>
    /// AttendanceRegisterBatchDialog.xaml 的交互逻辑
    /// </summary>
    public partial class AttendanceRegisterBatchDialog
    {
        /// <summary>
        /// Owning page; its DataContext must be an AttendanceRegisterViewModel, since both handlers
        /// cast it and use the result without a null check.
        /// </summary>
        private AttendanceRegisterPage attendanceRegisterPage;

        public AttendanceRegisterBatchDialog(AttendanceRegisterPage attendanceRegisterPage)
        {
            InitializeComponent();
            this.attendanceRegisterPage = attendanceRegisterPage;
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnOk_OnClick(object sender, RoutedEventArgs e)
        {
            AttendanceRegisterViewModel viewModel = this.attendanceRegisterPage.DataContext as AttendanceRegisterViewModel;

            var staffIdList = new System.Collections.Generic.List<string>();
            foreach (var item in viewModel.RegisterStaffs)
            {
                if (item.IsChecked)
                {
                    staffIdList.Add(item.StaffId);
                }
            }

            if (staffIdList.Count == 0)
            {
                Growl.Error("至少要选择一个员工");
                return;
            }

            var regTime = viewModel.AttendanceDate.ToString("yyyy-MM-dd");
            if (string.IsNullOrWhiteSpace(regTime))
            {
                Growl.Error("登录时间发生错误");
                return;
            }
            // Checked staff ids joined with commas, so ids A1 and B2 become "A1,B2".
            var staffIds = string.Join(",", staffIdList);

            // Zero means no choice yet. The radio buttons are read in the order all, part, early,
            // cancel, and the first checked one sets 1, 2, 3 or -1. A later button is only read
            // while the value is still zero.
            int salaryType = 0;
            if (this.RdoBtnAllSalary.IsChecked.HasValue)
            {
                if (this.RdoBtnAllSalary.IsChecked.Value)
                {
                    salaryType = 1;
                }
            }

            if (salaryType == 0 && this.RdoBtnPartSalary.IsChecked.HasValue)
            {
                if (this.RdoBtnPartSalary.IsChecked.Value)
                {
                    salaryType = 2;
                }
            }

            if (salaryType == 0 && this.RdoBtnEarlySalary.IsChecked.HasValue)
            {
                if (this.RdoBtnEarlySalary.IsChecked.Value)
                {
                    salaryType = 3;
                }
            }

            if (salaryType == 0 && this.RdoBtnCancelSalary.IsChecked.HasValue)
            {
                if (this.RdoBtnCancelSalary.IsChecked.Value)
                {
                    salaryType = -1;
                }
            }

            // None of the four buttons is checked, so nothing is sent.
            if (salaryType == 0)
            {
                Growl.Error("请选择一个工期类型");
                return;
            }

            // The service call runs off the UI thread. The busy indicator is hidden before the
            // result is checked, so it closes on both success and failure.
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.AttendanceRegisterService.RegisterStaffBatch(regTime, staffIds, salaryType);
                this.Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });
                if (bizVo.Flag)
                {
                    Dispatcher.Invoke(() =>
                    {
                        // Values 1 to 3 register and -1 cancels, which decides the message shown.
                        if (salaryType == 1 || salaryType == 2 || salaryType == 3)
                        {
                            Growl.Success("批量登记成功");
                        }
                        else
                        {
                            Growl.Success("批量取消登记成功");
                        }

                        DialogHost.Hide("MainDialogHost");
                        // Runs after the dialog is hidden, so the page reloads and shows the new
                        // registration state.
                        this.attendanceRegisterPage.RefreshData();
                    });
                }
                else
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        // Failures are handed to UIHelper.HandleRemoteResult on the UI thread, and
                        // the dialog stays open.
                        return UIHelper.HandleRemoteResult(bizVo);
                    });
                }
            }, WorkItemPriority.Normal);
        }

        private void AttendanceRegisterBatchDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            AttendanceRegisterViewModel viewModel = this.attendanceRegisterPage.DataContext as AttendanceRegisterViewModel;
            // Shows the page's attendance date as year-month-day text when the dialog opens;
            // regTime in the OK handler is built from the same date.
            this.TxtBlkRegTime.Text = viewModel.AttendanceDate.ToString("yyyy年MM月dd日");
        }
    }
}
