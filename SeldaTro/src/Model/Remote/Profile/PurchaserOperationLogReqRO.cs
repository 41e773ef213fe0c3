/*
 * Paged query over string time bounds, filtered by two lists of int ids. The page members are ints
 * that read 0 when unset.
 */
using System.Collections.Generic;

namespace SeldaTro.Model.Remote.Profile
{
    public class PurchaserOperationLogReqRO
    {
        public string StartTime { get; set; }

        public string EndTime { get; set; }

        public List<int> ModuleTypeIdList { get; set; }

        public List<int> ActionTypeIdList { get; set; }

        public int PageIndex { get; set; }

        public int PageSize { get; set; }
    }
}
