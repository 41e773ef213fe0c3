using NLog;
using System.Collections.Generic;


namespace SeldaTro.Model.Remote.RDTO
{
    public class ExchangeRemainTraderScanReqRO
    {


        /// <summary>
        /// 开始时间
        /// </summary>
        public virtual string StartTime { get; set; }


        /// <summary>
        /// 结束时间
        /// </summary>
        public virtual string EndTime { get; set; }


        /// <summary>
        /// 中间商ID集合
        /// </summary>
        public List<string> ShipperIdList { get; set; }


        /// <summary>
        /// 产品品种ID集合
        /// </summary>
        public List<string> ProductIdList { get; set; }

        /// <summary>
        /// 订单类型（1 调货单 2 调拨单）
        /// </summary>
        public List<int> OrderTypeList { get; set; }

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
