using System.Collections.Generic;

namespace SeldaTro.Model.Remote.RDTO
{
    /// <summary>
    /// Members are virtual so that a derived request can override them. Unlike the order scans,
    /// this request has no Keyword or Status.
    /// </summary>
    public class StockRemainScanReqRO
    {
        /// <summary>
        /// 库房ID组
        /// </summary>
        public virtual List<string> StockIdList { get; set; }

        /// <summary>
        /// 收货商ID组
        /// </summary>
        public virtual List<string> CustomIdList { get; set; }

        /// <summary>
        /// 产品ID组
        /// </summary>
        public virtual List<string> ProductIdList { get; set; }

        /// <summary>
        /// 产品特征ID组
        /// </summary>
        public virtual List<string> FeatureIdList { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public virtual string StartTime { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        public virtual string EndTime { get; set; }

        /// <summary>
        /// Unset paging asks for page 1 with 30 rows per page.
        /// </summary>
        public virtual int PageIndex { get; set; } = 1;
        public virtual int PageSize { get; set; } = 30;
    }
}
