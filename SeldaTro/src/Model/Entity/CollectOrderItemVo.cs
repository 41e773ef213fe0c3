namespace SeldaTro.Model.Entity
{
    /// <summary>
    /// One line of a purchase order. Per the property comments, Volume is Amount times SingleVolume
    /// and Price is UnitPrice times Volume: 10 pieces of 0.5 m³ give 5 m³, and at 200 per m³ that
    /// is 1000. Volume is double and Price decimal, so the multiplication needs an explicit cast.
    /// </summary>
    public class CollectOrderItemVo
    {
        /// <summary>
        /// 收购订单明细id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 规格ID
        /// </summary>
        public string FeatureId { get; set; }

        /// <summary>
        /// 规格名称
        /// </summary>
        public string FeatureName { get; set; }

        /// <summary>
        /// 收购单ID
        /// </summary>
        public string CollectOrderId { get; set; }

        /// <summary>
        /// 订单编号
        /// </summary>
        public string CollectOrderSn { get; set; }

        /// <summary>
        /// 单价(单位:元/立方米)
        /// </summary>
        public decimal UnitPrice { get; set; }

        /// <summary>
        /// 只数
        /// </summary>
        public long Amount { get; set; }

        /// <summary>
        /// 剩余数量(体积立方米)
        /// </summary>
        public double RemnantVolume { get; set; }

        /// <summary>
        /// 单只体积
        /// </summary>
        public double SingleVolume { get; set; }

        /// <summary>
        /// 体积(数量*单只体积)
        /// </summary>
        public double Volume { get; set; }

        /// <summary>
        /// 金额(单价和总体积相乘)
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public string LastUpdateTime { get; set; }

        /// <summary>
        /// 是否删除
        /// </summary>
        public int deleted { get; set; }
    }
}
