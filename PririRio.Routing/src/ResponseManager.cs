/*
 * Turns a routed request into an awaitable reply and feeds incoming replies back to it, leaving
 * the bookkeeping to the response handler dictionary.
 */
using System.Threading.Tasks;
using System.Transactions;
using System.ServiceModel.Channels;
using PririRio.Logging.Interfaces;
using PririRio.Routing.Interfaces;

namespace PririRio.Routing
{
    public class ResponseManager : IResponseManager
    {
        public ResponseManager(ILogger logger, IResponseHandlerDictionary responseHandlerDictionary)
        {
            Logger = logger;
            ResponseHandlerDictionary = responseHandlerDictionary;
        }

        private ILogger Logger { get; set; }
        private IResponseHandlerDictionary ResponseHandlerDictionary { get; set; }

        /// <summary>
        /// The returned task completes with the converted reply when HandleResponse receives a
        /// message with the same correlation id. If none arrives in time, it faults with
        /// TimeoutException. It must be created before the reply can arrive.
        /// </summary>
        public Task<Message> CreateResponseHandler(RoutedMessage routedMessage, System.Guid correlationId)
        {
            var correlationInfo = new CorrelationInfo(routedMessage.MessageWrapper.Version, correlationId);
            var tcs = new TaskCompletionSource<Message>();
            
            ResponseHandlerDictionary.CreateResponseHandler(correlationInfo, tcs);

            return tcs.Task;
        }

        /// <summary>
        /// Forwards to the dictionary, which throws ResponseCorrelationException for an unknown
        /// correlation id.
        /// </summary>
        public void HandleResponse(RoutedMessage routedMessage, Transaction transaction)
        {
            ResponseHandlerDictionary.HandleResponse(routedMessage);
        }
    }
}
