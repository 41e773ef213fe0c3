/*
 * Describes a farmer with the same members as BuyerRespRO, except that ExchangeOrderPrice is a
 * nullable decimal here instead of a nullable double.
 */
namespace SeldaTro.Model.Remote
{
    public class FarmerRespRO
    {
        public string Id { get; set; }
        public string Name { get; set; }

        public string Phone { get; set; }

        public long? ExchangeOrderCount { get; set; }

        public double? ExchangeOrderVolume { get; set; }

        public decimal? ExchangeOrderPrice { get; set; }

        public string ExchangeLastTime {get; set;}

        public string Description { get; set; }

        public string AddTime { get; set; }

        public string LastUpdateTime { get; set; }

    }
}
