/*
 * Confirms and performs the removal of one staff member. The id comes from the
 * AttendStaffViewModel data context, and the staff remove service runs in a queued work item. On
 * success the dialog shows a toast, closes the main dialog host and refreshes the staff page that
 * opened it.
 */
using System.Windows;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Attendance;

namespace Valnetia.Pages.MyApp.Attendance
{
    /// <summary>
    /// StaffDeleteDialog.xaml 的交互逻辑
    /// </summary>
    public partial class StaffDeleteDialog
    {
        /// <summary>
        /// This is the opener's page, kept so that a successful delete can reload its list.
        /// </summary>
        private readonly AttendanceStaffPage attendanceStaffPage;
        public StaffDeleteDialog(AttendanceStaffPage attendanceStaffPage)
        {
            InitializeComponent();
            this.attendanceStaffPage = attendanceStaffPage;
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide(Constant.DialogHostName.MainDialogHost);
        }

        private void BtnDelete_OnClick(object sender, RoutedEventArgs e)
        {
            var attendStaffViewModel = this.DataContext as AttendStaffViewModel;
            // The id is read on the UI thread before queueing, so the worker removes the staff
            // member the dialog was opened for.
            var staffId = attendStaffViewModel.Id;

            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.AttendanceStaffService.Remove(staffId);
                this.Dispatcher.Invoke(() =>
                    {
                        BusyIndicator.Hide();
                    });
                // On failure the dialog stays open, the error goes to UIHelper, and the page is
                // not refreshed.
                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        UIHelper.HandleRemoteResult(bizVo);
                    });
                    return;
                }
                this.Dispatcher.Invoke(() =>
                {
                    Growl.Success("删除成功");
                    DialogHost.Hide(Constant.DialogHostName.MainDialogHost);
                    // The refresh runs after the dialog is hidden, so the page reloads without the
                    // dialog covering it.
                    this.attendanceStaffPage.RefreshData();
                });
            });
        }
    }
}
