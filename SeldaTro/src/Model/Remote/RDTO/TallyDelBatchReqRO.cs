/*
 * Lists tally record Ids to delete together; these Ids are long values.
 */
using NLog;
using System.Collections.Generic;

namespace SeldaTro.Model.Remote.RDTO
{
    public class TallyDelBatchReqRO
    {

        /// <summary>
        /// 记账ID集合
        /// </summary>
        public List<long> IdList { get; set; }

    }
}
