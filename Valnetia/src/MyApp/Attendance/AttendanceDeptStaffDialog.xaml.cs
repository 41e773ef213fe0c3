/*
 * Drives a staff list dialog for an attendance department page. The close button hides the host
 * named "MainDialogHost". Each row's detail button opens one shared register dialog, created on
 * first use. Before the register dialog is shown, the row's staff id, name and phone are copied
 * into its view model.
 */
#region

using System.Windows;
using System.Windows.Controls;
using Valnetia.Skin.Windows.Controls;
using Valnetia.ViewModels.MyApp.Attendance;

#endregion

namespace Valnetia.Pages.MyApp.Attendance
{
    public partial class AttendanceDeptStaffDialog : Border
    {
        /// <summary>
        /// The owning page, which is handed on to the register dialog when that dialog is first
        /// created.
        /// </summary>
        AttendanceDeptPage _attendanceDeptPage;

        AttendanceStaffRegisterDialog _attendanceStaffRegisterDialog;

        public AttendanceDeptStaffDialog(AttendanceDeptPage attendanceDeptPage)
        {
            InitializeComponent();

            this._attendanceDeptPage = attendanceDeptPage;
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnStaffRegDetail_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            if (button != null && button.DataContext is AttendStaffViewModel)
            {
                AttendStaffViewModel attendStaffViewModel = button.DataContext as AttendStaffViewModel;

                // Created once and then reused, so each click overwrites the same view model's
                // staff fields instead of building a new dialog.
                if (this._attendanceStaffRegisterDialog == null)
                {
                    this._attendanceStaffRegisterDialog = new AttendanceStaffRegisterDialog(this._attendanceDeptPage);
                }

                // The register dialog's DataContext must be an
                // AttendanceStaffRegisterDialogViewModel, because its properties are set with no
                // null check.
                AttendanceStaffRegisterDialogViewModel attendanceStaffRegisterDialogViewModel =
                    this._attendanceStaffRegisterDialog.DataContext as AttendanceStaffRegisterDialogViewModel;
                attendanceStaffRegisterDialogViewModel.StaffId = attendStaffViewModel.Id;
                attendanceStaffRegisterDialogViewModel.StaffName = attendStaffViewModel.Name;
                attendanceStaffRegisterDialogViewModel.StaffPhone = attendStaffViewModel.Phone;

                DialogHost.Show(this._attendanceStaffRegisterDialog);
            }
        }
    }
}
