using NLog;
using System.Collections.Generic;


namespace SeldaTro.Model.Remote.RDTO
{
    public class ExchangeRemainShipperGatherScanReqRO
    {

        /// <summary>
        /// 中间商ID
        /// </summary>
        public string ShipperId { get; set; }

        /// <summary>
        /// 产品品种ID集合
        /// </summary>
        public virtual List<string> ProductIdList { get; set; }


        /// <summary>
        /// 产品规格ID集合
        /// </summary>
        public virtual List<string> FeatureIdList { get; set; }

        /// <summary>
        /// 第几页
        /// </summary>
        public virtual int PageIndex { get; set; } = 1;


        /// <summary>
        /// 每页显示条数
        /// </summary>
        public virtual int PageSize { get; set; } = 30;

    }
}
