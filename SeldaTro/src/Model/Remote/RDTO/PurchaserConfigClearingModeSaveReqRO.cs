/*
 * Save request holding one integer Payment setting, which sends 0 when unset.
 */
namespace SeldaTro.Model.Remote.RDTO
{
    public class PurchaserConfigClearingModeSaveReqRO
    {
        public int Payment { get; set; }
    }
}
