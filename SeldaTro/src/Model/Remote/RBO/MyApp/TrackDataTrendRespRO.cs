namespace SeldaTro.Model.Remote.RBO.MyApp
{
    /// <summary>
    /// Scan count for one point in time, used for trends.
    /// </summary>
    public class TrackDataTrendRespRO
    {
        /// <summary>
        /// 扫码时间
        /// </summary>
        public string ScanTime { get; set; }

        /// <summary>
        /// 扫码量
        /// </summary>
        public long? ScanCount { get; set; }
    }
}
