/*
 * Holds one feature's average price for the day with its change against yesterday and against the
 * same day last year. Each change is stored as a percentage plus a separate rise/fall flag, all
 * notifying when set.
 */
namespace Valnetia.ViewModels.PurchaseSale.Report
{
    /// <summary>
    /// 规格今日均价与涨跌
    /// </summary>
    public class ReportTrendFeatureAvgPriceViewModel : PropertyChangedBase
    {
        private string featureId;
        /// <summary>
        /// 规格编号
        /// </summary>
        public string FeatureId
        {
            get { return featureId; }
            set { featureId = value; NotifyPropertyChanged("FeatureId"); }
        }

        private string featureName;
        /// <summary>
        /// 规格名称
        /// </summary>
        public string FeatureName
        {
            get { return featureName; }
            set { featureName = value; NotifyPropertyChanged("FeatureName"); }
        }

        private decimal avgPrice;
        /// <summary>
        /// 今日均价
        /// </summary>
        public decimal AvgPrice
        {
            get { return avgPrice; }
            set { avgPrice = value; NotifyPropertyChanged("AvgPrice"); }
        }

        /// <summary>
        /// Kept apart from TodayStatus. Nothing here checks that the sign of the percentage agrees
        /// with that flag.
        /// </summary>
        private decimal beforeDayPercent;
        /// <summary>
        /// 比昨日涨跌幅
        /// </summary>
        public decimal BeforeDayPercent
        {
            get { return beforeDayPercent; }
            set { beforeDayPercent = value; NotifyPropertyChanged("BeforeDayPercent"); }
        }

        private decimal beforeYearPercent;
        /// <summary>
        /// 比去年同日涨跌幅
        /// </summary>
        public decimal BeforeYearPercent
        {
            get { return beforeYearPercent; }
            set { beforeYearPercent = value; NotifyPropertyChanged("BeforeYearPercent"); }
        }

        /// <summary>
        /// The setter accepts any int, not just the 1 and 0 given meaning above, so a display of
        /// this flag has to decide how to treat other values.
        /// </summary>
        private int todayStatus;
        /// <summary>
        /// 比昨日：1涨 0跌
        /// </summary>
        public int TodayStatus
        {
            get { return todayStatus; }
            set { todayStatus = value; NotifyPropertyChanged("TodayStatus"); }
        }

        /// <summary>
        /// Same flag convention as TodayStatus, paired with BeforeYearPercent instead of
        /// BeforeDayPercent.
        /// </summary>
        private int lastTodayStatus;
        /// <summary>
        /// 比去年同日：1涨 0跌
        /// </summary>
        public int LastTodayStatus
        {
            get { return lastTodayStatus; }
            set { lastTodayStatus = value; NotifyPropertyChanged("LastTodayStatus"); }
        }
    }
}
