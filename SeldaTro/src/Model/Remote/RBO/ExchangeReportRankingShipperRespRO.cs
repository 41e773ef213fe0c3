namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 发货方排行响应RO
    /// </summary>
    public class ExchangeReportRankingShipperRespRO
    {
        /// <summary>
        /// 发货方排行
        /// </summary>
        public int? Rank { get; set; }

        /// <summary>
        /// 发货方ID
        /// </summary>
        public string ShipperId { get; set; }

        /// <summary>
        /// 发货方姓名
        /// </summary>
        public string ShipperName { get; set; }

        /// <summary>
        /// 发货方手机号
        /// </summary>
        public string ShipperPhone { get; set; }

        /// <summary>
        /// 收购体积（单位：斤）
        /// </summary>
        public double? CollectVolume { get; set; }

        /// <summary>
        /// 收购吨重（单位：吨）
        /// </summary>
        public double? CollectTonnage { get; set; }

        /// <summary>
        /// 销售体积（单位：斤）
        /// </summary>
        public double? SaleVolume { get; set; }

        /// <summary>
        /// 销售吨重（单位：吨）
        /// </summary>
        public double? SaleTonnage { get; set; }

        /// <summary>
        /// 库存体积（单位：斤）
        /// </summary>
        public double? RemainVolume { get; set; }

        /// <summary>
        /// 交易总体积（单位：斤）
        /// </summary>
        public double? SummaryVolume { get; set; }
    }
}
