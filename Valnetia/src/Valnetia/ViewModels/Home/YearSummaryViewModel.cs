/*
 * Groups the current year's purchase summary, a comparison figure against last year and an update
 * time; the summary object is created once and never replaced, so only its own properties change.
 */
namespace Valnetia.ViewModels.Home
{
    /// <summary>
    /// 本年度收购概况视图模型
    /// </summary>
    public class YearSummaryViewModel : PropertyChangedBase
    {
        /// <summary>
        /// 本年度收购概况
        /// </summary>
        public HomeHeaderViewModel NowSummary { get; } = new HomeHeaderViewModel();

        private double _proportion;
        /// <summary>
        /// 与去年同期相比
        /// </summary>
        public double Proportion
        {
            get { return _proportion; }
            set { _proportion = value; this.NotifyPropertyChanged("Proportion"); }
        }

        /// <summary>
        /// Stored as text, not as a date.
        /// </summary>
        private string _lastUpdateTime;
        /// <summary>
        /// 更新时间
        /// </summary>
        public string LastUpdateTime
        {
            get { return _lastUpdateTime; }
            set { _lastUpdateTime = value; this.NotifyPropertyChanged("LastUpdateTime"); }
        }
    }
}
