/*
 * Save request pairing a product id with a list of per-feature ProductFeatureSaveReqRO entries.
 */
using System.Collections.Generic;

namespace SeldaTro.Model.Remote.RDTO
{
    public class PurchaserConfigSingleVolumeSaveReqRO
    {
        public string ProductId { get; set; }
        public List<ProductFeatureSaveReqRO> ProductFeatureList { get; set; }
    }

}
