namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// Customer option for a stock-out order: Id, name and phone only.
    /// </summary>
    public class StockOutCustomerVo
    {
        /// <summary>
        /// 仓库客户Id
        /// </summary>
        public string StockCustomerId { get; set; }

        /// <summary>
        /// 仓库客户名称
        /// </summary>
        public string StockCustomerName { get; set; }

        /// <summary>
        /// 仓库客户手机号
        /// </summary>
        public string StockCustomerPhone { get; set; }
    }
}
