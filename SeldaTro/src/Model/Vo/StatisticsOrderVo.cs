using System.Collections.Generic;

namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 统计实体视图
    /// </summary>
    public class StatisticsOrderVo
    {
        /// <summary>
        /// 收购单子产品列表
        /// </summary>
        public List<StatisticsCollectOrderVo> CollectFeatureList { get; set; }
        /// <summary>
        /// 销售单子产品列表
        /// </summary>
        public List<StatisticsSaleOrderVo> SaleFeatureList { get; set; }
    }
}
