/*
 * Blocks the caller by calling Wait on each work item in turn.
 */
namespace Valnetia.SDK.Future
{
    /// <summary>
    /// 工作项的等待
    /// </summary>
    public static class FutureThreadPool
    {
        /// <summary>
        /// 等待全部工作项结束
        /// </summary>
        public static void WaitAll(params IWaitableResult[] workItemResults)
        {
            // Entries that are not WorkItem instances, including null, are skipped without
            // waiting.
            foreach (IWaitableResult workItemResult in workItemResults)
            {
                (workItemResult as WorkItem)?.Wait();
            }
        }
    }
}
