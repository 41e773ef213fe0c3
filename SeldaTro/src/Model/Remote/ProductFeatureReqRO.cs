/*
 * Request carrying a list of product id strings. The list is null unless it is assigned.
 */
using System.Collections.Generic;

namespace SeldaTro.Model.Remote
{
    public class ProductFeatureReqRO
    {
        public List<string> ProductIdList { get; set; }
    }
}
