namespace Valnetia.SDK.Future
{
    /// <summary>
    /// 工作项结果
    /// </summary>
    public interface IWorkItemResult<TResult> : IWaitableResult
    {
        /// <summary>
        /// 是否已结束（完成或取消）
        /// </summary>
        bool IsCompleted { get; }

        /// <summary>
        /// 是否已取消
        /// </summary>
        bool IsCanceled { get; }

        /// <summary>
        /// 等待并取得结果；工作项出错时抛出其异常
        /// </summary>
        TResult GetResult();

        /// <summary>
        /// 最多等待指定毫秒取得结果，超时返回默认值
        /// </summary>
        TResult GetResult(int millisecondsTimeout, bool exitContext);

        /// <summary>
        /// 取消工作项：尚未执行的不再执行
        /// </summary>
        bool Cancel();
    }

    /// <summary>
    /// 工作项结果（object）
    /// </summary>
    public interface IWorkItemResult : IWorkItemResult<object>
    {
    }
}
