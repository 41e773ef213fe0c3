namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 按省统计扫描取证
    /// </summary>
    public class TrackDataProvinceVo
    {
        /// <summary>
        /// 地区代码(统计用)
        /// </summary>
        public string RegionCode { get; set; }

        /// <summary>
        /// 地区名称
        /// </summary>
        public string RegionName { get; set; }

        /// <summary>
        /// 扫描次数
        /// </summary>
        public long? ScanCount { get; set; }

    }
}
