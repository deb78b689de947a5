/*
 * Routes one-way messages off the calling thread. Each incoming message is converted to a routed
 * message and sent down one of three paths by its routing header. Replies complete a waiting
 * request through the response manager. Messages without a header are matched against
 * subscriptions and handed to the persistence processor. Other messages with a header go straight
 * to the delivery send port.
 */
using System;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using System.Transactions;
using PririRio.Logging.Interfaces;
using PririRio.Routing.Interfaces;
using PririRio.Subscription.Interfaces;
using System.Reflection;

namespace PririRio.Routing
{
    public class RouterOneWay : IRouter
    {
        public RouterOneWay(ILogger logger, 
                            IMessageConverter messageConverter, 
                            IEvaluationResultProcessor persistenceProcessor,
                            ISubscriptionManager subscriptionManager,
                            ISendPort deliverySendPort, 
                            IResponseManager responseManager)
        {
            Logger = logger;
            MessageConverter = messageConverter;
            PersistenceProcessor = persistenceProcessor;
            SubscriptionManager = subscriptionManager;
            DeliverySendPort = deliverySendPort;
            ResponseManager = responseManager;
        }

        private ILogger Logger { get; set; }
        private IMessageConverter MessageConverter { get; set; }
        private IEvaluationResultProcessor PersistenceProcessor { get; set; }
        private ISubscriptionManager SubscriptionManager { get; set; }
        private ISendPort DeliverySendPort { get; set; }
        private IResponseManager ResponseManager { get; set; }

        public Task StartTransportMessage(Message message, Transaction transaction)
        {
            Logger.LogDebug(MethodBase.GetCurrentMethod(), "Action {0}", message.Headers.Action);
            // All work, including conversion, runs inside the returned task, so failures surface
            // as a faulted task rather than being thrown to the caller.
            return Task.Factory.StartNew(() =>
            {
                var routedMessage = MessageConverter.FromMessage(message);
                // The null check comes first because a message without a routing header is a new
                // inbound message, not a reply.
                if (routedMessage.RoutingHeader != null && routedMessage.RoutingHeader.IsResponse)
                {
                    ResponseManager.HandleResponse(routedMessage, transaction);
                    return;
                }

                RouteMessage(routedMessage, transaction);
            });
        }

        private void RouteMessage(RoutedMessage routedMessage, Transaction transaction)
        {
            // No routing header means the message has not been routed yet, so its subscribers are
            // evaluated here.
            if (routedMessage.RoutingHeader == null)
            {
                var evaluationResult = SubscriptionManager.EvaluateSubscriptions(routedMessage);
                if (!evaluationResult.HasSubscriptions)
                {
                    Logger.LogWarning(MethodBase.GetCurrentMethod(), "No subscriptions found for message with action {0}", routedMessage.MessageWrapper.Action);
                    // A message nobody subscribes to is only logged as a warning and dropped; the
                    // task still completes successfully.
                    return;
                }
                PersistenceProcessor.ProcessEvaluationResult(evaluationResult, transaction);
                return;
            }

            // A routing header marks a message already assigned to a subscriber, so it is
            // delivered without evaluating subscriptions again.
            DeliverySendPort.ProcessRoutedMessage(routedMessage, transaction);
        }
    }
}
