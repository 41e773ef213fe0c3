namespace Valnetia.Framework.Stamp
{
    /// <summary>
    /// 单元格内容的对齐：水平方向；带 Top 的贴顶，其余垂直居中
    /// </summary>
    public enum Align
    {
        Left,
        Center,
        Right,
        LeftTop,
        CenterTop,
        RightTop,
        Middle = Center
    }

    /// <summary>
    /// 单元格内容的垂直对齐
    /// </summary>
    public enum Vlign
    {
        Top,
        Middle
    }

    /// <summary>
    /// 纸宽（毫米）
    /// </summary>
    public enum PaperWidth
    {
        W80 = 80,
        W110 = 110
    }
}
