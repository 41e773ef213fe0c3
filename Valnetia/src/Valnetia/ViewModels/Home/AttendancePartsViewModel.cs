/*
 * The attendance figures for the home page, as six independent int counters with change
 * notification. Nothing here derives one count from another. For example, setting StaffCount 10
 * and RegisterCount 7 leaves NotRegisterCount unchanged until it is set to 3 by whoever fills the
 * view model.
 */
namespace Valnetia.ViewModels.Home
{
    /// <summary>
    /// 首页考勤视图模型
    /// </summary>
    public class AttendancePartsViewModel : PropertyChangedBase
    {
        private int _registerCount;
        /// <summary>
        /// 今日登记人数
        /// </summary>
        public int RegisterCount
        {
            get { return _registerCount; }
            // Each setter notifies only its own property name, so a derived count shown elsewhere
            // refreshes only when it is assigned too.
            set { _registerCount = value; this.NotifyPropertyChanged("RegisterCount"); }
        }

        private int _staffCount;
        /// <summary>
        /// 员工人数
        /// </summary>
        public int StaffCount
        {
            get { return _staffCount; }
            set { _staffCount = value; this.NotifyPropertyChanged("StaffCount"); }
        }

        private int _notRegisterCount;
        /// <summary>
        /// 今日未登记人数
        /// </summary>
        public int NotRegisterCount
        {
            get { return _notRegisterCount; }
            // Not computed from StaffCount and RegisterCount. The caller must keep the three
            // consistent.
            set { _notRegisterCount = value; this.NotifyPropertyChanged("NotRegisterCount"); }
        }

        private int _allTimeMonthCount;
        /// <summary>
        /// 当月全天登记总数
        /// </summary>
        public int AllTimeMonthCount
        {
            get { return _allTimeMonthCount; }
            // This and the early and half-day counts are separate monthly totals. Nothing here
            // adds them up or checks them against each other.
            set { _allTimeMonthCount = value; this.NotifyPropertyChanged("AllTimeMonthCount"); }
        }

        private int _earlyTimeMonthCount;
        /// <summary>
        /// 当月超早登记总数
        /// </summary>
        public int EarlyTimeMonthCount
        {
            get { return _earlyTimeMonthCount; }
            set { _earlyTimeMonthCount = value; this.NotifyPropertyChanged("EarlyTimeMonthCount"); }
        }

        private int _partTimeMonthCount;
        /// <summary>
        /// 当月半天登记总数
        /// </summary>
        public int PartTimeMonthCount
        {
            get { return _partTimeMonthCount; }
            // Like every setter here, it notifies without comparing with the old value.
            set { _partTimeMonthCount = value; this.NotifyPropertyChanged("PartTimeMonthCount"); }
        }
    }
}
