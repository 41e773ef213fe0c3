/*
 * Response shape for tracing one stock order, laid out like the exchange order trace. Order time,
 * stock name, customer name and phone, remark, account name and other price each carry a nullable
 * int ...Changed marker. The line items come as OrderTraceStockOrderItemRespVO entries, and every
 * numeric field is nullable.
 */
using System.Collections.Generic;

namespace SeldaTro.Model.Vo
{
    public class OrderTraceStockOrderRespVO
    {
       

        public string Id { get; set; }
        public string Sn { get; set; }

        public string OrderTime { get; set; }
        public int? OrderTimeChanged { get; set; }

        public int? OrderType { get; set; }
        public string StockId { get; set; }
        public string StockName { get; set; }
        public int? StockNameChanged { get; set; }
        public string StockCustomerId { get; set; }
        public string StockCustomerName { get; set; }
        public int? StockCustomerNameChanged { get; set; }
        public string StockCustomerPhone { get; set; }
        public int? StockCustomerPhoneChanged { get; set; }
        public int? Source { get; set; }

        public string Remark { get; set; }
        public int? RemarkChanged { get; set; }

        public string AccountId { get; set; }
        public string AccountName { get; set; }
        public int? AccountNameChanged { get; set; }

        /// <summary>
        /// Nullable decimal, so an unset other price stays null and is distinct from zero.
        /// </summary>
        public decimal? OtherPrice { get; set; }
        public int? OtherPriceChanged { get; set; }

        public string WorkerId { get; set; }
        public string WorkerName { get; set; }
        public string OrderWorkerName { get; set; }


        public string AddTime { get; set; }



        /// <summary>
        /// Null until assigned, so check it before iterating the items.
        /// </summary>
        public List<OrderTraceStockOrderItemRespVO> StockOrderItemList { get; set; }
    }
}
