using LiteDB;

namespace SeldaTro.Model.Lite
{
    /// <summary>
    /// Named configuration value stored locally per creating account.
    /// </summary>
    public class DataConfigLite
    {
        /// <summary>
        /// Document key; inserting an existing Id fails, Upsert replaces.
        /// </summary>
        [BsonId]
        public string Id { get; set; }

        /// <summary>
        /// 数据名称
        /// </summary>
        public string DataName { get; set; }

        /// <summary>
        /// 数据值
        /// </summary>
        public string DataValue { get; set; }

        /// <summary>
        /// 创建人账户
        /// </summary>
        public string Username { get; set; }
    }
}
