/*
 * Backs a form for adding or editing a staff member, including the chosen department and a
 * get-only Depts collection that feeds the department picker. DeptId is a separate string, so the
 * selected department is tracked by ID rather than by a reference into Depts. Reset prepares the
 * instance for reuse.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.MyApp.Attendance
{
    /// <summary>
    /// 员工新增、编辑视图模型
    /// </summary>
    public class StaffDetailViewModel : PropertyChangedBase
    {
        private string _id;
        /// <summary>
        /// 员工ID
        /// </summary>
        public string Id
        {
            get { return _id; }
            set { _id = value; this.NotifyPropertyChanged("Id"); }
        }

        private string _name;
        /// <summary>
        /// 员工名称
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; this.NotifyPropertyChanged("Name"); }
        }

        private string _phone;
        /// <summary>
        /// 电话
        /// </summary>
        public string Phone
        {
            get { return _phone; }
            set { _phone = value; this.NotifyPropertyChanged("Phone"); }
        }

        /// <summary>
        /// Nullable, so a new instance starts with no gender; Reset instead sets it to 1.
        /// </summary>
        private int? _gender;
        /// <summary>
        /// 性别
        /// </summary>
        public int? Gender
        {
            get { return _gender; }
            set { _gender = value; this.NotifyPropertyChanged("Gender"); }
        }

        /// <summary>
        /// Nothing here checks that this ID appears among the Depts entries.
        /// </summary>
        private string _deptId;
        /// <summary>
        /// 部门ID
        /// </summary>
        public string DeptId
        {
            get { return _deptId; }
            set { _deptId = value; this.NotifyPropertyChanged("DeptId"); }
        }

        private string _address;
        /// <summary>
        /// 地址
        /// </summary>
        public string Address
        {
            get { return _address; }
            set { _address = value; this.NotifyPropertyChanged("Address"); }
        }

        private int _status = 1;
        /// <summary>
        /// 状态（1启用 0停用）
        /// </summary>
        public int Status
        {
            get { return _status; }
            set { _status = value; this.NotifyPropertyChanged("Status"); }
        }

        private string _remark;
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; this.NotifyPropertyChanged("Remark"); }
        }

        /// <summary>
        /// 部门下拉
        /// </summary>
        public ObservableCollection<DeptViewModel> Depts { get; } = new ObservableCollection<DeptViewModel>();

        /// <summary>
        /// 重置
        /// </summary>
        public void Reset()
        {
            // Resets every field and leaves Depts untouched, so the picker keeps its loaded
            // departments across a reset.
            Id = null;
            Name = null;
            Phone = null;
            // This makes the reset state differ from a newly constructed one, where Gender is
            // null.
            Gender = 1;
            DeptId = null;
            Address = null;
            // Status returns to 1, the same default as the field.
            Status = 1;
            Remark = null;
        }
    }
}
