using System.Collections.Generic;

namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 收支类型
    /// </summary>
    public class ExpenseConfigVo
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int? Serial { get; set; }

        public string Id { get; set; }

        /// <summary>
        /// 类型名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 图标
        /// </summary>
        public string Icon { get; set; }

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
        public bool IsSelected { get; set; }

        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 最后更新时间
        /// </summary>
        public string LastUpdateTime { get; set; }

        /// <summary>
        /// 可选图标
        /// </summary>
        public List<ExpenseIconVo> ExpenseIconList { get; set; }
    }
}
