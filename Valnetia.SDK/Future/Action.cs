namespace Valnetia.SDK.Future
{
    /// <summary>
    /// 无参数、无返回值的工作项
    /// </summary>
    public delegate void Action();

    /// <summary>
    /// 带状态、有返回值的工作项
    /// </summary>
    public delegate object WorkItemCallback(object state);
}
