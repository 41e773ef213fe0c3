/*
 * One customer entry with an id, a name and a phone, each prefixed StockCustomer.
 */
namespace SeldaTro.Model.Remote.Stock
{
    public class StockOutCustomerRespRO
    {
        public string StockCustomerId { get; set; }

        public string StockCustomerName { get; set; }

        public string StockCustomerPhone { get; set; }
    }
}
