namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 流转信息订单视图实体
    /// </summary>
    public class ExchangeOrderVo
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
        /// 经销商ID
        /// </summary>
        public string TraderId { get; set; }

        /// <summary>
        /// 经销商名称
        /// </summary>
        public string TraderName { get; set; }

        /// <summary>
        /// 经销商电话
        /// </summary>
        public string TraderPhone { get; set; }

        /// <summary>
        /// 货主ID
        /// </summary>
        public string ShipperId { get; set; }

        /// <summary>
        /// 货主名称
        /// </summary>
        public string ShipperName { get; set; }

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
        /// 操作员ID
        /// </summary>
        public string WorkerId { get; set; }

        /// <summary>
        /// 操作员名称
        /// </summary>
        public string WorkerName { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 账户ID
        /// </summary>
        public string AccountId { get; set; }

        /// <summary>
        /// 账户名称
        /// </summary>
        public string AccountName { get; set; }

        /// <summary>
        /// 结算方式
        /// </summary>
        public int ClearingMode { get; set; }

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
        /// 添加时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 最后修改时间
        /// </summary>
        public string LastUpdateTime { get; set; }

        /// <summary>
        /// 是否已删除(0:未删除 1:已删除)
        /// </summary>
        public int Deleted { get; set; }
    }
}
