/*
 * Save request pairing a config value and product id with per-feature entries.
 */
using System.Collections.Generic;

namespace SeldaTro.Model.Remote.RDTO
{
    public class PurchaserConfigProductSinglePriceSaveReqRO
    {
        public string ConfigValue { get; set; }
        public string ProductId { get; set; }
        public List<ProductFeatureSaveReqRO> ProductFeatureList { get; set; }
    }

    /// <summary>
    /// PurchaserConfigSingleVolumeSaveReqRO uses this type too; each feature value is nullable, so
    /// a request can leave the ones it does not use unset.
    /// </summary>
    public class ProductFeatureSaveReqRO
    {
        public string Id { get; set; }
        public double? PrepareSingleVolume { get; set; }
        public decimal? FixSinglePrice { get; set; }
        public decimal? RankDifferPrice { get; set; }
    }
}
