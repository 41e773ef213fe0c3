namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 流转报表详情汇总视图实体
    /// </summary>
    public class ShipperExchangeOrderSummaryVo
    {
        /// <summary>
        /// 收购体积
        /// </summary>
        public double TotalCollectVolume { get; set; }

        /// <summary>
        /// 出货体积
        /// </summary>
        public double TotalSaleVolume { get; set; }

        /// <summary>
        /// 结存体积
        /// </summary>
        public double TotalRemainVolume { get; set; }

        /// <summary>
        /// 订单总数量
        /// </summary>
        public long TotalOrderNumber { get; set; }
    }
}
