using System;

namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 支出收入记录
    /// </summary>
    public class ExpenseVo
    {
        /// <summary>
        /// 行号
        /// </summary>
        public long RowNum { get; set; }

        /// <summary>
        /// 主键编号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 类型代码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 图标
        /// </summary>
        public string Icon { get; set; }

        /// <summary>
        /// 类型名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 类型(0:支出;1:收入)
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// 金额(元)
        /// </summary>
        public decimal? Money { get; set; }

        /// <summary>
        /// 账户余额(元)
        /// </summary>
        public decimal? AccumulateMoney { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// 操作员名称
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 账目编号
        /// </summary>
        public string AccountId { get; set; }

        /// <summary>
        /// 采购商编号
        /// </summary>
        public string PurchaserId { get; set; }

        /// <summary>
        /// 账目名称
        /// </summary>
        public string AccountName { get; set; }

        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 最后更新时间
        /// </summary>
        public string LastUpdateTime { get; set; }
    }
}
