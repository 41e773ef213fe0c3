namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// OrderTime is held as text, not as a date value.
    /// </summary>
    public class OrderTrackerSearchRespRO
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
