using System.Collections.Generic;
using NLog;

namespace SeldaTro.Model.Remote.Applet
{
    public class OrderTraceStockOrderRespRO
    {

        public string Id { get; set; }

        /// <summary>
        /// 订单动作（1 保存  2 提交）
        /// </summary>
        private int? ActionMode { get; set; }

        /// <summary>
        /// 订单编号
        /// </summary>
        public string Sn { get; set; }

        /// <summary>
        /// 单据时间
        /// </summary>
        public string OrderTime { get; set; }

        /// <summary>
        /// 单据时间是否发生变化（0 否 1 是）
        /// </summary>
        public int? OrderTimeChanged { get; set; }

        /// <summary>
        /// 订单类型（1 入库单 2 出库单）
        /// </summary>
        public int? OrderType { get; set; }

        /// <summary>
        /// ’保管机构‘ Id
        /// </summary>
        public string StockId { get; set; }

        /// <summary>
        /// ’保管机构‘名称
        /// </summary>
        public string StockName { get; set; }

        /// <summary>
        /// ’保管机构名称‘是否发生变化（0 否 1 是）
        /// </summary>
        public int? StockNameChanged { get; set; }

        /// <summary>
        /// ’保管客户‘Id
        /// </summary>
        public string StockCustomerId { get; set; }

        /// <summary>
        /// ’保管客户‘名称
        /// </summary>
        public string StockCustomerName { get; set; }

        /// <summary>
        /// '保管客户‘名称是否发生变化（0 否  1 是）
        /// </summary>
        public int? StockCustomerNameChanged { get; set; }

        /// <summary>
        /// '保管客户手机号‘
        /// </summary>
        public string StockCustomerPhone { get; set; }

        /// <summary>
        /// ’保管客户手机号‘是否发生变化（0 否 1 是）
        /// </summary>
        public int? StockCustomerPhoneChanged { get; set; }

        /// <summary>
        /// 来源（1 配置端 2 客户端 3 收购端）
        /// </summary>
        public int? Source { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 备注是否发生变化
        /// </summary>
        public int? RemarkChanged { get; set; }

        /// <summary>
        /// ’收付款账户‘ID
        /// </summary>
        public string AccountId { get; set; }

        /// <summary>
        /// ’收付款账户‘名称
        /// </summary>
        public string AccountName { get; set; }

        /// <summary>
        /// ’收付款账户名称’是否发生变化（0 否 1 是）
        /// </summary>
        public int? AccountNameChanged { get; set; }

        /// <summary>
        /// 其他金额
        /// </summary>
        public decimal? OtherPrice { get; set; }

        /// <summary>
        /// ’其他金额’否发生变化（0 否 1 是）
        /// </summary>
        public int? OtherPriceChanged { get; set; }

        /// <summary>
        /// ’责任人’ ID
        /// </summary>
        public string WorkerId { get; set; }

        /// <summary>
        /// ’责任人’名称
        /// </summary>
        public string WorkerName { get; set; }


        public string OrderWorkerName { get; set; }


        /// <summary>
        /// 创建时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 出入库单货物列表
        /// </summary>
        public List<OrderTraceStockOrderItemRespRo> StockOrderItemList { get; set; }

    }

}
