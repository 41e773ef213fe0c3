namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 采购商登录日志
    /// </summary>
    public class PurchaserLoginLogVo
    {
        /// <summary>
        /// 主键编号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 城市编号
        /// </summary>
        public string CityId { get; set; }

        /// <summary>
        /// 城市名称
        /// </summary>
        public string CityName { get; set; }

        /// <summary>
        /// IP地址
        /// </summary>
        public string IpAddress { get; set; }
        
        /// <summary>
        /// 设备状态(0:不可用;1:可用)
        /// </summary>
        public int? DeviceStatus { get; set; }

        /// <summary>
        /// 设备码
        /// </summary>
        public string DeviceDriver { get; set; }

        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 最后更新时间
        /// </summary>
        public string LastUpdateTime { get; set; }
    }
}
