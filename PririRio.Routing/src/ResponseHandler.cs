/*
 * Waits for one correlated reply on behalf of a pending request task. The constructor registers a
 * thread-pool wait on the task's wait handle. WaitOrTimerCallback then runs once: either
 * HandleResponse has completed the task, or the timeout elapsed first, in which case the callback
 * faults the task with a TimeoutException. In both cases the callback reports the handler through
 * the completion delegate and unregisters the wait.
 */
using System;
using System.Reflection;
using System.ServiceModel.Channels;
using System.Threading;
using System.Threading.Tasks;
using PririRio.Logging.Interfaces;
using PririRio.Routing.Interfaces;
using PririRio.ServiceModel;

namespace PririRio.Routing
{
    public class ResponseHandler
    {
        private readonly RegisteredWaitHandle _rwh;

        public ResponseHandler(ILogger logger,
                               CorrelationInfo correlationInfo, 
                               TaskCompletionSource<Message> tcs, 
                               int timeoutMs, 
                               Action<ResponseHandler> completedCallback)
        {
            Logger = logger;
            Logger.LogDebug(MethodBase.GetCurrentMethod(), "Creating ResponseHandler for CorrelationId {0}", correlationInfo.CorrelationId);

            CorrelationInfo = correlationInfo;
            TaskCompletionSource = tcs;
            // executeOnlyOnce is true, so the callback fires a single time, and timeoutMs bounds
            // the wait; for example, 60000 gives the reply one minute to arrive.
            _rwh = ThreadPool.RegisterWaitForSingleObject(((IAsyncResult)tcs.Task).AsyncWaitHandle,
                WaitOrTimerCallback, null, timeoutMs, true);

            CompletedCallback = completedCallback;
        }

        private ILogger Logger { get; set; }
        public CorrelationInfo CorrelationInfo { get; private set; }
        private TaskCompletionSource<Message> TaskCompletionSource { get; set; }
        private Action<ResponseHandler> CompletedCallback { get; set; }

        public void HandleResponse(RoutedMessage routedResponse)
        {
            Logger.LogDebug(MethodBase.GetCurrentMethod(), "CorrelationId {0}", CorrelationInfo.CorrelationId);
            // The reply is re-marshalled to the message version recorded with the request and
            // keeps its own To address, so the caller receives it in the version its channel
            // expects.
            var response = routedResponse.MessageWrapper.Message.MarshalMessage(routedResponse.MessageWrapper.Message.Headers.To, CorrelationInfo.MessageVersion);
            // TrySetResult is used so that if the timeout has already faulted the task, a late
            // reply is dropped instead of throwing.
            TaskCompletionSource.TrySetResult(response);
        }


        private void WaitOrTimerCallback(object state, bool timedOut)
        {
            // Only on timeout is the task faulted here; when the wait ends because the task
            // completed, its result is already set.
            if (timedOut)
            {
                try
                {
                    var exception = new TimeoutException(string.Format("Timed out waiting for response for message with CorrelationId {0}", CorrelationInfo.CorrelationId));
                    Logger.Log(MethodBase.GetCurrentMethod(), exception);
                    TaskCompletionSource.TrySetException(exception);
                }
                catch { }
            }

            try
            {
                Logger.LogDebug(MethodBase.GetCurrentMethod(), "CorrelationId {0}; Completing callback", CorrelationInfo.CorrelationId);
                // The completion delegate runs in both cases so the owner can drop this handler.
                // Exceptions from it and from logging are swallowed so that unregistering still
                // happens.
                if (CompletedCallback != null)
                    CompletedCallback(this);
            }
            catch { }

            try
            {
                _rwh.Unregister(null);
            }
            catch { }
        }
    }
}
