namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 通讯录分组
    /// </summary>
    public class PhoneBookGroupVo
    {
        /// <summary>
        /// 主键编号
        /// </summary>
        public long? Id { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int? Sequence { get; set; }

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
