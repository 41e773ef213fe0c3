/*
 * Lists expense record Ids, as strings, to delete in one request.
 */
using NLog;
using System.Collections.Generic;

namespace SeldaTro.Model.Remote.RDTO
{
    public class ExpenseDelBatchReqRO
    {

        /// <summary>
        /// 支出记录ID集合
        /// </summary>
        public List<string> IdList { get; set; }
    }
}
