namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 出库按订单条目 用来显示当前筛选订单 出库情况
    /// </summary>
    public class StockOutOrderDescSummaryVo
    {
        /// <summary>
        /// 总出库数量
        /// </summary>
        public long TotalOutAmount { get; set; }

        /// <summary>
        ///  总出库规格数量
        /// </summary>
        public long TotalFeatureNumber { get; set; }

        /// <summary>
        /// 总出库体积
        /// </summary>
        public double TotalOutVolume { get; set; }

        /// <summary>
        /// 涉及总出库订单数量
        /// </summary>
        public long TotalOrderNumber { get; set; }

        /// <summary>
        /// 总出库吨位
        /// </summary>
        public double TotalOutTonnage { get; set; }

        /// <summary>
        /// 涉及总仓库数量
        /// </summary>
        public long TotalStockNumber { get; set; }

        /// <summary>
        /// 涉及总客户数量
        /// </summary>
        public long TotalCustomerNumber { get; set; }

        /// <summary>
        /// 总出库货品数量
        /// </summary>
        public long TotalProductNumber { get; set; }

    }
}
