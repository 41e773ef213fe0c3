using System.Collections.Generic;

namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// Stock-in order with its items. Deleted is an int flag (0 kept, 1 deleted), and SyncId and
    /// RefreshId are plain strings. Source values 3 and 4 are listed but marked as no longer
    /// handled.
    /// </summary>
    public class StockInOrderVo
    {
        /// <summary>
        /// Order Id; items refer to it through their OrderId.
        /// </summary>
        public string Id { get; set; }


        /// <summary>
        /// 订单号
        /// </summary>
        public string Sn { get; set; }

        /// <summary>
        /// 仓库Id
        /// </summary>
        public string StockId { get; set; }

        /// <summary>
        /// 仓库名称
        /// </summary>
        public string StockName { get; set; }

        /// <summary>
        /// 仓库客户Id
        /// </summary>
        public string StockCustomerId { get; set; }

        /// <summary>
        /// 仓库客户名称
        /// </summary>
        public string StockCustomerName { get; set; }

        /// <summary>
        /// 仓库客户手机号
        /// </summary>
        public string StockCustomerPhone { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        public string OrderTime { get; set; }

        /// <summary>
        /// 来源（1 本机；2 导入; 3.分享（已废除,不在业务上下文中处理）;4.动态生成（已废除,不在业务上下文中处理））
        /// </summary>
        public int Source { get; set; }

        /// <summary>
        /// 状态(1:草稿2:完成3已取消)
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 其他价格
        /// </summary>
        public decimal OtherPrice { get; set; }

        /// <summary>
        /// 账户Id
        /// </summary>
        public string AccountId { get; set; }

        /// <summary>
        /// 账户名称
        /// </summary>
        public string AccountName { get; set; }

        /// <summary>
        /// 经办人Id
        /// </summary>
        public string WorkerId { get; set; }

        /// <summary>
        /// 经办人名称
        /// </summary>
        public string WorkerName { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 最后更新时间
        /// </summary>
        public string LastUpdateTime { get; set; }

        /// <summary>
        /// 是否删除（0未删除，1已删除）
        /// </summary>
        public int Deleted { get; set; }

        /// <summary>
        /// 同步id
        /// </summary>
        public string SyncId { get; set; }

        /// <summary>
        /// 刷新id
        /// </summary>
        public string RefreshId { get; set; }

        /// <summary>
        /// 订单项
        /// </summary>
        public List<StockInOrderItemVo> StockInOrderItemList;
    }
}
