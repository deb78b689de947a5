using System;
using System.Threading.Tasks;
using PririRio.Threading;
using Xunit;

namespace PririRio.Tests
{
    public class ThreadingTests
    {
        [Fact]
        public void ToAsyncCarriesStateAndResultAndCallsBack()
        {
            IAsyncResult seen = null;
            var source = new TaskCompletionSource<string>();
            var asyncResult = source.Task.ToAsync(r => seen = r, "state");
            source.SetResult("done");
            // The callback receives the same object ToAsync returned, and that object is the task,
            // as the cast below shows.
            Assert.Same(asyncResult, seen);
            Assert.Equal("state", asyncResult.AsyncState);
            Assert.Equal("done", ((Task<string>)asyncResult).Result);
        }

        [Fact]
        public void WaitForCompletionStatusReportsAFaultWithoutThrowing()
        {
            var failed = Task.Run(() => { throw new InvalidOperationException(); });
            // The fault is reported as a status, and no exception reaches the caller.
            Assert.Equal(TaskStatus.Faulted, failed.WaitForCompletionStatus());
        }
    }
}
