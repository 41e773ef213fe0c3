/*
 * Holds one department for the staff dialog: its ID and name, which notify on assignment, and
 * StaffList, which is created with the object and never replaced, so callers fill it in place with
 * the department's staff rows.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.MyApp.Attendance
{
    /// <summary>
    /// 部门员工对话框视图模型
    /// </summary>
    public class AttendDeptStaffViewModel : PropertyChangedBase
    {
        private string _deptId;
        /// <summary>
        /// 部门ID
        /// </summary>
        public string DeptId
        {
            get { return _deptId; }
            set { _deptId = value; this.NotifyPropertyChanged("DeptId"); }
        }

        private string _deptName;
        /// <summary>
        /// 部门名称
        /// </summary>
        public string DeptName
        {
            get { return _deptName; }
            set { _deptName = value; this.NotifyPropertyChanged("DeptName"); }
        }

        /// <summary>
        /// 部门的员工
        /// </summary>
        public ObservableCollection<AttendStaffViewModel> StaffList { get; } = new ObservableCollection<AttendStaffViewModel>();
    }
}
