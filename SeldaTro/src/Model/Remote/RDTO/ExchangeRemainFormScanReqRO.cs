using NLog;
using System.Collections.Generic;


namespace SeldaTro.Model.Remote.RDTO
{
    public class ExchangeRemainFormScanReqRO
    {

        /// <summary>
        /// 开始时间
        /// </summary>
        public string StartTime { get; set; }


        /// <summary>
        /// 结束时间
        /// </summary>
        public string EndTime { get; set; }


        /// <summary>
        /// 产品品种ID
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// 中间商ID集合
        /// </summary>
        public List<string> ShipperIdList { get; set; }


        /// <summary>
        /// 产品规格ID
        /// </summary>
        public List<string> FeatureIdList { get; set; }




    }
}
