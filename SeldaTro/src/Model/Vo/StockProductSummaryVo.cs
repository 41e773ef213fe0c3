namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// Totals over the current remaining stock. Amounts and counts are long; volume and tonnage are
    /// double.
    /// </summary>
    public class StockProductSummaryVo
    {
        /// <summary>
        /// 合计当前剩余数量
        /// </summary>        
        public long TotalRemainAmount { get; set; }
        /// <summary>
        /// 合计当前剩余体积
        /// </summary>
        public double TotalRemainVolume { get; set; }
        /// <summary>
        /// 合计当前剩余吨位
        /// </summary>
        public double TotalRemainTonnage { get; set; }
        /// <summary>
        /// 涉及总仓库数量
        /// </summary>
        public long TotalStockNumber { get; set; }
        /// <summary>
        /// 涉及总客户数量
        /// </summary>
        public long TotalCustomerNumber { get; set; }
        /// <summary>
        /// 涉及总货品数量
        /// </summary>
        public long TotalProductNumber { get; set; }
        /// <summary>
        /// 涉及总货品规格数量
        /// </summary>
        public long TotalFeatureNumber { get; set; }
        /// <summary>
        /// 总订单数量
        /// </summary>
        public long TotalOrderNumber { get; set; }    
    }
}
