/*
 * Tests the PririRio threading helpers: a task-to-IAsyncResult adapter, a begin/end wrapper, a
 * task map-reduce, thread-pool settings and a status wait. Each test blocks on results
 * synchronously, and the thread-pool test changes process-wide limits.
 */
using System;
using System.Threading;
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
            // The test expects the callback to have run once SetResult returns, because nothing
            // waits before the assertions.
            var asyncResult = source.Task.ToAsync(r => seen = r, "state");
            source.SetResult("done");
            Assert.Same(asyncResult, seen);
            Assert.Equal("state", asyncResult.AsyncState);
            Assert.Equal("done", ((Task<string>)asyncResult).Result);
        }

        [Fact]
        public void AsyncResultKeepsTheResponseOfABeginCallThatCallsBackAtOnce()
        {
            // This begin calls back before returning, so the response must be kept even when
            // completion arrives first.
            Func<string, AsyncCallback, object, IAsyncResult> begin = (request, callback, state) =>
            {
                var done = Task.FromResult(request.ToUpperInvariant());
                callback(done);
                return done;
            };
            var asyncResult = new AsyncResult<string, string>(begin, "order", null, null, r => ((Task<string>)r).Result);
            Assert.Equal("ORDER", AsyncResult<string, string>.End(asyncResult));
        }

        [Fact]
        public void MapReduceGivesAnEmptyListWithoutInputsAndReportsACancelledMap()
        {
            var empty = new EventingTaskMapReduce<string, int, string>("s", (state, input) => Task.FromResult(state), new int[0]);
            Assert.Empty(empty.ExecuteAsync().Result);

            var cancelled = new EventingTaskMapReduce<string, int, string>("s",
                (state, input) => input == 1 ? Task.FromCanceled<string>(new CancellationToken(true)) : Task.FromResult(state + input), 1, 2);
            var results = cancelled.ExecuteAsync().Result;
            Assert.True(results.ContainsException());
            Assert.Equal(new[] { "s2" }, results.GetResults());
        }

        [Fact]
        public void ThreadPoolSettingsKeepTheLimitsThatTheConfigurationLeavesOut()
        {
            var current = ThreadPoolHelper.GetThreadPoolSettings();
            // MaxIoThreads is left unset, and the test expects the current IO maximum to survive.
            var configuration = new ThreadPoolConfiguration { MinWorkerThreads = current.MinWorkerThreads, MaxWorkerThreads = current.MaxWorkerThreads, MinIoThreads = current.MinIoThreads };
            ThreadPoolHelper.SetThreadPoolSettings(new ThreadPoolSettings(configuration));
            Assert.Equal(current.MaxIoThreads, ThreadPoolHelper.GetThreadPoolSettings().MaxIoThreads);
        }

        [Fact]
        public void WaitForCompletionStatusReportsAFaultWithoutThrowing()
        {
            // The lambda always throws, so the expected status is Faulted with no exception
            // rethrown.
            var failed = Task.Run(() => { throw new InvalidOperationException(); });
            Assert.Equal(TaskStatus.Faulted, failed.WaitForCompletionStatus());
        }
    }
}
