/*
 * Holds the daily attendance register page: the date being registered, the search and paging
 * settings, the staff rows with their check boxes and a select-all flag. IsAllChecked does not
 * update itself. After rows are checked, unchecked, added or removed, RefreshAllCheck must be
 * called to derive it again.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Valnetia.ViewModels.MyApp.Attendance
{
    /// <summary>
    /// 当天考勤登记视图模型
    /// </summary>
    public class AttendanceRegisterViewModel : PropertyChangedBase
    {
        /// <summary>
        /// DateTime.Today sets the default to midnight of the current day, with no time-of-day
        /// part.
        /// </summary>
        private DateTime _attendanceDate = DateTime.Today;
        /// <summary>
        /// 考勤日期
        /// </summary>
        public DateTime AttendanceDate
        {
            get { return _attendanceDate; }
            set { _attendanceDate = value; this.NotifyPropertyChanged("AttendanceDate"); }
        }

        private string _keyword;
        /// <summary>
        /// 搜索关键字
        /// </summary>
        public string Keyword
        {
            get { return _keyword; }
            set { _keyword = value; this.NotifyPropertyChanged("Keyword"); }
        }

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

        private bool _isAllChecked;
        /// <summary>
        /// 是否全选
        /// </summary>
        public bool IsAllChecked
        {
            get { return _isAllChecked; }
            set { _isAllChecked = value; this.NotifyPropertyChanged("IsAllChecked"); }
        }

        /// <summary>
        /// 员工列表
        /// </summary>
        public ObservableCollection<AttendRegisterStaffViewModel> RegisterStaffs { get; } = new ObservableCollection<AttendRegisterStaffViewModel>();

        /// <summary>
        /// 按各员工的选中状态刷新全选
        /// </summary>
        public void RefreshAllCheck()
        {
            // All returns true for an empty list, so the Count check makes an empty list give
            // false. With three rows and two of them checked the result is false; with all three
            // checked it is true.
            IsAllChecked = RegisterStaffs.Count > 0 && RegisterStaffs.All(x => x.IsChecked);
        }
    }
}
