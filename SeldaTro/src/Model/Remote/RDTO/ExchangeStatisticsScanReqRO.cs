/*
 * Filter for a statistics scan over a time range, product, shipper ids, feature ids and single
 * volumes, with paging.
 */
using System.Collections.Generic;

namespace SeldaTro.Model.Remote.RDTO
{
    public class ExchangeStatisticsScanReqRO
    {
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public string ProductId { get; set; }
        public List<string> ShipperIdList { get; set; }
        public List<string> FeatureIdList { get; set; }
        /// <summary>
        /// Paging starts at page 1 with 30 rows when the caller leaves these unset.
        /// </summary>
        public int PageIndex { get; set; } = 1;
        public int PageSize { get; set; } = 30;
        public List<double> SingleVolumeList { get; set; }
    }
}
