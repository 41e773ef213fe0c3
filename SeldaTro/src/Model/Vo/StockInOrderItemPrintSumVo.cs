namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// Footer totals for a printed stock-in order. FeatureCount is an int; TotalAmount is a long.
    /// </summary>
    public class StockInOrderItemPrintSumVo
    {
        /// <summary>
        /// 规格数
        /// </summary>
        public int FeatureCount { get; set; }
        /// <summary>
        /// 总体积
        /// </summary>
        public double TotalVolume { get; set; }
        /// <summary>
        ///  总数量
        /// </summary>
        public long TotalAmount { get; set; }
    }
}
