using LiteDB;

namespace SeldaTro.Model.Lite
{
    /// <summary>
    /// Locally stored presets and last-used prices for one purchaser, product and feature. Every
    /// numeric value is kept as a string, so each must be parsed before arithmetic and can fail to
    /// parse. The ObjectId key carries its creation time.
    /// </summary>
    public class ProductFeatureLite
    {
        /// <summary>
        /// 年月日Id
        /// </summary>
        [BsonId]
        public ObjectId Id { get; set; }

        /// <summary>
        /// 订单创建人账户,主要用于"终端配置信息"使用
        /// </summary>
        public string Username { get; set; }
        /// <summary>
        /// 购货机构Id
        /// </summary>
        public string PurchaserId { get; set; }

        /// <summary>
        /// 产品ID
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// 规格Id
        /// </summary>
        public string FeatureId { get; set; }
        /// <summary>
        /// 预设定单只体积
        /// </summary>
        public string PresetSingleVolume { get; set; }

        /// <summary>
        /// 预设定固定单价
        /// </summary>
        public string PresetFixSinglePrice { get; set; }

        /// <summary>
        /// 预设定等级差价
        /// </summary>
        public string PresetRankDifferPrice { get; set; }

        /// <summary>
        /// 上次收购单价
        /// </summary>
        public string LastCollectUnitPrice { get; set; }

        /// <summary>
        /// 上次销售单价
        /// </summary>
        public string LastSaleUnitPrice { get; set; }
    }
}
