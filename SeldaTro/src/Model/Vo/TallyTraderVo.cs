namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 商户管理
    /// </summary>
    public class TallyTraderVo
    {
        /// <summary>
        /// 主键编号
        /// </summary>
        public long? Id { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 联系方式
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// 交易笔数(付款方)
        /// </summary>
        public int? TallyPayeeNumber { get; set; }

        /// <summary>
        /// 金额(付款方)
        /// </summary>
        public decimal? TallyPayeeMoney { get; set; }

        /// <summary>
        /// 交易笔数(收款方)
        /// </summary>
        public int? TallyPayerNumber { get; set; }

        /// <summary>
        /// 金额(收款方)
        /// </summary>
        public decimal? TallyPayerMoney { get; set; }

        /// <summary>
        /// 欠款金额
        /// </summary>
        public decimal? TallyDifferMoney { get; set; }

        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 最后更新时间
        /// </summary>
        public string LastUpdateTime { get; set; }

        /// <summary>
        /// 删除标识
        /// </summary>
        public int? Deleted { get; set; }
    }
}
