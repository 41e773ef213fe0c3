namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 货主排名统计类型视图实体
    /// </summary>
    public class ReportRankingTypeShipperVo
    {
        /// <summary>
        /// 排名
        /// </summary>
        public string Rank { get; set; }
        /// <summary>
        /// 货主ID
        /// </summary>
        public string ShipperId { get; set; }
        /// <summary>
        /// 货主名称
        /// </summary>
        public string ShipperName { get; set; }
        /// <summary>
        /// 货主联系电话
        /// </summary>
        public string ShipperPhone { get; set; }
        /// <summary>
        /// 订单类型( 1:收购单 2:出货单 )
        /// </summary>
        public int OrderType { get; set; }
        /// <summary>
        /// 总体积
        /// </summary>
        public double Volume { get; set; }
    }
}
