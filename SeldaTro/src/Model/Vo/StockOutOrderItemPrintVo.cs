namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// Print copy of a stock-out item. It leaves out StockAmount and StockVolume from
    /// StockOutOrderItemVo.
    /// </summary>
    public class StockOutOrderItemPrintVo
    {
        /// <summary>
        /// Item Id; the parent order is referenced by OrderId and OrderSn.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int Sequence { get; set; }

        /// <summary>
        /// 订单Id
        /// </summary>
        public string OrderId { get; set; }

        /// <summary>
        /// 订单号
        /// </summary>
        public string OrderSn { get; set; }

        /// <summary>
        /// 货品Id
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// 货品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 货品规格Id
        /// </summary>
        public string ProductFeatureId { get; set; }

        /// <summary>
        /// 货品规格名称
        /// </summary>
        public string ProductFeatureName { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public long Amount { get; set; }

        /// <summary>
        /// 规格体积
        /// </summary>
        public double SingleVolume { get; set; }

        /// <summary>
        /// 出库时体积
        /// </summary>
        public double Volume { get; set; }

        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 最后更新时间
        /// </summary>
        public string LastUpdateTime { get; set; }
    }
}
