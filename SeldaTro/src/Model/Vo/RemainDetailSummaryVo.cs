namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 结存明细统计视图实体
    /// </summary>
    public class RemainDetailSummaryVo
    {
        /// <summary>
        /// 收购订单总体积
        /// </summary>
        public double TotalCollectVolume { get; set; }

        /// <summary>
        /// 涉及货主总数量
        /// </summary>
        public long TotalShipperNumber { get; set; }

        /// <summary>
        /// 收购总金额
        /// </summary>
        public decimal TotalCollectPrice { get; set; }

        /// <summary>
        /// 涉及产品总数量
        /// </summary>
        public long TotalProductNumber { get; set; }

        /// <summary>
        /// 销售订单总体积
        /// </summary>
        public double TotalSaleVolume { get; set; }

        /// <summary>
        /// 销售总金额
        /// </summary>
        public decimal TotalSalePrice { get; set; }

        /// <summary>
        /// 涉及产品子项总数量
        /// </summary>
        public long TotalProductFeatureNumber { get; set; }

        /// <summary>
        /// 总订单数量
        /// </summary>
        public long TotalOrderNumber { get; set; }

        /// <summary>
        /// 总结存体积
        /// </summary>
        public double TotalRemainVolume { get; set; }

        /// <summary>
        /// 总结存吨位
        /// </summary>
        public double TotalRemainTonnage { get; set; }
    }
}
