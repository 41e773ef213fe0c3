namespace SeldaTro.Model.Entity
{
    /// <summary>
    /// One ledger entry for an account, tied to its source document by DataId, DataNo and DataType.
    /// Price is the signed change and AccumulatePrice the resulting balance, positive meaning the
    /// company owes the customer. Read that way, a balance of -200 followed by a Price of 500 shows
    /// 300, so the company now owes 300.
    /// </summary>
    public class AccountOrderLogVo
    {
        /// <summary>
        /// 账号日志id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 账户ID
        /// </summary>
        public string AccountId { get; set; }

        /// <summary>
        /// 账户名称
        /// </summary>
        public string AccountName { get; set; }

        /// <summary>
        /// 账户原始总额(未处理的时候使用)
        /// </summary>
        public decimal AccountOriginPrice { get; set; }

        /// <summary>
        /// 单据编号
        /// </summary>
        public string DataNo { get; set; }

        /// <summary>
        /// 单据ID
        /// </summary>
        public string DataId { get; set; }

        /// <summary>
        /// 单据类型(1:入库单,2:出库单,3:收购单,4:销售单,5:货款办理)
        /// </summary>
        public int DataType { get; set; }

        /// <summary>
        /// 订单类型(4种类型:CQ、XQ、GK、ZF)
        /// </summary>
        public string OrderTypeCode { get; set; }

        /// <summary>
        /// 订单类型(4种类型:还钱、先欠、挂靠、买方代付)(+、-、+或-、-)
        /// </summary>
        public string OrderTypeName { get; set; }

        /// <summary>
        /// 价格(正数增加,负数减少)
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// 账户金额(正数表示公司欠客户钱,负数表示客户欠公司钱,0表示没欠钱)
        /// </summary>
        public decimal AccumulatePrice { get; set; }

        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 详情
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
    }
}
