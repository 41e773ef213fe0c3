namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 溯源扫描产品报表
    /// </summary>
    public class ScanProductReportVo
    {
        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName { get; set; }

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
