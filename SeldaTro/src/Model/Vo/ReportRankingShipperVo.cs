namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 货主排名统计视图实体
    /// </summary>
    public class ReportRankingShipperVo
    {
        /// <summary>
        /// 排名
        /// </summary>
        public string Rank { get; set; }
        /// <summary>
        /// 货主ID
        /// </summary>
        public string ShipperId { get; set; }
        /// <summary>
        /// 货主名称
        /// </summary>
        public string ShipperName { get; set; }
        /// <summary>
        /// 货主联系电话
        /// </summary>
        public string ShipperPhone { get; set; }
        /// <summary>
        /// 收购体积
        /// </summary>
        public double CollectVolume { get; set; }
        /// <summary>
        /// 收购吨位
        /// </summary>
        public double CollectTonnage { get; set; }
        /// <summary>
        /// 出货体积
        /// </summary>
        public double SaleVolume { get; set; }
        /// <summary>
        /// 出货吨位
        /// </summary>
        public double SaleTonnage { get; set; }
        /// <summary>
        /// 结存体积
        /// </summary>
        public double RemainVolume { get; set; }
        /// <summary>
        /// 总体积
        /// </summary>
        public double SummaryVolume { get; set; }
    }
}
