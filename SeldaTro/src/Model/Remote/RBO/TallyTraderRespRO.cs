namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 交易商表
    /// </summary>
    public class TallyTraderRespRO
    {
        /// <summary>
        /// ID
        /// </summary>
        public long? Id { get; set; }

        /// <summary>
        /// 交易商名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 交易商联系方式（手机号码）
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// 应收账款笔数（线上交易商），线上交易商的销售订单，为交易商应该支付的货款
        /// </summary>
        public int? TallyPayeeNumber { get; set; }

        /// <summary>
        /// 应收账款总金额（线上交易商），单位元
        /// </summary>
        public decimal? TallyPayeeMoney { get; set; }

        /// <summary>
        /// 应付账款笔数（非线上交易商，发货方供应商），发货方供应商的收购订单，为应该支付发货方供应商的货款
        /// </summary>
        public int? TallyPayerNumber { get; set; }

        /// <summary>
        /// 应付账款总金额（非线上交易商，发货方供应商），单位元
        /// </summary>
        public decimal? TallyPayerMoney { get; set; }

        /// <summary>
        /// 总应收差额金额，单位元，（商户所有的账户的应收账款总金额——除发货方供应商外的所有账户的应付账款总金额）
        /// </summary>
        public decimal? TallyDifferMoney { get; set; }

        /// <summary>
        /// 创建时间，格式yyyy-MM-dd HH:mm:ss
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 最后更新时间，格式yyyy-MM-dd HH:mm:ss
        /// </summary>
        public string LastUpdateTime { get; set; }

        /// <summary>
        /// 是否已删除:　0-否；1-是
        /// </summary>
        public int? Deleted { get; set; }
    }
}
