using NLog;


namespace SeldaTro.Model.Remote.RDTO
{
    public class ExchangeRemainTraderByProductShipperScanReqRO
    {

        /// <summary>
        /// 中间商ID
        /// </summary>
        public string ShipperId { get; set; }

        /// <summary>
        /// 产品品种ID
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// 产品规格ID
        /// </summary>
        public string FeatureId { get; set; }

        /// <summary>
        /// 第几页
        /// </summary>
        public int PageIndex { get; set; } = 1;


        /// <summary>
        /// 每页显示条数
        /// </summary>
        public int PageSize { get; set; } = 30;
    }
}
