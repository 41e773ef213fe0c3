/*
 * Mirror of StockOutCustomerReqRO: a CustomerId with a nullable Enabled int.
 */
namespace SeldaTro.Model.Remote.Stock
{
    public class StockOutStockReqRO
    {
        public string CustomerId { get; set; }

        public int? Enabled { get; set; }
    }
}
