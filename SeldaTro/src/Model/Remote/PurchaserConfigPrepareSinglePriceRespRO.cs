/*
 * Wraps a single ConfigValue, kept as a string.
 */
namespace SeldaTro.Model.Remote
{
    public class PurchaserConfigPrepareSinglePriceRespRO
    {
        public string ConfigValue { get; set; }
    }
}
