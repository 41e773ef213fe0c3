namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 地区
    /// </summary>
    public class RegionRespRO
    {
        /// <summary>
        /// 地区编号ID
        /// </summary>
        public int? Id { get; set; }

        /// <summary>
        /// 地区编码code
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 地区名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 地区简称
        /// </summary>
        public string ShortName { get; set; }

        /// <summary>
        /// 上级编码code
        /// </summary>
        public string SuperCode { get; set; }

        /// <summary>
        /// 经度
        /// </summary>
        public string Longitude { get; set; }

        /// <summary>
        /// 纬度
        /// </summary>
        public string Latitude { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int? Sort { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 数据状态：0-新添；1-修改；2-删除；3-正常
        /// </summary>
        public int? DataState { get; set; }

        /// <summary>
        /// 商户代码
        /// </summary>
        public string TenantCode { get; set; }

        /// <summary>
        /// 1-省；2-市；3-区县；4-乡镇
        /// </summary>
        public int? Level { get; set; }
    }
}
