/*
 * Holds one print row of collected, sold and remaining figures for a feature. Every figure is
 * nullable, so a row can leave any value unset instead of holding zero.
 */
namespace SeldaTro.Model.Vo
{
    public class RemainFormInfoPrintVo
    {
        public string FeatureName { get; set; }

        public string FeatureId { get; set; }

        public long? CollectAmount { get; set; }

        public double? CollectVolume { get; set; }

        /// <summary>
        /// Collect and sale each carry both a Tonnage and a Tunnage property, which are separate
        /// values; the remain figures have only RemainTonnage.
        /// </summary>
        public double? CollectTonnage { get; set; }

        public decimal? CollectPrice { get; set; }

        public decimal? CollectAvgPrice { get; set; }

        public double? CollectTunnage { get; set; }

        public long? SaleAmount { get; set; }

        public double? SaleVolume { get; set; }

        public double? SaleTonnage { get; set; }

        public decimal? SaleAvgPrice { get; set; }

        public decimal? SalePrice { get; set; }

        public double? SaleTunnage { get; set; }

        /// <summary>
        /// Nothing here derives the remain figures from collect minus sale, so whoever fills the
        /// row must set them.
        /// </summary>
        public long? RemainAmount { get; set; }

        public double? RemainVolume { get; set; }

        public decimal? RemainPrice { get; set; }

        public decimal? RemainAvgPrice { get; set; }

        public double? RemainTonnage { get; set; }
    }
}
