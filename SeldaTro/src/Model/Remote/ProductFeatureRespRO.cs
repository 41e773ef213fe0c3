/*
 * Describes one product feature, tied to a product by ProductId. The sequence, volume and prices
 * are nullable, and ProductRespRO nests a list of these.
 */
namespace SeldaTro.Model.Remote
{
    public class ProductFeatureRespRO
    {
        public string Id { get; set; }

        public string  Name { get; set; }

        public string ProductId { get; set; }

        public string ProductName { get; set; }

        public int? Sequence { get; set; }

        public double? PrepareSingleVolume { get; set; }

        public decimal? FixSinglePrice { get; set; }

        public decimal? RankDifferPrice { get; set; }

        public string AddTime { get; set; }

        public string LastUpdateTime { get; set; }


    }
}
