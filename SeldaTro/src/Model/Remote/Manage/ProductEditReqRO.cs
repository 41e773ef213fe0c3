/*
 * Same as ProductAddReqRO plus the product Id, and its features use ProductFeatureEditReqRO, which
 * also carries each feature's Id.
 */
using System.Collections.Generic;

namespace SeldaTro.Model.Remote.Manage
{
    public class ProductEditReqRO
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public int Enabled { get; set; }

        public string ImageUrl { get; set; }

        public List<ProductFeatureEditReqRO> ProductFeatureList { get; set; }
    }
}
