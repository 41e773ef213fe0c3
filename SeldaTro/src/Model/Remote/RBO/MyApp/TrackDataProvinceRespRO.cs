namespace SeldaTro.Model.Remote.RBO.MyApp
{
    /// <summary>
    /// Scan count aggregated per province; ScanCount may be null.
    /// </summary>
    public class TrackDataProvinceRespRO
    {
        /// <summary>
        /// 省编码
        /// </summary>
        public string RegionCode { get; set; }

        /// <summary>
        /// 省名称
        /// </summary>
        public string RegionName { get; set; }

        /// <summary>
        /// 扫码量
        /// </summary>
        public long? ScanCount { get; set; }
    }
}
