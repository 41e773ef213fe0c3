/*
 * Holds the same six totals as HomeToDayCollectVo: decimal volume, tonnage, price and average
 * price, plus long amount and order counts.
 */
namespace SeldaTro.Model.Vo
{
    public class HomeYesterdayCollectVo
    {
        public decimal TotalCollectVolume { get; set; }
        public decimal TotalCollectTunnage { get; set; }
        public decimal TotalCollectPrice { get; set; }
        public decimal TotalCollectAvgPrice { get; set; }
        public long TotalCollectAmount { get; set; }
        public long TotalOrderNumber { get; set; }
    }
}
