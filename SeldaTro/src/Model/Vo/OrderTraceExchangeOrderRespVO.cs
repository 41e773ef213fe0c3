/*
 * Response shape for tracing one exchange order. Trader name and phone, shipper and product names,
 * order time, remark, account name, total volume and total price each sit next to a nullable int
 * ...Changed marker. The order's line items come as a list. Every numeric field is nullable, so an
 * absent value stays null instead of reading as zero.
 */
using System.Collections.Generic;

namespace SeldaTro.Model.Vo
{
    public class OrderTraceExchangeOrderRespVO
    {
         public string Id { get; set; }
        public string Sn { get; set; }

        public int? ActionMode { get; set; }
        public string TraderId { get; set; }
        public string TraderName { get; set; }
        /// <summary>
        /// Each ...Changed marker directly follows the value it belongs to, and it is null when not
        /// set.
        /// </summary>
        public int? TraderNameChanged { get; set; }
        public string TraderPhone { get; set; }
        public int? TraderPhoneChanged { get; set; }
        public string ShipperId { get; set; }
        public string ShipperName { get; set; }
        public int? ShipperNameChanged { get; set; }
        public string ProductId { get; set; }
        public string ProductName { get; set; }
        public int? ProductNameChanged { get; set; }

        public string OrderTime { get; set; }
        public int? OrderTimeChanged { get; set; }

        public int? OrderType { get; set; }
        public int? Source { get; set; }

        public string WorkerId { get; set; }
        public string WorkerName { get; set; }
        /// <summary>
        /// WorkerName and OrderWorkerName are two separate strings, and neither has a ...Changed
        /// marker.
        /// </summary>
        public string OrderWorkerName { get; set; }

        public string Remark { get; set; }
        public int? RemarkChanged { get; set; }

        public string AccountId { get; set; }
        public string AccountName { get; set; }
        public int? AccountNameChanged { get; set; }
        public int? ClearingMode { get; set; }

        public double? TotalVolume { get; set; }
        public int? TotalVolumeChanged { get; set; }
        public decimal? TotalPrice { get; set; }
        public int? TotalPriceChanged { get; set; }

        public string AddTime { get; set; }


        /// <summary>
        /// Null until assigned, so check it before iterating the items.
        /// </summary>
        public List<OrderTraceExchangeOrderItemRespVO> ExchangeOrderItemList { get; set; }

    }
}
