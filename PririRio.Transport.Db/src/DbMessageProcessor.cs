namespace PririRio.Transport.Db
{
    using System.Linq;
    using System.Reflection;
    using System.Transactions;

    using Messages.Interfaces;
    using DataContracts;
    using Logging.Interfaces;
    using PerformanceCounters.Interfaces;
    using Routing.Interfaces;

    /// <summary>
    /// Persistence step: stores a message (request or response) with one queue entry per routing
    /// header, and completes or rolls back queue entries for dequeued messages.
    /// </summary>
    public class DbMessageProcessor : IMessageProcessor
    {
        private const string OperationCounterName = "PersistMessage";

        public DbMessageProcessor(
            ILogger logger,
            IPerformanceCounterFactory performanceCounterFactory,
            IMessageFactory messageFactory,
            IQueueManager queueManager,
            IMessageRepositoryHelper messageRepositoryHelper)
        {
            Logger = logger;
            PerformanceCounterFactory = performanceCounterFactory;
            MessageFactory = messageFactory;
            QueueManager = queueManager;
            MessageRepositoryHelper = messageRepositoryHelper;
        }

        private ILogger Logger { get; set; }
        private IPerformanceCounterFactory PerformanceCounterFactory { get; set; }
        private IMessageFactory MessageFactory { get; set; }
        private IQueueManager QueueManager { get; set; }
        private IMessageRepositoryHelper MessageRepositoryHelper { get; set; }

        public MessageProcessorEnum ProcessingStep
        {
            get { return MessageProcessorEnum.PersistenceSendPort; }
        }

        public void ProcessMessage(IMessageContext messageContext)
        {
            Logger.LogDebug(MethodBase.GetCurrentMethod(), "{0}", messageContext);

            // first check for various failure conditions to see if we need to restore our TxnScope
            long? queueEntryId = null;
            object tmpQueueEntryId = null;
            // The queue entry id is set only on contexts rebuilt from the queue by
            // DbMessagePublisher, so its absence marks a fresh request.
            if (messageContext.GetProperty(DbMessagePublisher.QueueEntryIdKey, out tmpQueueEntryId))
            {
                queueEntryId = (long)tmpQueueEntryId;
            }

            // On failure a dequeued entry is rolled back with the exception; a fresh request has
            // no entry, so there is nothing to roll back.
            if (null != messageContext.Exception)
            {
                messageContext.Abort();

                // are we recovering a message (only if (queueEntryId))
                if (queueEntryId.HasValue)
                {
                    MessageRepositoryHelper.RollbackEntry(queueEntryId.Value, messageContext.Exception);

                    // Dequeue does not pick an entry whose attempts are used up: after the last
                    // one the context takes the retry path of in-memory deliveries, which hands it
                    // to the error step.
                    object deliveryAttemptCount;
                    if (messageContext.GetProperty(RoutingHeader.DeliveryAttemptCountKey, out deliveryAttemptCount)
                        && (int)deliveryAttemptCount + 1 >= messageContext.RoutingHeaders.First().SubscriptionDetail.MaxDeliveryAttemptCount)
                    {
                        QueueManager.ProcessRetry(messageContext);
                    }
                }

                return;
            }

            // A message at End (stored by this step or delivered) finishes here: its queue
            // entry, if it came from the queue, is marked complete in a transaction and nothing
            // is stored again.
            if (MessageDirectionEnum.End == messageContext.ProcessingData.MessageDirection)
            {
                if (queueEntryId.HasValue)
                {
                    using (var txnScope = messageContext.CreateTransactionScope(TransactionScopeOption.Required))
                    {
                        MessageRepositoryHelper.CompleteEntry(queueEntryId.Value);
                        txnScope.Complete();
                    }
                }

                return;
            }

            // any other direction (a request or a response) is stored and passed on at End

            var operationCounter = PerformanceCounterFactory.CreateOperationCounter(OperationCounterName);
            operationCounter.Start();
            try
            {
                // store messageData

                var messageData = MessageRepositoryHelper.StoreMessage(messageContext.Message, messageContext.ProcessingData.CorrelationId);

                // for each subscribing endpoint store a queueEntry
                foreach (var routingHeader in messageContext.RoutingHeaders)
                {
                    MessageRepositoryHelper.EnqueueEntry(messageData.messageId, routingHeader);
                }

                // Completing the message record last, inside one transaction with the entry
                // completion, keeps the two updates together.
                using (var txnScope = messageContext.CreateTransactionScope(TransactionScopeOption.Required))
                {
                    //   1) complete messageData record
                    //   2) complete the queueEntry reservation ID (only when this is a response)
                    MessageRepositoryHelper.CompleteMessage(messageData);
                    
                    if (messageContext.ProcessingData.IsResponse && queueEntryId.HasValue)
                    {
                        MessageRepositoryHelper.CompleteEntry(queueEntryId.Value);
                    }

                    txnScope.Complete();
                }

                // The direction is set to End before handing back to the queue manager, so the next
                // pass through this step takes the End branch above.
                messageContext.ProcessingData.MessageDirection = MessageDirectionEnum.End;
                QueueManager.ProcessMessage(messageContext);
            }
            catch
            {
                operationCounter.Abort();
                throw;
            }
            finally
            {
                operationCounter.Complete();
            }
        }
    }
}
