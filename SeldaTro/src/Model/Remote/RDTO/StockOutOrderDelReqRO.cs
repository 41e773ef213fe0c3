/*
 * Delete request for a stock-out order; the order and each listed item carry their own Id and
 * nullable Deleted value, and the item Id is virtual.
 */
using System.Collections.Generic;

namespace SeldaTro.Model.Remote.RDTO
{
    public class StockOutOrderItemDelReqRO
    {
        public virtual string Id { get; set; }
        public int? Deleted { get; set; }
    }
    public class StockOutOrderDelReqRO
    {
        public string Id { get; set; }
        public int? Deleted { get; set; }
        public List<StockOutOrderItemDelReqRO> StockOrderItemList { get; set; }
    }

}
