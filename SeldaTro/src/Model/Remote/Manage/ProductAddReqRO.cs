/*
 * Holds a new product's name, enabled flag, image URL and features; the features carry no Id,
 * unlike those in the edit request.
 */
using System.Collections.Generic;

namespace SeldaTro.Model.Remote.Manage
{
    public class ProductAddReqRO
    {
        public string Name { get; set; }

        public int Enabled { get; set; }

        public string ImageUrl { get; set; }

        public List<ProductFeatureAddReqRO> ProductFeatureList { get; set; }
    }
}
