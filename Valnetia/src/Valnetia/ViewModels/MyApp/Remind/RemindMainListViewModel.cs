using System;
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.MyApp.Remind
{
    /// <summary>
    /// 提醒主查询视图模型
    /// </summary>
    public class RemindMainListViewModel : PropertyChangedBase
    {
        /// <summary>
        /// 备忘集合
        /// </summary>
        private ObservableCollection<RemainViewModel> reminds = new ObservableCollection<RemainViewModel>();

        /// <summary>
        /// 日历的当前月
        /// </summary>
        public DateTime calendarCurrentMonth = DateTime.Now;

        /// <summary>
        /// Gets or sets the remind infos.
        /// </summary>
        /// <value>The remind infos.</value>
        public ObservableCollection<RemainViewModel> Reminds
        {
            // This starts as an empty collection. Replacing it raises "Reminds" so bound lists
            // switch to the new instance.
            get { return reminds; }
            set
            {
                reminds = value;
                NotifyPropertyChanged("Reminds");
            }
        }

        /// <summary>
        /// The calendar current month
        /// </summary>
        public DateTime CalendarCurrentMonth
        {
            get { return calendarCurrentMonth; }
            set
            {
                // The field is public and starts at DateTime.Now, as local time at construction.
                // Writing the field directly skips this notification.
                calendarCurrentMonth = value;
                NotifyPropertyChanged("CalendarCurrentMonth");
            }
        }

        /// <summary>
        /// The search remind level
        /// </summary>
        private int searchRemindLevel;

        /// <summary>
        /// Gets or sets the search remind level.
        /// </summary>
        public int SearchRemindLevel
        {
            get { return searchRemindLevel; }
            set
            {
                // This starts at 0, outside the levels 1 to 4 that RemindLevel names.
                searchRemindLevel = value;
                NotifyPropertyChanged("SearchRemindLevel");
            }
        }

        /// <summary>
        /// The search status
        /// </summary>
        private int searchStatus;

        /// <summary>
        /// Gets or sets the search status.
        /// </summary>
        /// <value>The search status.</value>
        public int SearchStatus
        {
            get { return searchStatus; }
            set
            {
                searchStatus = value;
                NotifyPropertyChanged("SearchStatus");
            }
        }

        /// <summary>
        /// Gets or sets the index of the page.
        /// </summary>
        /// <value>The index of the page.</value>
        public int PageIndex
        {
            get { return pageIndex; }
            set
            {
                // The defaults are page 1 and 30 items per page, the same as in the calendar and
                // main view models; no range is enforced.
                pageIndex = value;
                NotifyPropertyChanged("PageIndex");
            }
        }

        /// <summary>
        /// Gets or sets the size of the page.
        /// </summary>
        /// <value>The size of the page.</value>
        public int PageSize
        {
            get { return pageSize; }
            set
            {
                pageSize = value;
                NotifyPropertyChanged("PageSize");
            }
        }

        /// <summary>
        /// The page index
        /// </summary>
        private int pageIndex = 1;

        /// <summary>
        /// The page size
        /// </summary>
        private int pageSize = 30;
    }
}
