/*
 * A member product order ready for payment. It is like PurchaserMemberProductOrderRespRO without
 * the pay amount, pay time, status or timestamps, but it adds a PayUrl.
 */
namespace SeldaTro.Model.Remote
{
    public class PurchaserMemberProductPayOrderRespRO
    {
        public string Id { get; set; }

        public string Sn { get; set; }

        public string MemberProductId { get; set; }

        public string MemberProductName { get; set; }

        public string MemberProductShortName { get; set; }

        public decimal? SalePrice { get; set; }

        public decimal? SavePrice { get; set; }

        public string PayChannel { get; set; }

        public string PayUrl { get; set; }
    }
}
