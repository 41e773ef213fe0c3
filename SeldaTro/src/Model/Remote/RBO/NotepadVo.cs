namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 备忘录信息
    /// </summary>
    public class NotepadVo
    {
        public string Id { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 正文
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 仅自己可见
        /// </summary>
        public int? Myself { get; set; }

        /// <summary>
        /// 置顶
        /// </summary>
        public int? Top { get; set; }

        /// <summary>
        /// 用户Id
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// 用户名称
        /// </summary>
        public string UserName { get; set; }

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
