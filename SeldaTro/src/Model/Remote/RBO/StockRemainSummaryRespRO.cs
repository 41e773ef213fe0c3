namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 库存查询汇总条件
    /// </summary>
    public class StockRemainSummaryRespRO
    {
        /// <summary>
        /// 库存总只数
        /// </summary>
        public long TotalRemainAmount { get; set; }

        /// <summary>
        /// 库存总体积
        /// </summary>
        public double TotalRemainVolume { get; set; }

        /// <summary>
        /// 库存总吨数(吨)
        /// </summary>
        public double TotalRemainTonnage { get; set; }

        /// <summary>
        /// 总仓库数
        /// </summary>
        public long TotalStockNumber { get; set; }

        /// <summary>
        /// 总客户数
        /// </summary>
        public long TotalCustomerNumber { get; set; }

        /// <summary>
        /// 总产品种类数
        /// </summary>
        public long TotalProductNumber { get; set; }

        /// <summary>
        /// 总规格种类数
        /// </summary>
        public long TotalFeatureNumber { get; set; }

        /// <summary>
        /// 总订单数
        /// </summary>
        public long TotalOrderNumber { get; set; }
    }
}
