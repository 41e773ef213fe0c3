namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 整体扫描变化趋势时间
    /// </summary>
    public class TrackDataTrendVo
    {
        /// <summary>
        /// 扫描时间
        /// </summary>
        public string ScanTime { get; set; }

        /// <summary>
        /// 扫描总数
        /// </summary>
        public long? ScanCount { get; set; }

    }
}
