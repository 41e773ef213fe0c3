namespace SeldaTro.Model.Remote.RDTO
{
    public class NotepadAddReqRO
    {

        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 内容
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 置顶（1 是 0 否）
        /// </summary>
        public int Top { get; set; }

        /// <summary>
        /// 私人（1 是 0 否）
        /// </summary>
        public int MySelf { get; set; }

    }
}
