/*
 * One member product order: its Sn, product names, nullable sale, save and pay amounts, payment
 * time and channel, and a Status.
 */
namespace SeldaTro.Model.Remote
{
    public class PurchaserMemberProductOrderRespRO
    {
        public string Id { get; set; }

        public string Sn { get; set; }

        public string MemberProductId { get; set; }

        public string MemberProductName { get; set; }

        public string MemberProductShortName { get; set; }

        public decimal? SalePrice { get; set; }

        public decimal? SavePrice { get; set; }

        public decimal? PayPrice { get; set; }

        public string PayTime { get; set; }

        public string PayChannel { get; set; }

        /// <summary>
        /// Status is a plain int, so an unset value reads as 0 rather than null.
        /// </summary>
        public int Status { get; set; }

        public string AddTime { get; set; }

        public string LastUpdateTime { get; set; }

    }
}
