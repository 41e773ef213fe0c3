namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// Totals over the filtered stock-in rows. The tonnage total is spelled TotalInTunnage, while
    /// the stock-out summary uses TotalOutTonnage.
    /// </summary>
    public class StockInOrderDescSummaryVo
    {
        /// <summary>
        /// 总入库数量
        /// </summary>
        public long TotalInAmount { get; set; }

        /// <summary>
        ///  总入库规格数量
        /// </summary>
        public long TotalFeatureNumber { get; set; }

        /// <summary>
        /// 总入库体积
        /// </summary>
        public double TotalInVolume { get; set; }

        /// <summary>
        /// 涉及总入库订单数量
        /// </summary>
        public long TotalOrderNumber { get; set; }

        /// <summary>
        /// 总入库吨位
        /// </summary>
        public double TotalInTunnage { get; set; }

        /// <summary>
        /// 涉及总仓库数量
        /// </summary>
        public long TotalStockNumber { get; set; }

        /// <summary>
        /// 涉及总客户数量
        /// </summary>
        public long TotalCustomerNumber { get; set; }

        /// <summary>
        /// 总入库货品数量
        /// </summary>
        public long TotalProductNumber { get; set; }

    }
}
