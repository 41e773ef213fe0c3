namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// Warehouse option for a stock-out order: Id and name only.
    /// </summary>
    public class StockOutStockVo
    {
        /// <summary>
        /// 仓库Id
        /// </summary>
        public string StockId { get; set; }

        /// <summary>
        /// 仓库名称
        /// </summary>
        public string StockName { get; set; }
    }
}
