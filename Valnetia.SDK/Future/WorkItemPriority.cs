/*
 * Ordered priority levels whose values follow declaration order, from Lowest as 0 up to REALTIME
 * as 9.
 */
namespace Valnetia.SDK.Future
{
    /// <summary>
    /// 工作项优先级（值越大越先执行）
    /// </summary>
    public enum WorkItemPriority
    {
        Lowest,
        Low,
        BelowNormal,
        Normal,
        POST,
        AboveNormal,
        High,
        Highest,
        Immediate,
        REALTIME
    }
}
