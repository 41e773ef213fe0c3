namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 产品子类型结存视图实体
    /// </summary>
    public class ProductFeatureRemainSummaryVo
    {
        /// <summary>
        /// 产品子类型ID
        /// </summary>
        public string ProductFeatureId { get; set; }

        /// <summary>
        /// 产品子类型名称
        /// </summary>
        public string ProductFeatureName { get; set; }

        /// <summary>
        /// 排序号
        /// </summary>
        public int ProductFeatureSequence { get; set; }

        /// <summary>
        /// 收购件数
        /// </summary>
        public long CollectAmount { get; set; }

        /// <summary>
        /// 收购方数
        /// </summary>
        public double CollectVolume { get; set; }

        /// <summary>
        /// 收购价格
        /// </summary>
        public decimal CollectPrice { get; set; }

        /// <summary>
        /// 收购均价
        /// </summary>
        public decimal CollectAvgPrice { get; set; }

        /// <summary>
        /// 收购公斤
        /// </summary>
        public double CollectTunnage { get; set; }

        /// <summary>
        /// 销售件数
        /// </summary>
        public long SaleAmount { get; set; }

        /// <summary>
        /// 销售方数
        /// </summary>
        public double SaleVolume { get; set; }

        /// <summary>
        /// 销售价格
        /// </summary>
        public decimal SalePrice { get; set; }

        /// <summary>
        /// 销售均价
        /// </summary>
        public decimal? SaleAvgPrice { get; set; }

        /// <summary>
        /// 销售公斤
        /// </summary>
        public double SaleTunnage { get; set; }

        /// <summary>
        /// 结存件数
        /// </summary>
        public long RemainAmount { get; set; }

        /// <summary>
        /// 结存方数
        /// </summary>
        public double RemainVolume { get; set; }

        /// <summary>
        /// 结存价格
        /// </summary>
        public decimal RemainPrice { get; set; }

        /// <summary>
        /// 结存均价
        /// </summary>
        public decimal? RemainAvgPrice { get; set; }

        /// <summary>
        /// 结存公斤
        /// </summary>
        public double RemainTunnage { get; set; }
    }
}
