using System.Collections.Generic;

namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 交易记录汇总统计
    /// </summary>
    public class ExchangeStatisticsRespRO
    {
        /// <summary>
        /// 收购订单按产品分级汇总
        /// </summary>
        public List<ExchangeStatisticsFeatureRespRO> CollectFeatureList { get; set; }

        /// <summary>
        /// 销售订单按产品分级汇总
        /// </summary>
        public List<ExchangeStatisticsFeatureRespRO> SaleFeatureList { get; set; }
    }
}
