using System.Collections.Generic;

namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 三十日价格走势
    /// </summary>
    public class ExchangeReportTrendThirtyRespRO 
    {
        /// <summary>
        /// 总平均价格
        /// </summary>
        public decimal? TotalAvgPrice { get; set; }

        /// <summary>
        /// 年度的三十日均价列表
        /// </summary>
        public List<ExchangeReportTrendYearThirtyAvgPriceRespRO> TrendYearThirtyAvgPriceList { get; set; }
    }
}
