using System;

namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 首页本年统计
    /// </summary>
    public class HomeYearCollectRespRO
    {
        /// <summary>
        /// 本年交易总体积
        /// </summary>
        public double? TotalCollectVolume { get; set; }

        /// <summary>
        /// 本年交易总吨数
        /// </summary>
        public double? TotalCollectTonnage { get; set; }

        /// <summary>
        /// 本年交易总价格
        /// </summary>
        public decimal? TotalCollectPrice { get; set; }

        /// <summary>
        /// 本年总平均价格
        /// </summary>
        public decimal? TotalCollectAvgPrice { get; set; }

        /// <summary>
        /// 本年交易总数量
        /// </summary>
        public long? TotalCollectAmount { get; set; }

        /// <summary>
        /// 本年交易总条数
        /// </summary>
        public long? TotalOrderNumber { get; set; }

        /// <summary>
        /// 去年交易总体积
        /// </summary>
        public double? TotalLastYearCollectVolume { get; set; }

        /// <summary>
        /// 同比
        /// </summary>
        public double Proportion { get; set; }

        /// <summary>
        /// 最后更新时间
        /// </summary>
        public DateTime? LastUpdateTime { get; set; }
    }
}
