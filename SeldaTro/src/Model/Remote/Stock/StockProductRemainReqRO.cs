/*
 * Request with a StockId, a StockCustomerId and a list of product id strings.
 */
using System.Collections.Generic;

namespace SeldaTro.Model.Remote.Stock
{
    public class StockProductRemainReqRO
    {
        public string StockId { get; set; }

        public string StockCustomerId { get; set; }

        public List<string> ProductIdList { get; set; }

    }
}
