/*
 * Pairs a shipper, product and sub-product id as one key, with a comparer that counts two keys
 * equal when all three ids match, so hashed collections treat them as one.
 */
using System.Collections.Generic;

namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 结存明细统计项视图实体
    /// </summary>
    public class RemainDetailSummaryItemVo
    {
        /// <summary>
        /// 货主ID
        /// </summary>
        public string ShipperId { get; set; }

        /// <summary>
        /// 产品ID
        /// </summary>
        public string ProductId { get; set; }   

        /// <summary>
        /// 子产品ID
        /// </summary>
        public string FeatureId { get; set; }
    }

    /// <summary>
    /// 结存明细统计项视图实体比较器
    /// </summary>
    public class RemainDetailSummaryItemVoComparer : IEqualityComparer<RemainDetailSummaryItemVo>
    {
        public bool Equals(RemainDetailSummaryItemVo x, RemainDetailSummaryItemVo y)
        {
            // Compares the ids with string equality, so two null ids match; a null x or y throws.
            return x.FeatureId == y.FeatureId && x.ProductId == y.ProductId && x.ShipperId == y.ShipperId;
        }

        public int GetHashCode(RemainDetailSummaryItemVo obj)
        {
            // ToString is not overridden here, so every item gets the same hash and Equals alone
            // tells keys apart.
            return obj.ToString().GetHashCode();
        }
    }
}
