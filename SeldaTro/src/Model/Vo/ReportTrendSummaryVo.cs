using System.Collections.Generic;

namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 子产品趋势汇总视图实体
    /// </summary>
    public class ReportTrendSummaryVo
    {

        /// <summary>
        /// 总平均价格
        /// </summary>
        public decimal TotalAvgPrice { get; set; }
        /// <summary>
        /// 年汇总
        /// </summary>
        public List<ReportYearSummaryVo> YearSummaryList { get; set; }
    }
}
