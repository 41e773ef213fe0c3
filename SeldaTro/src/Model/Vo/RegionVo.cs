namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 地区
    /// </summary>
    public class RegionVo
    {
        /// <summary>
        /// 地区编号ID
        /// </summary>
        public int Id { get; set; }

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
        /// 1-省；2-市；3-区县；4-乡镇
        /// </summary>
        public int Level { get; set; }
    }
}
