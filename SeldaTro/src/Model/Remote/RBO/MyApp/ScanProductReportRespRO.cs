namespace SeldaTro.Model.Remote.RBO.MyApp
{
    /// <summary>
    /// Scan count per product with its share; null means absent, not zero.
    /// </summary>
    public class ScanProductReportRespRO
    {
        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 扫码数量
        /// </summary>
        public long? ScanCount { get; set; }

        /// <summary>
        /// 占比
        /// </summary>
        public long? Proportion { get; set; }
    }
}
