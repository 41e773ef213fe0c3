namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 农产品采收订单明细
    /// </summary>
    public class CollectOrderDescVo
    {
        /// <summary>
        /// 主键编号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 订单编号
        /// </summary>
        public string Sn { get; set; }

        /// <summary>
        /// 农户编号
        /// </summary>
        public string FarmerId { get; set; }

        /// <summary>
        /// 农户名称
        /// </summary>
        public string FarmerName { get; set; }

        /// <summary>
        /// 农户手机号
        /// </summary>
        public string FarmerPhone { get; set; }

        /// <summary>
        /// 账目编号
        /// </summary>
        public string AccountId { get; set; }

        /// <summary>
        /// 账目名称
        /// </summary>
        public string AccountName { get; set; }

        /// <summary>
        /// 运送人编号
        /// </summary>
        public string ShipperId { get; set; }

        /// <summary>
        /// 运输人名称
        /// </summary>
        public string ShipperName { get; set; }

        /// <summary>
        /// 产品编号
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 采收时间
        /// </summary>
        public string OrderTime { get; set; }

        /// <summary>
        /// 来源(0:实体店;1:农特APP;2:农夫APP;3:网站)
        /// </summary>
        public int Source { get; set; }

        /// <summary>
        /// 农产品采收订单明细编号
        /// </summary>
        public string OrderItemId { get; set; }

        /// <summary>
        /// 产品规格编号
        /// </summary>
        public string FeatureId { get; set; }

        /// <summary>
        /// 产品规格名称
        /// </summary>
        public string FeatureName { get; set; }

        /// <summary>
        /// 每箱重量
        /// </summary>
        public double SingleVolume { get; set; }

        /// <summary>
        /// 重量
        /// </summary>
        public double Volume { get; set; }

        /// <summary>
        /// 价格(元)
        /// </summary>
        public decimal UnitPrice { get; set; }

        /// <summary>
        /// 金额(元)
        /// </summary>
        public decimal Price { get; set; }
    }
}
