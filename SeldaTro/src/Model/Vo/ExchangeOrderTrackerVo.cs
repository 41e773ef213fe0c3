namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 单据跟踪视图实体
    /// </summary>
    public class ExchangeOrderTrackerVo
    {

        /// <summary>
        /// 订单编号
        /// </summary>
        public string Sn { get; set; }

        /// <summary>
        /// 描述信息
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime { get; set; }

    }
}
