namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 产品出货信息导出视图实体
    /// </summary>
    public class ExchangeSaleOrderExcelVo
    {
        /// <summary>
        /// 订单来源名称
        /// </summary>
        public string SourceName { get; set; }

        /// <summary>
        /// 订单编号
        /// </summary>
        public string Sn { get; set; }

        /// <summary>
        /// 客户ID
        /// </summary>
        public string BuyerId { get; set; }

        /// <summary>
        /// 客户名称
        /// </summary>
        public string BuyerName { get; set; }

        /// <summary>
        /// 客户联系方式
        /// </summary>
        public string BuyerPhone { get; set; }

        /// <summary>
        /// 产品ID
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 子产品ID
        /// </summary>
        public string FeatureId { get; set; }

        /// <summary>
        /// 子产品名称
        /// </summary>
        public string FeatureName { get; set; }

        /// <summary>
        /// 单价
        /// </summary>
        public decimal? UnitPrice { get; set; }

        /// <summary>
        /// 件数
        /// </summary>
        public long? Amount { get; set; }

        /// <summary>
        /// 单只体积
        /// </summary>
        public double? SingleVolume { get; set; }

        /// <summary>
        /// 总体积
        /// </summary>
        public double? Volume { get; set; }

        /// <summary>
        /// 剩余体积
        /// </summary>
        public double? RemnantVolume { get; set; }

        /// <summary>
        /// 总价格
        /// </summary>
        public decimal? Price { get; set; }

        /// <summary>
        /// 货主ID
        /// </summary>
        public string ShipperId { get; set; }

        /// <summary>
        /// 货主名称
        /// </summary>
        public string ShipperName { get; set; }

        /// <summary>
        /// 账户ID
        /// </summary>
        public string AccountId { get; set; }

        /// <summary>
        /// 账户名称
        /// </summary>
        public string AccountName { get; set; }

        /// <summary>
        /// 操作员ID
        /// </summary>
        public string WorkerId { get; set; }

        /// <summary>
        /// 操作员名称
        /// </summary>
        public string WorkerName { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 订单时间
        /// </summary>
        public string OrderTime { get; set; }

        /// <summary>
        /// 最后修改时间
        /// </summary>
        public string LastUpdateTime { get; set; }
    }
}
