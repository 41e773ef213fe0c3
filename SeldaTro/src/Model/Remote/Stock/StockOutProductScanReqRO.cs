/*
 * Search request for a stock-out scan: a keyword, stock and stock customer ids, and paging by
 * index and size.
 */
namespace SeldaTro.Model.Remote.Stock
{
    public class StockOutProductScanReqRO
    {
        public string Keyword { get; set; }

        public string StockId { get; set; }

        public string StockCustomerId { get; set; }

        public int PageIndex { get; set; }

        public int PageSize { get; set; }
    }
}
