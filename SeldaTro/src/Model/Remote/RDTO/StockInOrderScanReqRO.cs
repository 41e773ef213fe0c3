/*
 * Filter for scanning stock-in orders by time range, keyword, status and several id lists, with
 * paging.
 */
using System.Collections.Generic;

namespace SeldaTro.Model.Remote.RDTO
{
    public class StockInOrderScanReqRO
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
        /// Keyword is a single string, while the filters below take lists of ids.
        /// </summary>
        public string Keyword { get; set; }
        /// <summary>
        /// Status is set to 0 explicitly, which matches the int default; a caller must assign
        /// another value to send anything else.
        /// </summary>
        public int Status { get; set; } = 0;
        /// <summary>
        /// 库房ID组
        /// </summary>
        public List<string> StockIdList { get; set; }
        /// <summary>
        /// 收货商ID组
        /// </summary>
        public List<string> CustomIdList { get; set; }
        /// <summary>
        /// 产品ID组
        /// </summary>
        public List<string> ProductIdList { get; set; }
        /// <summary>
        /// 产品特征ID组
        /// </summary>
        public List<string> FeatureIdList { get; set; }
        /// <summary>
        /// Account ids, sent like the other id lists and null until assigned.
        /// </summary>
        public List<string> AccountIdList { get; set; }
        /// <summary>
        /// Paging starts at page 1 with 30 rows unless the caller changes it.
        /// </summary>
        public int PageIndex { get; set; } = 1;
        public int PageSize { get; set; } = 30;
    }
}
