namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 追溯模板-扫描码
    /// </summary>
    public class TrackScanRespRO
    {
        /// <summary>
        /// 扫描码ID
        /// </summary>
        public long? Id { get; set; }

        /// <summary>
        /// 追溯模板ID
        /// </summary>
        public long? TrackTemplateId { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 产品批次号
        /// </summary>
        public string ProductBatchNumber { get; set; }

        /// <summary>
        /// 产品防伪码
        /// </summary>
        public string AntiFakeNumber { get; set; }

        /// <summary>
        /// 企业名称
        /// </summary>
        public string EnterpriseName { get; set; }

        /// <summary>
        /// 省code
        /// </summary>
        public string ProvinceCode { get; set; }

        /// <summary>
        /// 省名称
        /// </summary>
        public string ProvinceName { get; set; }

        /// <summary>
        /// 市code
        /// </summary>
        public string CityCode { get; set; }

        /// <summary>
        /// 市名称
        /// </summary>
        public string CityName { get; set; }

        /// <summary>
        /// 区/县code
        /// </summary>
        public string DistrictCode { get; set; }

        /// <summary>
        /// 区/县名称
        /// </summary>
        public string DistrictName { get; set; }

        /// <summary>
        /// 打印时间（格式:yyyy-MM-dd hh:mm:ss）
        /// </summary>
        public string PrintTime { get; set; }

        /// <summary>
        /// 添加记录时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 最近修改时间
        /// </summary>
        public string LastUpdateTime { get; set; }

        /// <summary>
        /// 是否已删除 0-否，1-是，如果是则不报表，但服务器数据上还存在
        /// </summary>
        public int? Deleted { get; set; }
    }
}
