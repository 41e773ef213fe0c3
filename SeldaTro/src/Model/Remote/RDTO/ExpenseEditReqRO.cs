using System;

namespace SeldaTro.Model.Remote.RDTO
{
    public class ExpenseEditReqRO
    {

        /// <summary>
        /// 支出记录ID
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 单据编号
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 类型（1 快速支出 2 调货支出 3 支出退货  4 收款支出）
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// 支出金额
        /// </summary>
        public decimal? Money { get; set; }

        /// <summary>
        /// 支出描述
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 负责人ID
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// 负责人名称
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 出账账户ID
        /// </summary>
        public string AccountId { get; set; }

        /// <summary>
        /// 购货商ID
        /// </summary>
        public string PurchaserId { get; set; }

        /// <summary>
        /// 出账账户名称
        /// </summary>
        public string AccountName { get; set; }

        /// <summary>
        /// 采购日期
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 最后一次变更时间
        /// </summary>
        public string LastUpdateTime { get; set; }

    }
}
