/*
 * Holds one line of a stock order response, with the same fields as StockInOrderItemRespRO:
 * product and feature, owning order, quantities and string timestamps.
 */
namespace SeldaTro.Model.Remote.RDTO
{
    /// <summary>
    /// 库房订单明细响应数据
    /// </summary>
    public class StockOrderItemRespRO
    {
        public string Id { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int? Sequence { get; set; }
        public string ProductId { get; set; }
        public string ProductName { get; set; }
        public string ProductFeatureId { get; set; }
        public string ProductFeatureName { get; set; }

        public string OrderId { get; set; }
        public string OrderSn { get; set; }
        /// <summary>
        /// Amount is a long, while SingleVolume, Volume and Tonnage are nullable doubles; none are
        /// derived in this class, so each holds what the response sends.
        /// </summary>
        public long? Amount { get; set; }
        public double? SingleVolume { get; set; }
        public double? Volume { get; set; }

        public double? Tonnage { get; set; }
        public string AddTime { get; set; }
        public string LastUpdateTime { get; set; }
        /// <summary>
        /// Deleted is a nullable int, so null stays distinct from 0.
        /// </summary>
        public int? Deleted { get; set; }
    }
}
