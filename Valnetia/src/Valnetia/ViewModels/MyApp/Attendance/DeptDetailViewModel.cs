/*
 * Backs a form for adding or editing a department: its name, three salary inputs, status and
 * remark. The salary fields are strings as typed, so any parsing to a number happens outside this
 * class. Reset returns the form to its starting state so that the same instance can be reused
 * between an add and an edit.
 */
namespace Valnetia.ViewModels.MyApp.Attendance
{
    /// <summary>
    /// 部门新增、编辑视图模型
    /// </summary>
    public class DeptDetailViewModel : PropertyChangedBase
    {
        private string _id;
        /// <summary>
        /// 部门ID
        /// </summary>
        public string Id
        {
            get { return _id; }
            set { _id = value; this.NotifyPropertyChanged("Id"); }
        }

        private string _name;
        /// <summary>
        /// 部门名称
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; this.NotifyPropertyChanged("Name"); }
        }

        /// <summary>
        /// Kept as text, so an empty or non-numeric entry is stored as is; no validation happens in
        /// the setter.
        /// </summary>
        private string _allTimeSalary;
        /// <summary>
        /// 全工薪资（输入）
        /// </summary>
        public string AllTimeSalary
        {
            get { return _allTimeSalary; }
            set { _allTimeSalary = value; this.NotifyPropertyChanged("AllTimeSalary"); }
        }

        private string _partTimeSalary;
        /// <summary>
        /// 半工薪资（输入）
        /// </summary>
        public string PartTimeSalary
        {
            get { return _partTimeSalary; }
            set { _partTimeSalary = value; this.NotifyPropertyChanged("PartTimeSalary"); }
        }

        private string _earlyTimeSalary;
        /// <summary>
        /// 早工薪资（输入）
        /// </summary>
        public string EarlyTimeSalary
        {
            get { return _earlyTimeSalary; }
            set { _earlyTimeSalary = value; this.NotifyPropertyChanged("EarlyTimeSalary"); }
        }

        /// <summary>
        /// Defaults to 1, so a new department starts enabled.
        /// </summary>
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
        /// 重置
        /// </summary>
        public void Reset()
        {
            // Clears every text field to null and puts Status back to 1, matching a freshly
            // constructed instance. Each assignment goes through its setter, so each one raises
            // its own notification.
            Id = null;
            Name = null;
            AllTimeSalary = null;
            PartTimeSalary = null;
            EarlyTimeSalary = null;
            Status = 1;
            Remark = null;
        }
    }
}
