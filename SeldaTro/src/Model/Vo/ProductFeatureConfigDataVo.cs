/*
 * Configuration record keyed by user and purchaser, with one product's numeric settings held as
 * strings.
 */
namespace SeldaTro.Model.Vo
{
    public class ProductFeatureConfigDataVo
    {
        public string Id { get; set; }
        public string Username { get; set; }
        public string PurchaserId { get; set; }
        public int Sequence { get; set; }

        public string ProductId { get; set; }
        /// <summary>
        /// String here, while ProductFeatureVo keeps the same field as a nullable double, so it
        /// needs parsing before arithmetic.
        /// </summary>
        public string PrepareSingleVolume { get; set; }
        public string FixSinglePrice { get; set; }
        public string RankDifferPrice { get; set; }
        public string LastCollectUnitPrice { get; set; }
        public string LastSaleUnitPrice { get; set; }
    }
}
