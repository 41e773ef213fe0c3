/*
 * Confirms and performs the removal of one department. The id comes from the DeptViewModel data
 * context, and the remove service runs in a queued work item. On success the dialog shows a toast,
 * closes the main dialog host and refreshes the department page that opened it.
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
    /// DeptDeleteDialog.xaml 的交互逻辑
    /// </summary>
    public partial class DeptDeleteDialog
    {
        /// <summary>
        /// This is the opener's page, kept so that a successful delete can reload its list.
        /// </summary>
        private readonly AttendanceDeptPage attendanceDeptPage;
        public DeptDeleteDialog(AttendanceDeptPage attendanceDeptPage)
        {
            InitializeComponent();
            this.attendanceDeptPage = attendanceDeptPage;
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide(Constant.DialogHostName.MainDialogHost);
        }

        private void BtnDelete_OnClick(object sender, RoutedEventArgs e)
        {
            var deptViewModel = this.DataContext as DeptViewModel;
            // The id is read on the UI thread before queueing, so the worker removes the
            // department the dialog was opened for.
            var deptId = deptViewModel.Id;

            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.AttendanceDeptService.Remove(deptId);
                this.Dispatcher.Invoke(() =>
                    {
                        BusyIndicator.Hide();
                    });
                // On failure the dialog stays open, the error goes to UIHelper, and nothing is
                // refreshed.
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
                    // The dialog is closed before the page is told to reload.
                    DialogHost.Hide(Constant.DialogHostName.MainDialogHost);
                    this.attendanceDeptPage.RefreshData();
                });
            });
        }
    }
}
