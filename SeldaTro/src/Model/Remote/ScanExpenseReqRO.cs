using System;
using System.Collections.Generic;

namespace SeldaTro.Model.Remote
{
    /// <summary>
    /// Request for the expense scan query. StartTime and EndTime are yyyy-MM-dd strings, not
    /// DateTime values, and Type picks the record kind listed in its comment.
    /// </summary>
    public class ScanExpenseReqRO
    {
        /// <summary>
        /// 开始时间 格式yyyy-MM-dd
        /// </summary>
        public string StartTime { get; set; }

        /// <summary>
        /// 结束时间 格式：yyyy-MM-dd
        /// </summary>
        public string EndTime { get; set; }

        /// <summary>
        /// 关键词
        /// </summary>
        public string Keyword { get; set; }

        /// <summary>
        /// 类型：1支出收入2订单3销售利润4货品
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// 账户Id列表，为空则不使用账户查询
        /// </summary>
        public List<string> AccountIdList { get; set; }

        /// <summary>
        /// 页码
        /// </summary>
        public int PageIndex { get; set; }

        /// <summary>
        /// 分页大小
        /// </summary>
        public int PageSize { get; set; }
    }
}
