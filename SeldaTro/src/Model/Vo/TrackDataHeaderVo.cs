namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 总扫描人数，总扫描地区，总扫描次数，总打印次数
    /// </summary>
    public class TrackDataHeaderVo
    {
        /// <summary>
        /// 总扫描次数
        /// </summary>
        public long? TotalScanCount { get; set; }

        /// <summary>
        /// 总扫描人数
        /// </summary>
        public long? TotalScanPersonCount { get; set; }

        /// <summary>
        /// 总扫描地区
        /// </summary>
        public long? TotalScanRegionCount { get; set; }

        /// <summary>
        /// 总打印次数
        /// </summary>
        public long? TotalPrintCount { get; set; }

    }
}
