using System.Collections.Generic;

namespace SeldaTro.Model.Remote.RDTO
{
    public class ExchangeSaleOrderEditReqRO
    {

        /// <summary>
        /// ID
        /// </summary>
        public string Id { get; set; }


        /// <summary>
        /// 购货商姓名
        /// </summary>
        public string BuyerName { get; set; }


        /// <summary>
        /// 购货商电话
        /// </summary>
        public string BuyerPhone { get; set; }


        /// <summary>
        /// 中间商ID
        /// </summary>
        public string ShipperId { get; set; }

        /// <summary>
        /// 品种ID
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// 单据时间
        /// </summary>
        public string OrderTime { get; set; }


        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 收款账户ID
        /// </summary>
        public string AccountId { get; set; }


        /// <summary>
        /// 1 现款 2 欠款
        /// </summary>
        public int? ClearingMode { get; set; }


        /// <summary>
        ///申请调货单货物列表
        /// </summary>
        public List<ExchangeSaleOrderItemEditReqRO> ExchangeOrderItemList { get; set; }


    }
}
