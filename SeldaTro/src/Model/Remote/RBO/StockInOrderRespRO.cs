using System.Collections.Generic;
using SeldaTro.Model.Remote.RDTO;

namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// Stock-in order with its item lines. OrderType 1 marks payment handling, and Status is 0 for
    /// restored and 1 for finished. Most numbers are nullable, so summing them needs ?? 0, since a
    /// null operand makes the whole sum null. OtherPrice is a plain decimal and reads as 0 when
    /// absent. StockOrderItemList stays null until set.
    /// </summary>
    public class StockInOrderRespRO
    {
        /// <summary>
        /// 入库订单id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 订单编号
        /// </summary>
        public string Sn { get; set; }

        /// <summary>
        /// 订单时间
        /// </summary>
        public string OrderTime { get; set; }

        /// <summary>
        /// 订单类型(1:货款办理)
        /// </summary>
        public int? OrderType { get; set; }

        /// <summary>
        /// 仓库ID
        /// </summary>
        public string StockId { get; set; }

        /// <summary>
        /// 仓库名称
        /// </summary>
        public string StockName { get; set; }

        /// <summary>
        /// 客户ID
        /// </summary>
        public string StockCustomerId { get; set; }

        /// <summary>
        /// 客户姓名
        /// </summary>
        public string StockCustomerName { get; set; }

        /// <summary>
        /// 客户联系电话
        /// </summary>
        public string StockCustomerPhone { get; set; }

        /// <summary>
        /// 来源
        /// </summary>
        public int? Source { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 账户ID
        /// </summary>
        public string AccountId { get; set; }

        /// <summary>
        /// 账户名称
        /// </summary>
        public string AccountName { get; set; }

        /// <summary>
        /// 费用金额
        /// </summary>
        public decimal OtherPrice { get; set; }

        /// <summary>
        /// 业务员id
        /// </summary>
        public string WorkerId { get; set; }

        /// <summary>
        /// 业务员姓名
        /// </summary>
        public string WorkerName { get; set; }
        /// <summary>
        /// 订单状态:0恢复,1完结
        /// </summary>
        public int? Status { get; set; }

        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public string LastUpdateTime { get; set; }
        /// <summary>
        /// 是否删除
        /// </summary>
        public int? Deleted { get; set; }
        /// <summary>
        /// 订单明细
        /// </summary>
        public List<StockInOrderItemRespRO> StockOrderItemList { get; set; }
    }

}
