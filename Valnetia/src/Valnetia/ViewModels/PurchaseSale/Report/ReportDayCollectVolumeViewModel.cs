/*
 * Holds one column of the daily purchase chart: the day, plus the weight and the tonnage bought
 * that day, each notifying when set.
 */
using System;

namespace Valnetia.ViewModels.PurchaseSale.Report
{
    /// <summary>
    /// 某天的收购量（柱状图的一个点）
    /// </summary>
    public class ReportDayCollectVolumeViewModel : PropertyChangedBase
    {
        private DateTime monthDay;
        /// <summary>
        /// 日期
        /// </summary>
        public DateTime MonthDay
        {
            get { return monthDay; }
            set { monthDay = value; NotifyPropertyChanged("MonthDay"); }
        }

        private double volume;
        /// <summary>
        /// 收购重量
        /// </summary>
        public double Volume
        {
            get { return volume; }
            set { volume = value; NotifyPropertyChanged("Volume"); }
        }

        /// <summary>
        /// Tunnage is not computed from Volume here. A caller that sets only one leaves the other
        /// at its default of 0.
        /// </summary>
        private double tunnage;
        /// <summary>
        /// 收购吨数
        /// </summary>
        public double Tunnage
        {
            get { return tunnage; }
            set { tunnage = value; NotifyPropertyChanged("Tunnage"); }
        }
    }
}
