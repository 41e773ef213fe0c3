namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 单据跟踪查询视图实体
    /// </summary>
    public class ExchangeOrderTrackerSearchVo
    {
        /// <summary>
        /// 订单编号
        /// </summary>
        public string Sn { get; set; }

        /// <summary>
        /// 订单时间
        /// </summary>
        public string OrderTime { get; set; }
    }
}
