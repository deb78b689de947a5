/*
 * Routes request-reply messages and decides what reply the caller gets. Conversion and
 * subscription evaluation happen synchronously. The evaluation result then selects, in order, an
 * advertised response, a default response built from the request, a reply awaited from a
 * subscriber, or a plain acknowledgement. Every path hands the evaluation result to the
 * persistence processor, and each returned task yields the reply Message.
 */
using System;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using System.Transactions;
using PririRio.Logging.Interfaces;
using PririRio.Routing.Interfaces;
using PririRio.ServiceModel;
using PririRio.Subscription.Interfaces;
using PririRio.Transport.Interfaces;
using System.Reflection;

namespace PririRio.Routing
{
    public class RouterTwoWay : IRouter
    {
        public RouterTwoWay(ILogger logger,
                            IMessageConverter messageConverter, 
                            IEvaluationResultProcessor persistenceProcessor,
                            ISubscriptionManager subscriptionManager,
                            IResponseManager responseManager)
        {
            Logger = logger;
            MessageConverter = messageConverter;
            PersistenceProcessor = persistenceProcessor;
            SubscriptionManager = subscriptionManager;
            ResponseManager = responseManager;
        }

        private ILogger Logger { get; set; }
        private IMessageConverter MessageConverter { get; set; }
        private IEvaluationResultProcessor PersistenceProcessor { get; set; }
        private ISubscriptionManager SubscriptionManager { get; set; }
        private IResponseManager ResponseManager { get; set; }

        public Task StartTransportMessage(Message message, Transaction transaction)
        {
            Logger.LogDebug(MethodBase.GetCurrentMethod(), "Action {0}", message.Headers.Action);
            // Unlike the one-way router, conversion and evaluation run on the caller's thread, so
            // their exceptions propagate directly.
            var routedMessage = MessageConverter.FromMessage(message);

            var evaluationResult = SubscriptionManager.EvaluateSubscriptions(routedMessage);
            // With no subscribers there is nobody to answer, so the call fails at once with a
            // thrown exception instead of a faulted task.
            if (!evaluationResult.HasSubscriptions)
            {
                var msg = string.Format("No subscriptions found for message with action {0}", routedMessage.MessageWrapper.Action);
                Logger.LogError(MethodBase.GetCurrentMethod(), msg);
                throw new Exception(msg);
            }

            // An advertised response takes precedence over every other case. It is persisted first
            // and then re-marshalled to the request's message version.
            if (evaluationResult.Response != null)
            {
                Logger.LogDebug(MethodBase.GetCurrentMethod(), "Returning Advertisement Response for message with action {0}", message.Headers.Action);
                return Task<Message>.Factory.StartNew(() =>
                {
                    PersistenceProcessor.ProcessEvaluationResult(evaluationResult, transaction);
                    var responseMessage = evaluationResult.Response.MarshalMessage(evaluationResult.Response.Headers.To, routedMessage.MessageWrapper.Version);
                    return responseMessage;
                });
            }
           
            // The default response is derived from the request's buffered message by
            // ResponseFactory, after persistence has run.
            if (evaluationResult.GenerateDefaultResponse)
            {
                return Task<Message>.Factory.StartNew(() =>
                {
                    Logger.LogDebug(MethodBase.GetCurrentMethod(), "Returning Default Void Response for message with action {0}", message.Headers.Action);
                    PersistenceProcessor.ProcessEvaluationResult(evaluationResult, transaction);
                    var responseMessageBufferFactory = new ResponseFactory();
                    var responseMessageBuffer = responseMessageBufferFactory.CreateResponseBuffer(routedMessage.MessageWrapper.MessageBuffer);
                    var responseMessage = responseMessageBuffer.CreateMessage();
                    return responseMessage;
                });
            }

            if (evaluationResult.ContainsRequestResponseEndpoint())
            {
                Logger.LogDebug(MethodBase.GetCurrentMethod(), "Returning Subscriber Response for message with action {0}", message.Headers.Action);
                // The handler is registered before persistence starts, so a subscriber reply that
                // arrives quickly already finds its correlation id. In the other order, that reply
                // would be rejected as unknown.
                var waitTask = ResponseManager.CreateResponseHandler(routedMessage, evaluationResult.CorrelationId);

                // This task is neither awaited nor returned, so a persistence failure does not
                // fault waitTask; the caller sees only the reply or the 60-second timeout.
                Task.Factory.StartNew(() =>
                {
                    PersistenceProcessor.ProcessEvaluationResult(evaluationResult, transaction);
                });
                
                return waitTask;
            }

            // When no subscriber is expected to reply, the caller receives an acknowledgement in
            // the request's version once persistence finishes.
            return Task<Message>.Factory.StartNew(() =>
            {
                Logger.LogDebug(MethodBase.GetCurrentMethod(), "Returning Default Void Response for message with action {0}", message.Headers.Action);
                PersistenceProcessor.ProcessEvaluationResult(evaluationResult, transaction);
                var responseMessage = PririRioAck.CreateMessage(message.Version);
                return responseMessage;
            });
        }

        
    }
}
