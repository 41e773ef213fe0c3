namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 产品结存详情视图实体
    /// </summary>
    public class RemainProductInfoVo
    {
        /// <summary>
        /// 产品ID
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 产品图片
        /// </summary>
        public string ProductImageUrl { get; set; }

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
        /// 产品总数
        /// </summary>
        public long ProductNumber { get; set; }

        /// <summary>
        /// 货主总数
        /// </summary>
        public long ShipperNumber { get; set; }

        /// <summary>
        /// 剩余体积
        /// </summary>
        public double RemainVolume { get; set; }

        /// <summary>
        /// 剩余吨位
        /// </summary>
        public double RemainTunnage { get; set; }
    }
}
