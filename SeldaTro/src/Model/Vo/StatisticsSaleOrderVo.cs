/*
 * Summarises sales for one product feature: a whole-number amount, double volumes and tonnage, and
 * decimal prices.
 */
namespace SeldaTro.Model.Vo
{
    public class StatisticsSaleOrderVo
    {
        public string ProductId { get; set; }

        public string ProductName { get; set; }

        public string FeatureId { get; set; }

        public string FeatureName { get; set; }

        /// <summary>
        /// 所有销售订单中当前规格的平均单价
        /// </summary>
        public decimal AvgPrice { get; set; }

        public long Amount { get; set; }

        /// <summary>
        /// RemnantVolume is a separate value from Volume, and neither is derived from the other
        /// here.
        /// </summary>
        public double RemnantVolume { get; set; }

        public double Volume { get; set; }

        public decimal Price { get; set; }

        public double Tonnage { get; set; }

    }
}
