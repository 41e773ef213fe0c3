namespace Valnetia.Model
{
    /// <summary>
    /// 交易单类型
    /// </summary>
    public enum ExchangeOrderType
    {
        /// <summary>
        /// 收购单
        /// </summary>
        Collect = 1,

        /// <summary>
        /// 销售单
        /// </summary>
        Sale = 2
    }
}
