/*
 * Describes a product with its image reference, a nullable Enabled, string timestamps, and a
 * nested list of ProductFeatureRespRO entries that is null unless set.
 */
using System.Collections.Generic;

namespace SeldaTro.Model.Remote
{
    public class ProductRespRO
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string ImgId { get; set; }

        public string ImgUrl { get; set; }

        public int? Enabled { get; set; }

        public string AddTime { get; set; }

        public string LastUpdateTime { get; set; }

        public List<ProductFeatureRespRO> ProductFeatureList { get; set; }
    }
}
