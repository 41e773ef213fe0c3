using System.Collections.Generic;

namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 年度的三十日均价实体
    /// </summary>
    public class ExchangeReportTrendYearThirtyAvgPriceRespRO
    {
        /// <summary>
        /// 年份
        /// </summary>
        public int Year { get; set; }

        /// <summary>
        /// 三十日价格走势
        /// </summary>
        public List<ExchangeReportTrendThirtyAvgPriceRespRO> TrendThirtyAvgPriceList { get; set; }
    }
}
