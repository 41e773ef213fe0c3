/*
 * Pairs an Id with a non-nullable OriginPrice that reads 0 when unset.
 */
namespace SeldaTro.Model.Remote
{
    public class AdjustOriginPriceRespRO
    {
        public string Id { get; set; }

        public decimal OriginPrice { get; set; }
    }
}
