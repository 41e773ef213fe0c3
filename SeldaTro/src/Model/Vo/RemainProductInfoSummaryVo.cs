namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 产品结存详情汇总视图实体
    /// </summary>
    public class RemainProductInfoSummaryVo
    {
        /// <summary>
        /// 货主数
        /// </summary>
        public long TotalShipperNumber { get; set; }

        /// <summary>
        /// 子产品数
        /// </summary>
        public long TotalFeatureNumber { get; set; }

        /// <summary>
        /// 总结存体积
        /// </summary>
        public double TotalRemainVolume { get; set; }

        /// <summary>
        /// 总结存吨位
        /// </summary>
        public double TotalRemainTunnage { get; set; }
    }
}
