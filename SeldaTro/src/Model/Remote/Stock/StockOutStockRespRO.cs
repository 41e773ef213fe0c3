/*
 * One stock entry holding a StockId and a StockName.
 */
namespace SeldaTro.Model.Remote.Stock
{
    public class StockOutStockRespRO
    {
        public string StockId { get; set; }

        public string StockName { get; set; }
    }
}
