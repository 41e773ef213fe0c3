using LiteDB;

namespace SeldaTro.Model.Lite
{
    /// <summary>
    /// System lookup value cached locally, identified by code and name.
    /// </summary>
    public class SysDataValueLite
    {
        /// <summary>
        /// Document key; Upsert with an existing Id overwrites.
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
        /// 名称Code
        /// </summary>
        public string DataCode { get; set; }
    }
}
