using System;

namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 商户记账(收款方)
    /// </summary>
    public class TallyPayerPrintVo
    {
        /// <summary>
        /// 主键编号
        /// </summary>
        public long? Id { get; set; }

        /// <summary>
        /// 商户编号
        /// </summary>
        public long? TraderId { get; set; }

        /// <summary>
        /// 商户名称
        /// </summary>
        public string TraderName { get; set; }

        /// <summary>
        /// 商户手机号
        /// </summary>
        public string TraderPhone { get; set; }

        /// <summary>
        /// 账目编号
        /// </summary>
        public string AccountId { get; set; }

        /// <summary>
        /// 账目名称
        /// </summary>
        public string AccountName { get; set; }

        /// <summary>
        /// 交易日期
        /// </summary>
        public DateTime TraderTime { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public decimal? Money { get; set; }

        /// <summary>
        /// 账户余额
        /// </summary>
        public decimal? AccumulateMoney { get; set; }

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
    }
}
