/*
 * Holds the state of one staff member's attendance detail list: the staff ID to query, the paging
 * settings and AttendList, the records being shown. AttendList is created with the object and has
 * no setter, so loading a page means clearing and refilling it in place.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.MyApp.Attendance
{
    /// <summary>
    /// 员工考勤明细视图模型
    /// </summary>
    public class AttendStaffRegDetailViewModel : PropertyChangedBase
    {
        private string _staffId;
        /// <summary>
        /// 员工ID
        /// </summary>
        public string StaffId
        {
            get { return _staffId; }
            set { _staffId = value; this.NotifyPropertyChanged("StaffId"); }
        }

        /// <summary>
        /// Paging starts at page 1 with 30 records per page by default.
        /// </summary>
        private int _pageIndex = 1;
        /// <summary>
        /// 页码
        /// </summary>
        public int PageIndex
        {
            get { return _pageIndex; }
            set { _pageIndex = value; this.NotifyPropertyChanged("PageIndex"); }
        }

        private int _pageSize = 30;
        /// <summary>
        /// 每页条数
        /// </summary>
        public int PageSize
        {
            get { return _pageSize; }
            set { _pageSize = value; this.NotifyPropertyChanged("PageSize"); }
        }

        /// <summary>
        /// 考勤登记记录
        /// </summary>
        public ObservableCollection<AttendViewModel> AttendList { get; } = new ObservableCollection<AttendViewModel>();
    }
}
