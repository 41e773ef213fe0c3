using System;

namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 收购趋势日视图实体
    /// </summary>
    public class ReportDayOfMonthCollectVolumeVo
    {
        /// <summary>
        /// 日期
        /// </summary>
        public DateTime MonthDay { get; set; }
        /// <summary>
        /// 体积
        /// </summary>
        public double Volume { get; set; }
    }
}
