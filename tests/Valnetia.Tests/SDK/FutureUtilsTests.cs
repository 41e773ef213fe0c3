/*
 * Queues one work item that computes a value and one that throws, waits for both, then checks that
 * GetResult returns the value for the first and rethrows the same exception, with its message, for
 * the second.
 */
using System;
using Valnetia.SDK.Future;
using Xunit;

namespace Valnetia.Tests.SDK
{
    /// <summary>
    /// 工作项：结果由 GetResult 取得，出错时 GetResult 抛出该异常
    /// </summary>
    public class FutureUtilsTests
    {
        [Fact]
        public void WorkItemsRunOnThePoolAndGiveTheirResult()
        {
            IWorkItemResult value = FutureUtils.QueueWorkItem(state => 6 * 7, WorkItemPriority.High);
            IWorkItemResult failing = FutureUtils.QueueWorkItem(() => throw new InvalidOperationException("坏了"));

            // WaitAll comes first so both items have finished before GetResult and IsCompleted are
            // checked.
            FutureThreadPool.WaitAll(value, failing);

            Assert.Equal(42, value.GetResult());
            Assert.True(value.IsCompleted);
            Assert.Equal("坏了", Assert.Throws<InvalidOperationException>(() => failing.GetResult()).Message);
        }
    }
}
