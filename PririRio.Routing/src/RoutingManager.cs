using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using PririRio.DataContracts;
using PririRio.Logging.Interfaces;
using PririRio.Messages.Interfaces;
using PririRio.Routing.Interfaces;

namespace PririRio.Routing
{
    /// <summary>
    /// Moves every message context between the processors: it registers itself on the queue
    /// manager and hands each dequeued context to the step its direction calls for. Failures go
    /// to the persistence step, which asks for retries; a context whose delivery attempts are
    /// used up goes to the error step.
    /// </summary>
    public class RoutingManager
    {
        public RoutingManager(ILogger logger,
            IQueueManager queueManager,
            ICorrelationManager correlationManager,
            IMessageProcessor[] messageProcessors)
        {
            Logger = logger;
            QueueManager = queueManager;
            CorrelationManager = correlationManager;
            MessageProcessors = messageProcessors.ToDictionary(mp => mp.ProcessingStep);

            QueueManager.Register(DequeueMessage, DequeueException, DequeueRetry);
        }

        private ILogger Logger { get; set; }
        private IQueueManager QueueManager { get; set; }
        private ICorrelationManager CorrelationManager { get; set; }
        private IDictionary<MessageProcessorEnum, IMessageProcessor> MessageProcessors { get; set; }

        private void Process(MessageProcessorEnum processingStep, IMessageContext messageContext)
        {
            Logger.LogDebug(MethodBase.GetCurrentMethod(), "{0}: {1}", processingStep, messageContext);
            MessageProcessors[processingStep].ProcessMessage(messageContext);
        }

        /// <summary>
        /// Runs on the queue's thread, so nothing may escape: a failing step sends the context to
        /// the exception queue.
        /// </summary>
        private void DequeueMessage(IMessageContext messageContext)
        {
            try
            {
                if (messageContext.Exception != null)
                {
                    DequeueException(messageContext);
                    return;
                }

                switch (messageContext.ProcessingData.MessageDirection)
                {
                    case MessageDirectionEnum.Received:
                        // A publisher waiting for a reply gets it from whichever subscriber answers.
                        if (messageContext.ProcessingData.IsPublisherRequestResponse)
                        {
                            CorrelationManager.TryStartInboundCorrelation(messageContext);
                        }
                        Process(MessageProcessorEnum.EvaluationManager, messageContext);
                        break;
                    case MessageDirectionEnum.InboundRequest:
                        Process(MessageProcessorEnum.PersistenceSendPort, messageContext);
                        break;
                    case MessageDirectionEnum.OutboundRequest:
                        Process(MessageProcessorEnum.DeliverySendPort, messageContext);
                        break;
                    case MessageDirectionEnum.InboundResponse:
                        // The response ends the delivery: the store completes what it holds of it
                        // (a queue entry) before the publisher hears of the response.
                        messageContext.ProcessingData.MessageDirection = MessageDirectionEnum.End;
                        Process(MessageProcessorEnum.PersistenceSendPort, messageContext);
                        IMessageContext publisherMessageContext;
                        if (messageContext.ProcessingData.IsPublisherRequestResponse
                            && CorrelationManager.TrySatisfyInboundCorrelation(messageContext, out publisherMessageContext))
                        {
                            messageContext = publisherMessageContext;
                        }
                        Process(MessageProcessorEnum.ReceivePort, messageContext);
                        break;
                    case MessageDirectionEnum.End:
                        // The store completes what it holds of the message before the publisher
                        // hears of it.
                        Process(MessageProcessorEnum.PersistenceSendPort, messageContext);
                        Process(MessageProcessorEnum.ReceivePort, messageContext);
                        break;
                    default:
                        Process(MessageProcessorEnum.ReceivePort, messageContext);
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Log(MethodBase.GetCurrentMethod(), ex);
                messageContext.Exception = ex;
                QueueManager.ProcessException(messageContext);
            }
        }

        private void DequeueException(IMessageContext messageContext)
        {
            try
            {
                Process(MessageProcessorEnum.PersistenceSendPort, messageContext);
            }
            catch (Exception ex)
            {
                Logger.Log(MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Counts the failed delivery in the context's DeliveryAttemptCount; while the
        /// subscription allows more attempts, the context is delivered again after its
        /// DeliveryAttemptIntervalSecs, otherwise it goes to the error step. The publisher's own
        /// context is failed instead.
        /// </summary>
        private void DequeueRetry(IMessageContext messageContext)
        {
            try
            {
                var routingHeader = messageContext.RoutingHeaders.FirstOrDefault();
                var subscriptionDetail = routingHeader == null ? null : routingHeader.SubscriptionDetail;

                object value;
                var deliveryAttemptCount = (messageContext.GetProperty(RoutingHeader.DeliveryAttemptCountKey, out value) ? (int)value : 0) + 1;
                messageContext.SetProperty(RoutingHeader.DeliveryAttemptCountKey, deliveryAttemptCount);

                if (subscriptionDetail == null || deliveryAttemptCount >= subscriptionDetail.MaxDeliveryAttemptCount.GetValueOrDefault())
                {
                    Process(MessageProcessorEnum.ErrorManager, messageContext);
                    return;
                }

                // A context still Received (or Discard) is the publisher's own, whose deliveries
                // are contexts of their own: it comes here when its correlation timed out and has
                // nothing to deliver again, so it is failed and the publisher gets the exception.
                var direction = messageContext.ProcessingData.MessageDirection;
                if (direction == MessageDirectionEnum.Received || direction == MessageDirectionEnum.Discard)
                {
                    Logger.LogWarning(MethodBase.GetCurrentMethod(), "Failing the publisher's {0}: {1}", messageContext, messageContext.Exception?.Message);
                    messageContext.Abort();
                    return;
                }

                Logger.LogWarning(MethodBase.GetCurrentMethod(), "Delivery attempt {0} of {1} failed for {2}; retrying in {3} s.",
                    deliveryAttemptCount, subscriptionDetail.MaxDeliveryAttemptCount, messageContext, subscriptionDetail.DeliveryAttemptIntervalSecs);
                Task.Delay(TimeSpan.FromSeconds(subscriptionDetail.DeliveryAttemptIntervalSecs.GetValueOrDefault())).ContinueWith(t =>
                {
                    messageContext.Exception = null;
                    QueueManager.ProcessMessage(messageContext);
                });
            }
            catch (Exception ex)
            {
                Logger.Log(MethodBase.GetCurrentMethod(), ex);
            }
        }
    }
}
