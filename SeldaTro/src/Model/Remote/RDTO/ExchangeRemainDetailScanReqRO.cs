using NLog;
using System.Collections.Generic;


namespace SeldaTro.Model.Remote.RDTO
{
    public class ExchangeRemainDetailScanReqRO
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
        public virtual List<string> ShipperIdList { get; set; }


        /// <summary>
        /// 产品品种ID集合
        /// </summary>
        public virtual List<string> ProductIdList { get; set; }


        /// <summary>
        /// 产品规格ID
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
