using System.Collections.Generic;

namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 年汇总视图实体
    /// </summary>
    public class ReportYearSummaryVo
    {
        /// <summary>
        /// 年月
        /// </summary>
        public string Year { get; set; }
        /// <summary>
        /// 月平均汇总
        /// </summary>
        public List<ReportMonthDaySummaryVo> MonthDaySummaryList { get; set; }
    }
}
