namespace SeldaTro.Model.Remote.Applet
{
    /// <summary>
    /// 订单跟踪记录
    /// </summary>
    public class OrderTraceStockDataRespRO
    {
        /// <summary>
        /// 订单编号
        /// </summary>
        public string Sn { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 内容类型
        /// </summary>
        public int ContentType { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 订单信息
        /// </summary>
        public OrderTraceStockOrderRespRO StockOrder { get; set; }
    }
}
