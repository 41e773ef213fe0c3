namespace Valnetia.Upgrade.Core
{
    /// <summary>
    /// 升级文件中的软件版本信息
    /// </summary>
    public class SoftwareVersionDto
    {
        /// <summary>
        /// 版本号，如 1.2.0
        /// </summary>
        public string Version { get; set; }
    }
}
