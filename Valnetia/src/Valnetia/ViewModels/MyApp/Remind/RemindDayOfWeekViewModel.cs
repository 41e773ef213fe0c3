using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.MyApp.Remind
{
    /// <summary>
    /// 提醒以天记录
    /// </summary>
    public class RemindDayOfWeekViewModel : PropertyChangedBase
    {
        /// <summary>
        /// The remind infos
        /// </summary>
        private ObservableCollection<RemainViewModel> remains = new ObservableCollection<RemainViewModel>();

        /// <summary>
        /// Gets or sets the remind infos.
        /// </summary>
        /// <value>The remind infos.</value>
        public ObservableCollection<RemainViewModel> Remains
        {
            // Remains starts as an empty collection, so a day with no reminders binds to an empty
            // list rather than null.
            get { return remains; }
            set
            {
                // Assigning a new collection raises "Remains" so the view rebinds. Adding to or
                // clearing the existing collection notifies through ObservableCollection instead.
                remains = value;
                NotifyPropertyChanged("Remains");
            }
        }

        /// <summary>
        /// Gets or sets the day name.
        /// </summary>
        /// <value>The day name.</value>
        public string DayNewName
        {
            get { return dayNewName; }
            set
            {
                dayNewName = value;
                NotifyPropertyChanged("DayNewName");
            }
        }

        /// <summary>
        /// Gets or sets the lunar day name.
        /// </summary>
        /// <value>The lunar day name.</value>
        public string DayLunarName
        {
            get { return dayLunarName; }
            set
            {
                dayLunarName = value;
                NotifyPropertyChanged("DayLunarName");
            }
        }

        /// <summary>
        /// Gets or sets the day date.
        /// </summary>
        /// <value>The day date.</value>
        public string Date
        {
            // The date is held as text; nothing here parses or checks its format.
            get { return date; }
            set
            {
                date = value;
                NotifyPropertyChanged("Date");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is current month].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is current month]; otherwise, <c>false</c>.
        /// </value>
        public bool InThisMonth
        {
            get { return inThisMonth; }
            set
            {
                // A six-row grid has 42 cells and a month has at most 31 days, so some cells
                // always lie outside the month being shown.
                inThisMonth = value;
                NotifyPropertyChanged("InThisMonth");
            }
        }

        /// <summary>
        /// The day name
        /// </summary>
        private string dayNewName;

        /// <summary>
        /// The lunar calendar
        /// </summary>
        private string dayLunarName;

        /// <summary>
        /// The date
        /// </summary>
        private string date;

        /// <summary>
        /// The is current month
        /// </summary>
        private bool inThisMonth;
    }
}
