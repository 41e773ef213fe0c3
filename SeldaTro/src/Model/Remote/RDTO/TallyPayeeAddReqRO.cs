namespace SeldaTro.Model.Remote.RDTO
{
    public class TallyPayeeAddReqRO
    {
        /// <summary>
        /// 交易人姓名
        /// </summary>
        public string TraderName { get; set; }

        /// <summary>
        /// 交易人手机号
        /// </summary>
        public string TraderPhone { get; set; }

        /// <summary>
        /// 账户ID
        /// </summary>
        public string AccountId { get; set; }

        /// <summary>
        /// 记账时间
        /// </summary>
        public string TraderTime { get; set; }

        /// <summary>
        /// 支出金额
        /// </summary>
        public decimal? Money { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

    }


}
