namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 体积
    /// </summary>
    public class ExchangeReportVolumeRespRO
    {
        /// <summary>
        /// 日期，yyyy-MM-dd格式
        /// </summary>
        public string OrderTime { get; set; }

        /// <summary>
        /// 体积（单位：斤）
        /// </summary>
        public double? Volume { get; set; }
    }
}
