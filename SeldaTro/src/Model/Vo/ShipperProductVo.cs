/*
 * Flattens one shipper, product and feature into a single row with collected, sold and remaining
 * figures. Unlike the nullable print row, every figure here is non-nullable, so any value left
 * unset reads as zero.
 */
namespace SeldaTro.Model.Vo
{
    public class ShipperProductVo
    {
        public string ShipperId { get; set; }

        public string ShipperName { get; set; }

        public string ShipperPhone { get; set; }

        public string ImgUrl { get; set; }

        public string ProductId { get; set; }

        public string ProductName { get; set; }

        public string ProductFeatureId { get; set; }

        public string ProductFeatureName { get; set; }

        public int ProductFeatureSequence { get; set; }

        public long CollectAmount { get; set; }

        public double CollectVolume { get; set; }

        public decimal CollectPrice { get; set; }

        /// <summary>
        /// Collect and sale use Tunnage names while the remain figure uses RemainTonnage. Code that
        /// maps these rows onto the print row must pair the fields by name.
        /// </summary>
        public double CollectTunnage { get; set; }

        public decimal CollectAvgPrice { get; set; }

        public long SaleAmount { get; set; }

        public double SaleVolume { get; set; }

        public decimal SalePrice { get; set; }

        public double SaleTunnage { get; set; }

        public decimal SaleAvgPrice { get; set; }

        public long RemainAmount { get; set; }

        public double RemainVolume { get; set; }

        public decimal RemainPrice { get; set; }

        /// <summary>
        /// RemainTonnage sits with the remain values; no tonnage is derived here from collect and
        /// sale.
        /// </summary>
        public double RemainTonnage { get; set; }

        public decimal RemainAvgPrice { get; set; }

    }
}
