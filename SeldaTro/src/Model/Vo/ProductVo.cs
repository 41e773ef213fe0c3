using System.Collections.Generic;

namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 产品信息
    /// </summary>
    public class ProductVo
    {
        public string Id { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        public int Enabled { get; set; }

        /// <summary>
        /// 图片地址
        /// </summary>
        public string ImageUrl { get; set; }

        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 最后更新时间
        /// </summary>
        public string LastUpdateTime { get; set; }

        /// <summary>
        /// 规格列表
        /// </summary>
        public List<ProductFeatureVo> ProductFeatures { get; set; }
    }
}
