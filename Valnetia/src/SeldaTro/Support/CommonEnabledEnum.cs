namespace SeldaTro.Support
{
    /// <summary>
    /// 操作是否成功
    /// </summary>
    public enum CommonEnabledEnum
    {
        // 失败
        NO = 0,
        // 成功
        YES = 1,
    }
}
