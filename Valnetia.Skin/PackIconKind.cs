namespace Valnetia.Skin
{
    /// <summary>
    /// 图标种类
    /// </summary>
    public enum PackIconKind
    {
        /// <summary>加号</summary>
        Plus,

        /// <summary>减号</summary>
        Minus,

        /// <summary>关闭（叉）</summary>
        Close
    }
}
