using System;
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.MyApp.Remind
{
    /// <summary>
    /// 提醒主查询视图模型
    /// </summary>
    public class RemindMainCalendarViewModel : PropertyChangedBase
    {
        /// <summary>
        /// 备忘集合
        /// </summary>
        private ObservableCollection<RemainViewModel> reminds = new ObservableCollection<RemainViewModel>();

        /// <summary>
        /// 选择的日期和时间
        /// </summary>
        public string chooseDateTime;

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
            get { return reminds; }
            set
            {
                reminds = value;
                NotifyPropertyChanged("Reminds");
            }
        }

        /// <summary>
        /// The chose date
        /// </summary>
        public string ChooseDateTime
        {
            get { return chooseDateTime; }
            set
            {
                // chooseDateTime is also a public field. Writing it directly bypasses this
                // notification.
                chooseDateTime = value;
                NotifyPropertyChanged("ChooseDateTime");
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
                // calendarCurrentMonth starts at DateTime.Now, the local time at construction
                // including the time of day. Like chooseDateTime, it can be written without
                // raising this notification.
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
                // This starts at 0, which is none of the levels 1 to 4 named by RemindLevel.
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
        /// 这个星期列表
        /// </summary>
        private ObservableCollection<RemindWeekOfMonthViewModel> weekOfMonths = new ObservableCollection<RemindWeekOfMonthViewModel>();

        /// <summary>
        /// Gets or sets the this week of months.
        /// </summary>
        /// <value>The this week of months.</value>
        public ObservableCollection<RemindWeekOfMonthViewModel> WeekOfMonths
        {
            get { return weekOfMonths; }
            set
            {
                weekOfMonths = value;
                NotifyPropertyChanged("WeekOfMonths");
            }
        }

        /// <summary>
        /// 第一行
        /// </summary>
        private RemindWeekOfMonthViewModel dayOfWeek1 = new RemindWeekOfMonthViewModel();

        /// <summary>
        /// Gets or sets the day of week1.
        /// </summary>
        /// <value>The day of week1.</value>
        public RemindWeekOfMonthViewModel DayOfWeek1
        {
            get { return dayOfWeek1; }
            set
            {
                // Replacing a row here changes only this property; WeekOfMonths still holds the
                // row added in the constructor.
                dayOfWeek1 = value;
                NotifyPropertyChanged("DayOfWeek1");
            }
        }

        /// <summary>
        /// 第二行
        /// </summary>
        private RemindWeekOfMonthViewModel dayOfWeek2 = new RemindWeekOfMonthViewModel();

        /// <summary>
        /// Gets or sets the day of week2.
        /// </summary>
        /// <value>The day of week2.</value>
        public RemindWeekOfMonthViewModel DayOfWeek2
        {
            get { return dayOfWeek2; }
            set
            {
                dayOfWeek2 = value;
                NotifyPropertyChanged("DayOfWeek2");
            }
        }

        /// <summary>
        /// 第三行
        /// </summary>
        private RemindWeekOfMonthViewModel dayOfWeek3 = new RemindWeekOfMonthViewModel();

        /// <summary>
        /// Gets or sets the day of week3.
        /// </summary>
        /// <value>The day of week3.</value>
        public RemindWeekOfMonthViewModel DayOfWeek3
        {
            get { return dayOfWeek3; }
            set
            {
                dayOfWeek3 = value;
                NotifyPropertyChanged("DayOfWeek3");
            }
        }

        /// <summary>
        /// 第四行
        /// </summary>
        private RemindWeekOfMonthViewModel dayOfWeek4 = new RemindWeekOfMonthViewModel();

        /// <summary>
        /// Gets or sets the day of week4.
        /// </summary>
        /// <value>The day of week4.</value>
        public RemindWeekOfMonthViewModel DayOfWeek4
        {
            get { return dayOfWeek4; }
            set
            {
                dayOfWeek4 = value;
                NotifyPropertyChanged("DayOfWeek4");
            }
        }

        /// <summary>
        /// 第五行
        /// </summary>
        private RemindWeekOfMonthViewModel dayOfWeek5 = new RemindWeekOfMonthViewModel();

        /// <summary>
        /// Gets or sets the day of week5.
        /// </summary>
        /// <value>The day of week5.</value>
        public RemindWeekOfMonthViewModel DayOfWeek5
        {
            get { return dayOfWeek5; }
            set
            {
                dayOfWeek5 = value;
                NotifyPropertyChanged("DayOfWeek5");
            }
        }

        /// <summary>
        /// 第六行
        /// </summary>
        private RemindWeekOfMonthViewModel dayOfWeek6 = new RemindWeekOfMonthViewModel();

        /// <summary>
        /// Gets or sets the day of week6.
        /// </summary>
        /// <value>The day of week6.</value>
        public RemindWeekOfMonthViewModel DayOfWeek6
        {
            get { return dayOfWeek6; }
            set
            {
                dayOfWeek6 = value;
                NotifyPropertyChanged("DayOfWeek6");
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public RemindMainCalendarViewModel()
        {
            // Rows are added in order, so WeekOfMonths[0] is DayOfWeek1 and WeekOfMonths[5] is
            // DayOfWeek6. Six rows are enough for any month with Monday-first columns. For
            // example, a 31-day month starting on a Sunday puts day 1 in row 1, days 2 to 29 in
            // rows 2 to 5, and days 30 and 31 in row 6.
            weekOfMonths.Add(dayOfWeek1);
            weekOfMonths.Add(dayOfWeek2);
            weekOfMonths.Add(dayOfWeek3);
            weekOfMonths.Add(dayOfWeek4);
            weekOfMonths.Add(dayOfWeek5);
            weekOfMonths.Add(dayOfWeek6);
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
                // Paging starts at page 1 with 30 items per page. Neither setter checks for zero
                // or negative values.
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
