/*
 * Carries an integer order-type code and a free-text keyword as one search request.
 */
using NLog;


namespace SeldaTro.Model.Remote.Applet
{
    public class OrderTraceSearchReqRO
    {

        /// <summary>
        /// 调货单/调货明细/调拨单/调拨明细
        /// </summary>
        public int OrderType { get; set; }

        /// <summary>
        /// 搜索关键字
        /// </summary>
        public string Keyword { get; set; }
    }

}
