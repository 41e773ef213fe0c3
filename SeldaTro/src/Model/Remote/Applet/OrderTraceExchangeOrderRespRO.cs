using System.Collections.Generic;
using NLog;

namespace SeldaTro.Model.Remote.Applet
{
    public class OrderTraceExchangeOrderRespRO
    {

        public string Id { get; set; }

        /// <summary>
        /// 订单编号
        /// </summary>
        public string Sn { get; set; }

        /// <summary>
        /// 订单操作（1 保存  2 提交）
        /// </summary>
        public int? ActionMode { get; set; }

        /// <summary>
        /// 交易人ID
        /// </summary>
        public string TraderId { get; set; }


        /// <summary>
        /// 交易人姓名
        /// </summary>
        public string TraderName { get; set; }

        /// <summary>
        /// 交易人姓名是否发生变化（0 否 1 是）
        /// </summary>
        public int? TraderNameChanged { get; set; }

        /// <summary>
        /// 交易人手机号
        /// </summary>
        public string TraderPhone { get; set; }

        /// <summary>
        /// 交易人手机号是否发生变化（0 否 1 是）
        /// </summary>
        public int? TraderPhoneChanged { get; set; }

        /// <summary>
        /// 中间商ID
        /// </summary>
        public string ShipperId { get; set; }


        /// <summary>
        /// 中间商名称
        /// </summary>
        public string ShipperName { get; set; }

        /// <summary>
        /// 中间商名称是否发生变化（0 否 1 是）
        /// </summary>
        public int? ShipperNameChanged { get; set; }

        /// <summary>
        /// 品种ID
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// 品种名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 品种名称是否发生变化（0 否 1 是）
        /// </summary>
        public int? ProductNameChanged { get; set; }

        /// <summary>
        /// 单据时间
        /// </summary>
        public string OrderTime { get; set; }

        /// <summary>
        /// 单据时间是否发生变化（0 否 1 是）
        /// </summary>
        public int? OrderTimeChanged { get; set; }

        /// <summary>
        /// 订单类型（1 交易单  2 服务单）
        /// </summary>
        public int? OrderType { get; set; }

        /// <summary>
        /// 订单状态（1 未完成  2 完成）
        /// </summary>
        public int? Status { get; set; }

        /// <summary>
        /// 来源（2 客户端）
        /// </summary>
        public int? Source { get; set; }

        /// <summary>
        /// 责任人ID
        /// </summary>
        public string WorkerId { get; set; }

        /// <summary>
        /// 责任人
        /// </summary>
        public string WorkerName { get; set; }
        public string OrderWorkerName { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 备注是否发生变化（0 否 1 是）
        /// </summary>
        public int? RemarkChanged { get; set; }

        /// <summary>
        /// 收款账户ID
        /// </summary>
        public string AccountId { get; set; }

        /// <summary>
        /// 收款账户名称
        /// </summary>
        public string AccountName { get; set; }

        /// <summary>
        /// 收款账户名称是否发生变化（0 否 1 是）
        /// </summary>
        public int? AccountNameChanged { get; set; }

        /// <summary>
        /// 1 现款 2 欠款
        /// </summary>
        public int? ClearingMode { get; set; }

        /// <summary>
        /// 交易体积（吨）
        /// </summary>
        public double? TotalVolume { get; set; }

        /// <summary>
        /// 交易体积是否发生变化（0 否 1 是）
        /// </summary>
        public int? TotalVolumeChanged { get; set; }

        /// <summary>
        /// 营业额
        /// </summary>
        public decimal? TotalPrice { get; set; }

        /// <summary>
        /// 营业额是否发生变化（0 否 1 是）
        /// </summary>
        public int? TotalPriceChanged { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 申请调货单货物列表
        /// </summary>
        public List<OrderTraceExchangeOrderItemRespRo> ExchangeOrderItemList { get; set; }

    }


}
