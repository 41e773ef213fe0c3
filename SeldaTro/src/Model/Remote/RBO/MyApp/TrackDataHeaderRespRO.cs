namespace SeldaTro.Model.Remote.RBO.MyApp
{
    /// <summary>
    /// Overall totals for tracking codes; each total may be null when not supplied.
    /// </summary>
    public class TrackDataHeaderRespRO
    {
        /// <summary>
        /// 总扫码量
        /// </summary>
        public long? TotalScanCount { get; set; }

        /// <summary>
        /// 总扫码人数
        /// </summary>
        public long? TotalScanPersonCount { get; set; }

        /// <summary>
        /// 总扫码地区
        /// </summary>
        public long? TotalScanRegionCount { get; set; }

        /// <summary>
        /// 总生成量
        /// </summary>
        public long? TotalPrintCount { get; set; }
    }
}
