namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// Member product. Prices are decimal; with SavePrice 100 and SalePrice 80 the difference is
    /// 20. Enabled, Recommended and Deleted are int flags.
    /// </summary>
    public class SysMemberProductVo
    {
        public string Id { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 缩写
        /// </summary>
        public string ShortName { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 售价
        /// </summary>
        public decimal SalePrice { get; set; }

        /// <summary>
        /// 原价
        /// </summary>
        public decimal SavePrice { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        public int Enabled { get; set; }

        /// <summary>
        /// 是否首页推荐
        /// </summary>
        public int Recommended { get; set; }

        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 最后更新时间
        /// </summary>
        public string LastUpdateTime { get; set; }

        /// <summary>
        /// 是否删除（0未删除，1已删除）
        /// </summary>
        public int Deleted { get; set; }
    }
}
