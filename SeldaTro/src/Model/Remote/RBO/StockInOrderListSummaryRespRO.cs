namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 入库订单列表查询汇总条件
    /// </summary>
    public class StockInOrderListSummaryRespRO
    {
        /// <summary>
        /// 入库总只数
        /// </summary>
        public long? TotalInAmount { get; set; }

        /// <summary>
        /// 入库总规格数
        /// </summary>
        public long? TotalFeatureNumber { get; set; }

        /// <summary>
        /// 入库总体积
        /// </summary>
        public double? TotalInVolume { get; set; }

        /// <summary>
        /// 入库总单数
        /// </summary>
        public long? TotalOrderNumber { get; set; }

        /// <summary>
        /// 入库总吨数
        /// </summary>
        public double? TotalInTonnage { get; set; }

        /// <summary>
        /// 总仓库数
        /// </summary>
        public long? TotalStockNumber { get; set; }

        /// <summary>
        /// 总客户数
        /// </summary>
        public long? TotalCustomerNumber { get; set; }

        /// <summary>
        /// 总产品种类数
        /// </summary>
        public long? TotalProductNumber { get; set; }
    }
}
