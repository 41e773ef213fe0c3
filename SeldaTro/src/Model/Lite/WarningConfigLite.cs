using LiteDB;

namespace SeldaTro.Model.Lite
{
    /// <summary>
    /// 预警配置
    /// </summary>
    public class WarningConfigLite
    {
        /// <summary>
        /// 年月日Id
        /// </summary>
        [BsonId]
        public ObjectId Id { get; set; }

        /// <summary>
        /// 购货机构id
        /// </summary>
        public string PurchaserId { get; set; }

        /// <summary>
        /// 数量-客户端预警提示
        /// </summary>
        public string AmountWarning { get; set; }

        /// <summary>
        /// 单价-客户端预警提示
        /// </summary>
        public string PriceWarning { get; set; }

        /// <summary>
        /// 体积-客户端预警提示
        /// </summary>
        public string VolumeWarning { get; set; }

        /// <summary>
        /// 库存变化-客户端预警提示
        /// </summary>
        public string RemnantVolumeWarning { get; set; }
    }
}
