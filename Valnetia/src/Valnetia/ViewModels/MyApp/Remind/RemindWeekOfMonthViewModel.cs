namespace Valnetia.ViewModels.MyApp.Remind
{
    /// <summary>
    /// 提醒以月来记录
    /// </summary>
    public class RemindWeekOfMonthViewModel : PropertyChangedBase
    {
        /// <summary>
        /// The monday
        /// </summary>
        private RemindDayOfWeekViewModel monday;

        /// <summary>
        /// The tuesday
        /// </summary>
        private RemindDayOfWeekViewModel tuesday;

        /// <summary>
        /// The wednesday
        /// </summary>
        private RemindDayOfWeekViewModel wednesday;

        /// <summary>
        /// The thursday
        /// </summary>
        private RemindDayOfWeekViewModel thursday;

        /// <summary>
        /// The friday
        /// </summary>
        private RemindDayOfWeekViewModel friday;

        /// <summary>
        /// The saturday
        /// </summary>
        private RemindDayOfWeekViewModel saturday;

        /// <summary>
        /// The sunday
        /// </summary>
        private RemindDayOfWeekViewModel sunday;

        /// <summary>
        /// Gets the monday.
        /// </summary>
        /// <value>The monday.</value>
        public RemindDayOfWeekViewModel Monday
        {
            get { return monday; }
            set
            {
                // Assigning a new day replaces the whole cell and raises "Monday". Changes inside
                // the existing day notify through that day's own properties instead.
                monday = value;
                NotifyPropertyChanged("Monday");
            }
        }

        /// <summary>
        /// Gets the tuesday.
        /// </summary>
        /// <value>The tuesday.</value>
        public RemindDayOfWeekViewModel Tuesday
        {
            get { return tuesday; }
            set
            {
                tuesday = value;
                NotifyPropertyChanged("Tuesday");
            }
        }

        /// <summary>
        /// Gets the wednesday.
        /// </summary>
        /// <value>The wednesday.</value>
        public RemindDayOfWeekViewModel Wednesday
        {
            get { return wednesday; }
            set
            {
                wednesday = value;
                NotifyPropertyChanged("Wednesday");
            }
        }

        /// <summary>
        /// Gets the thursday.
        /// </summary>
        /// <value>The thursday.</value>
        public RemindDayOfWeekViewModel Thursday
        {
            get { return thursday; }
            set
            {
                thursday = value;
                NotifyPropertyChanged("Thursday");
            }
        }

        /// <summary>
        /// Gets the friday.
        /// </summary>
        /// <value>The friday.</value>
        public RemindDayOfWeekViewModel Friday
        {
            get { return friday; }
            set
            {
                friday = value;
                NotifyPropertyChanged("Friday");
            }
        }

        /// <summary>
        /// Gets the saturday.
        /// </summary>
        /// <value>The saturday.</value>
        public RemindDayOfWeekViewModel Saturday
        {
            get { return saturday; }
            set
            {
                saturday = value;
                NotifyPropertyChanged("Saturday");
            }
        }

        /// <summary>
        /// Gets the sunday.
        /// </summary>
        /// <value>The sunday.</value>
        public RemindDayOfWeekViewModel Sunday
        {
            get { return sunday; }
            set
            {
                sunday = value;
                NotifyPropertyChanged("Sunday");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemindWeekOfMonthViewModel" /> class.
        /// </summary>
        public RemindWeekOfMonthViewModel()
        {
            // All seven days are created here, so bindings such as Monday.Date never meet a null
            // day unless a setter is later given null. Monday is created first and Sunday last, so
            // the columns run Monday through Sunday. Each row built by RemindMainViewModel and
            // RemindMainCalendarViewModel therefore starts with seven empty days.
            monday = new RemindDayOfWeekViewModel();
            tuesday = new RemindDayOfWeekViewModel();
            wednesday = new RemindDayOfWeekViewModel();
            thursday = new RemindDayOfWeekViewModel();
            friday = new RemindDayOfWeekViewModel();
            saturday = new RemindDayOfWeekViewModel();
            sunday = new RemindDayOfWeekViewModel();
        }
    }
}
