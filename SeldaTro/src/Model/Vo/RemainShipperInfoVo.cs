namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 货主结存详情视图实体
    /// </summary>
    public class RemainShipperInfoVo
    {
        /// <summary>
        /// 货主ID
        /// </summary>
        public string ShipperId { get; set; }

        /// <summary>
        /// 货主名称
        /// </summary>
        public string ShipperName { get; set; }

        /// <summary>
        /// 货主联系方式
        /// </summary>
        public string ShipperPhone { get; set; }

        /// <summary>
        /// 货主图片
        /// </summary>
        public string ShipperImgUrl { get; set; }

        /// <summary>
        /// 涉及产品总数
        /// </summary>
        public long ProductNumber { get; set; }

        /// <summary>
        /// 涉及产品子类型总数
        /// </summary>
        public long FeatureNumber { get; set; }

        /// <summary>
        /// 总结存体积
        /// </summary>
        public double RemainVolume { get; set; }

        /// <summary>
        /// 总结存吨位
        /// </summary>
        public double RemainTunnage { get; set; }
    }
}
