/*
 * Save request for lock screen settings: a time type code and a timeout.
 */
namespace SeldaTro.Model.Remote.RDTO
{
    public class PurchaserConfigLockScreenSaveReqRO
    {
        public int TimeType { get; set; }
        public int Timeout { get; set; }
    }
}
