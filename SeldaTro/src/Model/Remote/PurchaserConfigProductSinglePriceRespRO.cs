/*
 * A ConfigValue string paired with a list of ProductRespRO entries.
 */
using System.Collections.Generic;

namespace SeldaTro.Model.Remote
{
    public class PurchaserConfigProductSinglePriceRespRO
    {
        public string ConfigValue { get; set; }

        public List<ProductRespRO> ProductList { get; set; }
    }
}
