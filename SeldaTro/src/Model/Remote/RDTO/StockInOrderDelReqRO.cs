/*
 * Delete request for a stock-in order; the order and each listed item carry their own Id and
 * nullable Deleted value.
 */
using System.Collections.Generic;

namespace SeldaTro.Model.Remote.RDTO
{
    public class StockInOrderItemDelReqRO
    {
        public virtual string Id { get; set; }
        public int? Deleted { get; set; }
    }
    public class StockInOrderDelReqRO
    {
        public string Id { get; set; }
        public int? Deleted { get; set; }
        public List<StockInOrderItemDelReqRO> StockOrderItemList { get; set; }
    }

}
