using LiteDB;

namespace SeldaTro.Model.Lite
{
    /// <summary>
    /// 最后一次结算方式
    /// </summary>
    public class ClearModeLite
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
        /// 默认结算方式(0.不设置,1.现金,2.银行卡,3.微信,4.支付宝,5.欠款)
        /// </summary>
        public int Payment { get; set; }
    }
}
