namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// Remaining stock for one warehouse, customer, product and feature. Amount, Volume and Tonnage
    /// are nullable. Adding rows into StockRemainSummaryRespRO, whose fields are non-nullable,
    /// needs ?? 0 on each value.
    /// </summary>
    public class StockRemainRespRO
    {
        /// <summary>
        /// 仓库ID
        /// </summary>
        public string StockId { get; set; }

        /// <summary>
        /// 仓库名称
        /// </summary>
        public string StockName { get; set; }

        /// <summary>
        /// 客户ID
        /// </summary>
        public string StockCustomerId { get; set; }

        /// <summary>
        /// 客户姓名
        /// </summary>
        public string StockCustomerName { get; set; }

        /// <summary>
        /// 产品ID
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 规格ID
        /// </summary>
        public string ProductFeatureId { get; set; }

        /// <summary>
        /// 规格名称
        /// </summary>
        public string ProductFeatureName { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public long? Amount { get; set; }

        /// <summary>
        /// 单只体积
        /// </summary>
        public double? SingleVolume { get; set; }

        /// <summary>
        /// 体积
        /// </summary>
        public double? Volume { get; set; }

        /// <summary>
        /// 重量(吨)
        /// </summary>
        public double? Tonnage { get; set; }
    }
}
