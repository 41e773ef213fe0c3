/*
 * Per-product figures for collected, sold and remaining quantities, each given as volume, price
 * and average price. It also carries profit and loss amounts, rates and a total asset amount.
 */
namespace SeldaTro.Model.Remote
{
    public class ProfitProductRespRO
    {
        /// <summary>
        /// FeatureId and FeatureName are public fields, not properties, so reflection that reads
        /// only properties skips them.
        /// </summary>
        public string FeatureId;
        public string FeatureName;
        public string ProductId { get; set; }

        public string ProductName { get; set; }

        /// <summary>
        /// Volumes and rates are nullable doubles while money amounts are nullable decimals, so
        /// mixing the two in arithmetic needs an explicit cast.
        /// </summary>
        public double? ExchangeCollectVolume { get; set; }

        public decimal? ExchangeCollectPrice { get; set; }

        public decimal? ExchangeCollectAvgPrice { get; set; }

        public double? ExchangeSaleVolume { get; set; }

        public decimal? ExchangeSalePrice { get; set; }

        public decimal? ExchangeSaleAvgPrice { get; set; }

        public double? RemainVolume { get; set; }

        public decimal? RemainPrice { get; set; }

        public decimal? RemainAvgPrice { get; set; }

        public decimal? RemainProfitLossCost { get; set; }

        public decimal? RemainActualCost { get; set; }

        public decimal? ProfitLossPrice { get; set; }

        public double? ProfitLossRate { get; set; }

        public double? ProfitRate { get; set; }

        public decimal? TotalAssetPrice { get; set; }

    }
}
