/*
 * Totals for one collection period, all five decimal, including the amount, unlike the long counts
 * in the today and yesterday totals.
 */
namespace SeldaTro.Model.Vo
{
	public class HomeLastYearCollectVo
	{
        public decimal TotalCollectVolume { get; set; }
        public decimal TotalCollectTunnage { get; set; }
        public decimal TotalCollectPrice { get; set; }
        public decimal TotalCollectAvgPrice { get; set; }
        public decimal TotalCollectAmount { get; set; }
	}
}
