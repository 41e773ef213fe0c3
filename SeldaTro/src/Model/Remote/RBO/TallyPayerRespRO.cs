namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 交易记录-客户（发货方、供应商）记账清单
    /// </summary>
    public class TallyPayerRespRO
    {
        /// <summary>
        /// 序号
        /// </summary>
        public long Serial { get; set; }

        /// <summary>
        /// ID
        /// </summary>
        public long? Id { get; set; }

        /// <summary>
        /// 交易商ID,关联交易商表
        /// </summary>
        public long? TraderId { get; set; }

        /// <summary>
        /// 交易商名称,关联交易商表
        /// </summary>
        public string TraderName { get; set; }

        /// <summary>
        /// 交易商手机号码,关联交易商表
        /// </summary>
        public string TraderPhone { get; set; }

        /// <summary>
        /// 账套ID,关联交易商表
        /// </summary>
        public string AccountId { get; set; }

        /// <summary>
        /// 账套名称,关联交易商表
        /// </summary>
        public string AccountName { get; set; }

        /// <summary>
        /// 交易时间,格式yyyy-MM-dd
        /// </summary>
        public string TraderTime { get; set; }

        /// <summary>
        /// 资金类型,0-未知；1-现金；2-其他；3-欠货款
        /// </summary>
        public int? MoneyType { get; set; }

        /// <summary>
        /// 交易资金,单位元
        /// </summary>
        public decimal? Money { get; set; }

        /// <summary>
        /// 累计资金,单位元
        /// </summary>
        public decimal? AccumulateMoney { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 添加时间,格式yyyy-MM-dd HH:mm:ss
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 最近修改时间,格式yyyy-MM-dd HH:mm:ss
        /// </summary>
        public string LastUpdateTime { get; set; }
    }
}
