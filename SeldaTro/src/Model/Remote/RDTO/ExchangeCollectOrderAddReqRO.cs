/*
 * Request shape for adding an exchange collect order: header fields for farmer, shipper, product,
 * time, remark and account, plus the item rows.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace SeldaTro.Model.Remote.RDTO
{
    public class ExchangeCollectOrderAddReqRO
    {


        public string FarmerName { get; set; }

        public string FarmerPhone { get; set; }

        public string ShipperId { get; set; }

        public string ProductId { get; set; }

        public string OrderTime { get; set; }

        public string Remark { get; set; }

        public string AccountId { get; set; }

        /// <summary>
        /// Nullable, so an unsent value stays null instead of becoming zero.
        /// </summary>
        public int? ClearingMode { get; set; }

        public List<ExchangeCollectOrderItemAddReqRO> ExchangeOrderItemList { get; set; }

    }
}
