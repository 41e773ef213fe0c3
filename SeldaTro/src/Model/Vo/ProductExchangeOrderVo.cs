namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 流转信息订单视图实体
    /// </summary>
    public class ProductExchangeOrderVo
    {
        /// <summary>
        /// 订单ID
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 订单编号
        /// </summary>
        public string Sn { get; set; }

        /// <summary>
        /// 产品ID
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 订单时间
        /// </summary>
        public string OrderTime { get; set; }

        /// <summary>
        /// 订单类型( 1:收购单 2:出货单 )
        /// </summary>
        public int OrderType { get; set; }

        /// <summary>
        /// 订单来源
        /// </summary>
        public int Source { get; set; }

        /// <summary>
        /// 总体积
        /// </summary>
        public double TotalVolume { get; set; }

        /// <summary>
        /// 总价格
        /// </summary>
        public decimal TotalPrice { get; set; }

        /// <summary>
        /// 剩余体积
        /// </summary>
        public double RemainVolume { get; set; }

        /// <summary>
        /// 剩余吨位
        /// </summary>
        public double RemainTonnage { get; set; }
    }
}
