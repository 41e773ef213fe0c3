/*
 * Request pairing a StockId with a nullable Enabled int.
 */
namespace SeldaTro.Model.Remote.Stock
{
    public class StockOutCustomerReqRO
    {
        public string StockId { get; set; }

        public int? Enabled { get; set; }
    }
}
