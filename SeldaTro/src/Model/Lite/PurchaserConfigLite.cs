using LiteDB;

namespace SeldaTro.Model.Lite
{
    /// <summary>
    /// 本地配置
    /// </summary>
    public class PurchaserConfigLite
    {
        /// <summary>
        /// 主键（自增）
        /// </summary>
        [BsonId]
        public int Id { get; set; }

        /// <summary>
        /// 配置名称
        /// </summary>
        public string ConfigName { get; set; }

        /// <summary>
        /// 配置值
        /// </summary>
        public string ConfigValue { get; set; }
    }
}
