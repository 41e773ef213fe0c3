namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 出库订单列表查询汇总条件
    /// </summary>
    public class StockOutOrderListSummaryRespRO
    {
        /// <summary>
        /// 出库总只数
        /// </summary>
        public long? TotalOutAmount { get; set; }

        /// <summary>
        /// 出库总规格数
        /// </summary>
        public long? TotalFeatureNumber { get; set; }

        /// <summary>
        /// 出库总体积
        /// </summary>
        public double? TotalOutVolume { get; set; }

        /// <summary>
        /// 出库总单数
        /// </summary>
        public long? TotalOrderNumber { get; set; }

        /// <summary>
        /// 出库总吨数
        /// </summary>
        public double? TotalOutTonnage { get; set; }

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
