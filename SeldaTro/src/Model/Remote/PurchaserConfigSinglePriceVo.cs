/*
 * Same shape as PurchaserConfigProductSinglePriceRespRO, but its list holds ProductVo entries
 * instead.
 */
using System.Collections.Generic;

namespace SeldaTro.Model.Remote
{
    public class PurchaserConfigSinglePriceVo
    {
        public string ConfigValue { get; set; }

        public List<SeldaTro.Model.Vo.ProductVo> ProductList { get; set; }
    }
}
