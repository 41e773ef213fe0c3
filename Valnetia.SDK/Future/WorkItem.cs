/*
 * Runs a WorkItemCallback at most once and keeps its outcome for callers that wait. One status
 * integer, changed only through Interlocked.CompareExchange, moves from Queued to Running to
 * Completed, or to Canceled from Queued or Running. Whichever of Execute and Cancel first claims
 * the Queued state decides whether the callback runs. GetResult waits on the done event, then
 * returns the stored result or rethrows the callback's exception.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Valnetia.SDK.Future
{
    /// <summary>
    /// 排队中的工作项及其结果
    /// </summary>
    internal class WorkItem : IWorkItemResult
    {
        /// <summary>
        /// IsCompleted depends on this order: Canceled is greater than Completed, so a canceled
        /// item also counts as completed.
        /// </summary>
        private const int Queued = 0, Running = 1, Completed = 2, Canceled = 3;

        private readonly WorkItemCallback callback;
        private readonly ManualResetEvent done = new ManualResetEvent(false);
        private int status = Queued;
        private object result;
        private Exception exception;

        public WorkItem(WorkItemCallback callback)
        {
            this.callback = callback;
        }

        /// <summary>
        /// 执行（已取消的不执行）
        /// </summary>
        public void Execute()
        {
            // Only the caller that moves status from Queued to Running runs the callback, so a
            // second Execute, or one after Cancel, returns at once.
            if (Interlocked.CompareExchange(ref status, Running, Queued) != Queued)
            {
                return;
            }
            try
            {
                result = callback(null);
            }
            catch (Exception e)
            {
                exception = e;
            }
            finally
            {
                // If Cancel relabelled a running item, this exchange fails and the status stays
                // Canceled, though result or exception is still stored.
                Interlocked.CompareExchange(ref status, Completed, Running);
                done.Set();
            }
        }

        /// <summary>
        /// 等待结束
        /// </summary>
        public void Wait()
        {
            done.WaitOne();
        }

        public bool IsCompleted => status >= Completed;

        public bool IsCanceled => status == Canceled;

        public object GetResult()
        {
            done.WaitOne();
            return Result();
        }

        public object GetResult(int millisecondsTimeout, bool exitContext)
        {
            // A timeout also returns null, the same value as a callback that returned null.
            return done.WaitOne(millisecondsTimeout, exitContext) ? Result() : null;
        }

        public bool Cancel()
        {
            if (Interlocked.CompareExchange(ref status, Canceled, Queued) == Queued)
            {
                done.Set();
                return true;
            }
            // A running item is only relabelled Canceled; its callback keeps going and done is set
            // when it ends.
            return Interlocked.CompareExchange(ref status, Canceled, Running) == Running;
        }

        private object Result()
        {
            if (exception != null)
            {
                ExceptionDispatchInfo.Capture(exception).Throw();
            }
            return result;
        }
    }
}
