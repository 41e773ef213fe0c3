/*
 * Holds three non-nullable warning thresholds typed long, decimal and double.
 */
namespace SeldaTro.Model.Remote.RDTO
{
    public class PurchaserConfigWarningSaveReqRO
    {
        public long AmountWarning { get; set; }
        public decimal PriceWarning { get; set; }
        public double VolumeWarning { get; set; }
    }
}
