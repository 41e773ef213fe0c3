/*
 * Paged query with string time bounds. Device, PageIndex and PageSize are ints that read 0 when
 * unset.
 */
namespace SeldaTro.Model.Remote.Client
{
    public class PurchaserLoginLogReqRO
    {
        public string StartTime { get; set; }

        public string EndTime { get; set; }

        public int Device { get; set; }

        public int PageIndex { get; set; }

        public int PageSize { get; set; }
    }
}
