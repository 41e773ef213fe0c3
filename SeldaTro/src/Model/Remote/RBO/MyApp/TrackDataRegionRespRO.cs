namespace SeldaTro.Model.Remote.RBO.MyApp
{
    /// <summary>
    /// Scan count per area within a province. Address holds the area code, not a street address.
    /// </summary>
    public class TrackDataRegionRespRO
    {
        /// <summary>
        /// 省编码
        /// </summary>
        public string ProvinceCode { get; set; }

        /// <summary>
        /// 省名称
        /// </summary>
        public string ProvinceName { get; set; }

        /// <summary>
        /// 区域码
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 扫码量
        /// </summary>
        public long? ScanCount { get; set; }

        /// <summary>
        /// 扫码量占比
        /// </summary>
        public long? Proportion { get; set; }
    }
}
