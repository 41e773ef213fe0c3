using System;

namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// Volume of one feature on one day. Volume is decimal here, unlike the double used by most
    /// report views.
    /// </summary>
    public class ReportDayOfMonthFeatureVolumeVo
    {

        /// <summary>
        /// 子产品ID
        /// </summary>
        public string FeatureId { get; set; }
        /// <summary>
        /// 子产品名称
        /// </summary>
        public string FeatureName { get; set; }
        /// <summary>
        /// 月天
        /// </summary>
        public DateTime DayOfMonth { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public decimal Volume { get; set; }

    }
}
