namespace Valnetia.SDK.Future
{
    /// <summary>
    /// 可等待结束的结果
    /// </summary>
    public interface IWaitableResult
    {
    }
}
