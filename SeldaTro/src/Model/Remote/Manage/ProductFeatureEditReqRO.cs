/*
 * Like ProductFeatureAddReqRO, but also carries the feature's string Id.
 */
namespace SeldaTro.Model.Remote.Manage
{
    public class ProductFeatureEditReqRO
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public int Sequence { get; set; }
    }
}
