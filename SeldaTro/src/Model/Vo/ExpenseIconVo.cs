namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 收支类型图标
    /// </summary>
    public class ExpenseIconVo
    {
        public string Id { get; set; }

        /// <summary>
        /// 图标名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 图标
        /// </summary>
        public string Icon { get; set; }

        /// <summary>
        /// 图标类型
        /// </summary>
        public int IconType { get; set; }

        /// <summary>
        /// 收支类型
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int Sort { get; set; }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsChecked { get; set; }

        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 最后更新时间
        /// </summary>
        public string LastUpdateTime { get; set; }
    }
}
