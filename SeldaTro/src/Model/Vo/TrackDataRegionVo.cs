namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 局部扫描地区统计
    /// </summary>
    public class TrackDataRegionVo
    {
        /// <summary>
        /// 省份代码
        /// </summary>
        public string ProvinceCode { get; set; }

        /// <summary>
        /// 省份名称
        /// </summary>
        public string ProvinceName { get; set; }

        /// <summary>
        /// 地区名称
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 扫描次数
        /// </summary>
        public long? ScanCount { get; set; }

        /// <summary>
        /// 扫描比率
        /// </summary>
        public long? Proportion { get; set; }
    }
}
