/*
 * One feature of a new product: a name and an int sequence.
 */
namespace SeldaTro.Model.Remote.Manage
{
    public class ProductFeatureAddReqRO
    {
        public string Name { get; set; }

        public int Sequence { get; set; }
    }
}
