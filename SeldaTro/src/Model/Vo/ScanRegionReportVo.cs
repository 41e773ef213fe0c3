namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 溯源扫描地区报表
    /// </summary>
    public class ScanRegionReportVo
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

        /// <summary>
        /// 扫描比率
        /// </summary>
        public long? Proportion { get; set; }
    }
}
