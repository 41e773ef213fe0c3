using System.Collections.Generic;

namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 品质收购对比
    /// </summary>
    public class ExchangeReportQualityComparisonRespRO
    {
        /// <summary>
        /// 年
        /// </summary>
        public int Year { get; set; }

        /// <summary>
        /// 体积
        /// </summary>
        public List<ExchangeReportVolumeRespRO> VolumeList { get; set; }
    }
}
