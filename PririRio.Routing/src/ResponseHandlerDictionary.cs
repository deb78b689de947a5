/*
 * Keeps the reply handlers of in-flight requests in a concurrent dictionary keyed by correlation
 * id. CreateResponseHandler adds a handler with a fixed timeout. HandleResponse finds the handler
 * for an incoming reply and passes the reply on. Each handler's completion callback removes its
 * own entry, whether it finished by reply or by timeout.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using PririRio.Logging.Interfaces;
using PririRio.Routing.Interfaces;

namespace PririRio.Routing
{
    /// <summary>
    /// Pairs a request's correlation id with the message version its reply must be converted to.
    /// </summary>
    public class CorrelationInfo
    {
        public CorrelationInfo(MessageVersion version, Guid correlationId)
        {
            MessageVersion = version;
            CorrelationId = correlationId;
        }

        public MessageVersion MessageVersion { get; private set; }

        public Guid CorrelationId { get; private set; }
    }

    public class ResponseHandlerDictionary : ConcurrentDictionary<Guid, ResponseHandler>, IResponseHandlerDictionary
    {
        public ResponseHandlerDictionary(ILogger logger)
        {
            Logger = logger;
        }

        private ILogger Logger { get; set; }

        public void CreateResponseHandler(CorrelationInfo correlationInfo, TaskCompletionSource<Message> tcs)
        {
            // 60000 ms gives each request one minute to receive its reply.
            var newHandler = new ResponseHandler(Logger, correlationInfo, tcs, 60000, ResponseHandler_OnCompleted);
            // If the id is already present, TryAdd returns false and the existing entry stays in
            // place.
            TryAdd(correlationInfo.CorrelationId, newHandler);
        }

        public void HandleResponse(RoutedMessage routedResponse)
        {
            // A reply whose id has no entry, because it was never registered or was removed after
            // completion, is logged and rejected with ResponseCorrelationException.
            if (!ContainsKey(routedResponse.RoutingHeader.ProcessingData.CorrelationId))
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), "CorrelationId {0}; Unknown CorrelationId!", routedResponse.RoutingHeader.ProcessingData.CorrelationId);
                throw new ResponseCorrelationException(routedResponse.RoutingHeader.ProcessingData.CorrelationId);
            }

            Logger.LogDebug(MethodBase.GetCurrentMethod(), "CorrelationId {0}", routedResponse.RoutingHeader.ProcessingData.CorrelationId);
            var waitHandler = this[routedResponse.RoutingHeader.ProcessingData.CorrelationId];
            waitHandler.HandleResponse(routedResponse);
        }

        private void ResponseHandler_OnCompleted(ResponseHandler handler)
        {
            Logger.LogDebug(MethodBase.GetCurrentMethod(), "CorrelationId {0}", handler.CorrelationInfo.CorrelationId);
            ResponseHandler value;
            // Removal is by key; TryRemove just returns false if the entry is already gone.
            TryRemove(handler.CorrelationInfo.CorrelationId ,out value);
        }
    }
}
