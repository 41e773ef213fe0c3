/*
 * Filter for a profit list: time range, shipper ids, product id and feature ids; its virtual
 * properties let subclasses override them.
 */
using System.Collections.Generic;

namespace SeldaTro.Model.Remote.RDTO
{
    public class ScanProfitListReqRO
    {
        public virtual string StartTime { get; set; }
        public virtual string EndTime { get; set; }
        public virtual List<string> ShipperIdList { get; set; }
        public virtual string ProductId { get; set; }
        public virtual List<string> FeatureIdList { get; set; }
    }
}
