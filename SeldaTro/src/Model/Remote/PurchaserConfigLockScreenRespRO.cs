/*
 * Holds a TimeType code and a Timeout, both ints that read 0 when unset.
 */
namespace SeldaTro.Model.Remote
{
    public class PurchaserConfigLockScreenRespRO
    {
        public int TimeType { get; set; }

        public int Timeout { get; set; }
    }
}
