/*
 * Builds a stock-in order request: the header holds the time, the stock, customer and account ids,
 * and a remark, and each line is a StockInOrderItemAddReqRO with a product, a feature, an amount
 * and a single volume.
 */
using System.Collections.Generic;

namespace SeldaTro.Model.Remote.RDTO
{
    public class StockInOrderItemAddReqRO
    {
        public string ProductId { get; set; }
        public string ProductFeatureId { get; set; }
        public long? Amount { get; set; }
        /// <summary>
        /// Amount and SingleVolume are nullable, so a line can leave either unset.
        /// </summary>
        public double? SingleVolume { get; set; }
    }

    public class StockInOrderAddReqRO
    {
        public string HangId { get; set; }
        public string OrderTime { get; set; }
        public string StockId { get; set; }
        public string StockCustomerId { get; set; }
        public string Remark { get; set; }
        public string AccountId { get; set; }
        /// <summary>
        /// OtherPrice is a non-nullable decimal, so it sends 0 when not set.
        /// </summary>
        public decimal OtherPrice { get; set; }
        public List<StockInOrderItemAddReqRO> StockOrderItemList { get; set; }
    }
}
