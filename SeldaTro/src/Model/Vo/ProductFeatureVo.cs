/*
 * One product feature with its product link and its volume and price settings as nullable numbers.
 * It also holds a remaining volume, string timestamps and an int deletion field.
 */
namespace SeldaTro.Model.Vo
{
    public class ProductFeatureVo
    {
        public string Id { get; set; }
        public int Sequence { get; set; }
        public string Name { get; set; }
        public string ProductId { get; set; }
        public string ProductName { get; set; }
        public double? PrepareSingleVolume { get; set; }
        public decimal? FixSinglePrice { get; set; }
        public decimal? RankDifferPrice { get; set; }
        public decimal? LastCollectUnitPrice { get; set; }
        public decimal? LastSaleUnitPrice { get; set; }
        /// <summary>
        /// Non-nullable double, so it reads 0 when never set.
        /// </summary>
        public double RemainVolume { get; set; }

        public string AddTime { get; set; }
        public string LastUpdateTime { get; set; }
        public int deleted { get; set; }
    }
}
