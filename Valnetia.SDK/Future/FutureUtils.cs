/*
 * Runs queued callbacks on the .NET thread pool, highest priority first. QueueWorkItem adds the
 * item to its priority's queue under one lock and posts one pool callback. Each callback runs
 * RunNext, which takes the front item of the highest non-empty queue, so it may run a different
 * item than the one just queued.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Valnetia.SDK.Future
{
    /// <summary>
    /// 后台工作项：按优先级在 .NET 线程池上执行
    /// </summary>
    public static class FutureUtils
    {
        /// <summary>
        /// There is one queue per WorkItemPriority value, indexed by numeric value, so the enum
        /// values must run from 0 without gaps.
        /// </summary>
        private static readonly Queue<WorkItem>[] queues = Enum.GetValues(typeof(WorkItemPriority)).Cast<WorkItemPriority>().Select(p => new Queue<WorkItem>()).ToArray();

        /// <summary>
        /// 排队执行一个无返回值的工作项
        /// </summary>
        public static IWorkItemResult QueueWorkItem(Action action, WorkItemPriority priority = WorkItemPriority.Normal)
        {
            // Action here is this namespace's delegate, not System.Action; the wrapper returns
            // null as its result.
            return QueueWorkItem(state =>
            {
                action();
                return null;
            }, priority);
        }

        /// <summary>
        /// 排队执行一个有返回值的工作项，结果由 GetResult 取得
        /// </summary>
        public static IWorkItemResult QueueWorkItem(WorkItemCallback callback, WorkItemPriority priority = WorkItemPriority.Normal)
        {
            var workItem = new WorkItem(callback);
            lock (queues)
            {
                queues[(int)priority].Enqueue(workItem);
            }
            ThreadPool.QueueUserWorkItem(_ => RunNext());
            return workItem;
        }

        /// <summary>
        /// 取优先级最高的工作项执行
        /// </summary>
        private static void RunNext()
        {
            WorkItem workItem = null;
            lock (queues)
            {
                for (int i = queues.Length - 1; i >= 0 && workItem == null; i--)
                {
                    if (queues[i].Count > 0)
                    {
                        workItem = queues[i].Dequeue();
                    }
                }
            }
            // Execute runs outside the lock so a long item does not hold up queueing; workItem is
            // null only when every queue was empty.
            workItem?.Execute();
        }
    }
}
