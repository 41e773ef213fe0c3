namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 货主结存详情汇总视图实体
    /// </summary>
    public class RemainShipperInfoSummaryVo
    {
        /// <summary>
        /// 货主总数
        /// </summary>
        public long TotalShipperNumber { get; set; }

        /// <summary>
        /// 产品总数
        /// </summary>
        public long TotalProductNumber { get; set; }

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
