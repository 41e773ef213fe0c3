namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 软件版本信息
    /// </summary>
    public class SysSoftwareVersionVo
    {
        public string Id { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 更新说明
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 版本号
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 安装包地址
        /// </summary>
        public string FileUrl { get; set; }

        /// <summary>
        /// 是否强制升级（1是）
        /// </summary>
        public int Forced { get; set; }
    }
}
