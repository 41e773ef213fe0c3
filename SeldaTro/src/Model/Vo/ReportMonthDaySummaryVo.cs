using System;

namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 趋势日汇总视图实体
    /// </summary>
    public class ReportMonthDaySummaryVo
    {
        /// <summary>
        /// 年月
        /// </summary>
        public DateTime MonthDay { get; set; }
        /// <summary>
        /// 体积
        /// </summary>
        public double Volume { get; set; }
        /// <summary>
        /// 价格
        /// </summary>
        public decimal Price { get; set; }
        /// <summary>
        /// 平均价格
        /// </summary>
        public decimal AvgPrice { get; set; }
    }
}
