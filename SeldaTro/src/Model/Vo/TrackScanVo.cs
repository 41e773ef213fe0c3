namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 追溯扫描
    /// </summary>
    public class TrackScanVo
    {
        /// <summary>
        /// 主键编号
        /// </summary>
        public long? Id { get; set; }

        /// <summary>
        /// 追溯模板编号
        /// </summary>
        public long? TrackTemplateId { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 产品批次
        /// </summary>
        public string ProductBatchNumber { get; set; }

        /// <summary>
        /// 防伪号码
        /// </summary>
        public string AntiFakeNumber { get; set; }

        /// <summary>
        /// 企业名称
        /// </summary>
        public string EnterpriseName { get; set; }

        /// <summary>
        /// 省份代码
        /// </summary>
        public string ProvinceCode { get; set; }

        /// <summary>
        /// 省份名称
        /// </summary>
        public string ProvinceName { get; set; }

        /// <summary>
        /// 城市代码
        /// </summary>
        public string CityCode { get; set; }

        /// <summary>
        /// 城市名称
        /// </summary>
        public string CityName { get; set; }

        /// <summary>
        /// 地区代码
        /// </summary>
        public string DistrictCode { get; set; }

        /// <summary>
        /// 地区名称
        /// </summary>
        public string DistrictName { get; set; }

        /// <summary>
        /// 打印日期
        /// </summary>
        public string PrintTime { get; set; }

        /// <summary>
        /// 采购商编号
        /// </summary>
        public long? PurchaserId { get; set; }

        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 最后更新时间
        /// </summary>
        public string LastUpdateTime { get; set; }

        /// <summary>
        /// 删除标识
        /// </summary>
        public int? Deleted { get; set; }
    }
}
