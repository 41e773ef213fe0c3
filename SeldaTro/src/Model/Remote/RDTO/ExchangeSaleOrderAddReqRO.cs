/*
 * Request shape for adding an exchange sale order; it matches the collect-order add request except
 * buyer name and phone replace the farmer fields.
 */
using System.Collections.Generic;

namespace SeldaTro.Model.Remote.RDTO
{
    public class ExchangeSaleOrderAddReqRO
    {


        public string BuyerName { get; set; }

        public string BuyerPhone { get; set; }

        public string ShipperId { get; set; }

        public string ProductId { get; set; }

        public string OrderTime { get; set; }

        public string Remark { get; set; }

        public string AccountId { get; set; }

        public int? ClearingMode { get; set; }

        /// <summary>
        /// Item rows carry no Id, unlike the edit request's items.
        /// </summary>
        public List<ExchangeSaleOrderItemAddReqRO> ExchangeOrderItemList { get; set; }


    }
}
