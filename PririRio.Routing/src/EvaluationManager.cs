/*
 * Evaluates each published message against the subscriber configuration and fans it out into
 * contexts queued for delivery. ProcessMessage runs every evaluator under a reader lock to fill an
 * EvaluationResult and set routing headers on the context. NormalizeSubscriptions then splits
 * those headers into persistent and transient groups and builds new contexts according to the
 * publisher's exchange type, deciding which one carries the publisher's completion source. A
 * subscription-configuration-changed event takes the writer lock and reinitializes every
 * evaluator, so evaluations and reinitialization never overlap. Without subscribers the original
 * context is queued once, either discarded or carrying a RoutingException; otherwise the new
 * contexts are queued, and the original too as Discard when there is no transaction.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using PririRio.Logging.Interfaces;
using PririRio.Configuration.Interfaces;
using PririRio.Messages.Interfaces;
using PririRio.Routing.Interfaces;
using PririRio.Subscription.Interfaces;
using PririRio.DataContracts;
using PririRio.Exceptions;
using PririRio.Utilities;

namespace PririRio.Routing
{
    public class EvaluationManager : IMessageProcessor
    {
		/// <summary>
		/// Evaluations take this lock as readers and can run in parallel; reinitialization takes it
		/// as the writer, so it waits for in-flight evaluations and blocks new ones until it
		/// finishes.
		/// </summary>
		private readonly ReaderWriterLock _reInitializationLockObject = new ReaderWriterLock();

		public EvaluationManager(ILogger logger,
            IMessageFactory messageFactory, 
            IQueueManager queueManager,
            ICorrelationManager correlationManager,
			ISubscriptionConfigurationManager subscriptionConfigurationManager,
            IInternalConfiguration configuration,
            IEvaluator<SubscriberConfiguration>[] subscriptionEvaluators)
        {
            Logger = logger;
            MessageFactory = messageFactory;
            QueueManager = queueManager;
            CorrelationManager = correlationManager;
            SubscriptionEvaluators = subscriptionEvaluators;
			Configuration = configuration;
			// The handler is attached for this instance's lifetime and runs on whatever thread
			// raises the configuration-changed event.
			subscriptionConfigurationManager.OnSubscriptionConfigurationChanged += subscriptionConfigurationManager_OnSubscriptionConfigurationChanged;
        }

        #region Properties

		private ILogger Logger { get; set; }
        private IMessageFactory MessageFactory { get; set; }
        private IQueueManager QueueManager { get; set; }
        private ICorrelationManager CorrelationManager { get; set; }
        private IEvaluator<SubscriberConfiguration>[] SubscriptionEvaluators { get; set; }
		private IInternalConfiguration Configuration { get; set; }

		#endregion

        public MessageProcessorEnum ProcessingStep
        { get { return MessageProcessorEnum.EvaluationManager; }}
        /// <summary>
        /// Order matters: NormalizeSubscriptions reads the RoutingHeaders that
        /// EvaluateSubscriptions has just set.
        /// </summary>
        public void ProcessMessage(IMessageContext                messageContext)
        {
            EvaluateSubscriptions(messageContext);
            NormalizeSubscriptions(messageContext);
        }

        private void EvaluateSubscriptions(IMessageContext messageContext)
        {
            // Evaluate the message
			messageContext.EvaluationResult = new EvaluationResult(Logger);
			// A fresh EvaluationResult is created for every message, and each evaluator adds its
			// matches to it before the delivery infos become routing headers.
			EvaluateSubscriptions(messageContext.RequestMessage, messageContext.EvaluationResult);

            // Create routing headers from subscribers
			messageContext.SetRoutingHeaders(messageContext.EvaluationResult.GetDeliveryInfos());
        }

		private void EvaluateSubscriptions(IMessage messageWrapper, EvaluationResult result)
		{
			try
			{
				// ReaderWriterLock throws ApplicationException when the timeout elapses, so a
				// reinitialization that runs too long makes this message's evaluation fail instead
				// of waiting forever.
				_reInitializationLockObject.AcquireReaderLock(Configuration.ReinitLockTimeoutMs);
				EvaluateSubscriptionsInternal(messageWrapper, result);
			}
			finally
			{
				// After a timed-out acquire the lock is not held, and releasing it anyway would
				// throw, hiding the original exception.
				if (_reInitializationLockObject.IsReaderLockHeld)
				{
					_reInitializationLockObject.ReleaseReaderLock();
				}
			}

		}

		private void EvaluateSubscriptionsInternal(IMessage messageWrapper, EvaluationResult result)
		{
			Logger.LogDebug(MethodBase.GetCurrentMethod(), "Action {0};", messageWrapper.Action);

			// Evaluators run in array order and all write into the same result.
			foreach (var evaluator in SubscriptionEvaluators)
			{
				evaluator.Evaluate(messageWrapper, result);
			}
		}
        
		/// <summary>
		/// Runs reinitialization under the writer lock. An evaluator that throws stops the loop, so
		/// those before it keep the new configuration and those after keep the old. The error is
		/// logged, not rethrown.
		/// </summary>
		private void subscriptionConfigurationManager_OnSubscriptionConfigurationChanged(object sender, SubscriptionConfigurationChangedEventArgs e)
		{
			try
			{
				//firstly, aquire writer lock, this will make sure that all upcoming messages will be blocked when made evaluate call.
				//also it will wait all the messages in process to finish.
				_reInitializationLockObject.AcquireWriterLock(Configuration.ReinitLockTimeoutMs);

				//now time to reintialize evaluators
				Logger.LogDebug(MethodBase.GetCurrentMethod(), "Reinitializing Evaluators.");
				InitializeSubscriptionEvaluators(e.SubscriberConfiguration);
			}
			catch (System.Exception ex)
			{
				// This also catches a writer lock timeout, in which case no evaluator is
				// reinitialized.
				Logger.LogError(MethodBase.GetCurrentMethod(), ex.ToString());
			}
			finally
			{
				if (_reInitializationLockObject.IsWriterLockHeld)
				{
					_reInitializationLockObject.ReleaseWriterLock();
				}
			}
		}

		private void InitializeSubscriptionEvaluators(SubscriberConfiguration sc)
		{
			foreach (var evaluator in SubscriptionEvaluators)
			{
				evaluator.Initialize(sc);
			}
		}

        /// <summary>
        /// Turns the routing headers into per-subscriber contexts. Persistent headers share one
        /// context, each transient header gets its own, and a separate fanout context may carry the
        /// publisher's completion source. Routing depends on PublisherExchangeType.
        /// </summary>
        private void NormalizeSubscriptions(IMessageContext messageContext)
        {
            // See if there are subscribers of this message
            if (messageContext.RoutingHeaders.IsNullOrEmpty())
            {
                // If no subscribers found, see whether we should route it back to the publisher
                var message = string.Format("No Subscriptions for {0}", messageContext);
                // The exception is attached to the context rather than thrown, and the context is
                // queued just as in the discard case.
                if (messageContext.ThrowOnNoSubscriptions)
                {
                    // No response will come, so the correlation started for one ends here.
                    CorrelationManager.TryRemoveInboundCorrelation(messageContext);
                    var routingException = new RoutingException(message);
                    messageContext.Exception = routingException;
                }
                else
                {
                    Logger.LogDebug(MethodBase.GetCurrentMethod(), message);
                    messageContext.ProcessingData.MessageDirection = MessageDirectionEnum.Discard;
                }

                // With no subscribers the original context is queued exactly once and no new
                // contexts are built.
                QueueManager.ProcessMessage(messageContext);

                return;
            }

            var persistentRoutingHeaders = new List<RoutingHeader>();
            var transientRoutingHeaders = new List<RoutingHeader>();
            // Set when any persistent header is request-response; it drives the fanout context in
            // the one-way cases.
            bool hasPersistentTcs = false;
            bool hasTransientTcs = false;
            // Ensures at most one transient context receives the publisher's completion source in
            // the OneWayRequestResponse case.
            bool transientTcsAssigned = false;
            foreach (var routingHeader in messageContext.RoutingHeaders)
            {
                // Persistent header
                if (routingHeader.SubscriptionDetail.Persistent)
                {
                    persistentRoutingHeaders.Add(routingHeader);

                    if (routingHeader.IsRequestResponse)
                    {
                        hasPersistentTcs = true;
                    }
                }
                // Transient header
                else
                {
                    // Missing transient retry settings are filled from configuration: a null
                    // interval takes DefaultTransientDeliveryAttemptIntervalSecs and a null count
                    // takes DefaultTransientMaxDeliveryAttemptCount. Values already set are kept.
                    if (!routingHeader.SubscriptionDetail.DeliveryAttemptIntervalSecs.HasValue)
                    {
                        routingHeader.SubscriptionDetail.DeliveryAttemptIntervalSecs = Configuration.DefaultTransientDeliveryAttemptIntervalSecs;
                    }

                    if (!routingHeader.SubscriptionDetail.MaxDeliveryAttemptCount.HasValue)
                    {
                        routingHeader.SubscriptionDetail.MaxDeliveryAttemptCount = Configuration.DefaultTransientMaxDeliveryAttemptCount;
                    }


                    transientRoutingHeaders.Add(routingHeader);

                    if (routingHeader.IsRequestResponse)
                    {
                        hasTransientTcs = true;
                    }
                }
            }

            // Normalize processingData prior to spinning off new processingData
            var processingData = new ProcessingData(messageContext.ProcessingData);

            // The same processingData, request message and receive port info are passed to every
            // factory call below.
            var requestMessage = messageContext.RequestMessage;

            // Normalize Async exchange
            var processingTcs = messageContext.PublisherTcs;
            // ReSharper disable once InconsistentNaming
            var evalutationResultToSetOnTcsCompletion = messageContext.EvaluationResult;
            var receivePortInfo = messageContext.ReceivePortInfo;
            var transaction = messageContext.Transaction;

            // Chooses between the transacted and untransacted send paths after the switch.
            var hasTransaction = false;
            IMessageContext persistentMessageContextForProcessing = null;
            IMessageContext persistentFanoutSubscribers = null;
            var messageContexts = new List<IMessageContext>();

            // Any other exchange type builds no new contexts and leaves hasTransaction false, so
            // the original context is only marked Discard and queued.
            switch (messageContext.ProcessingData.PublisherExchangeType)
            {
                // Two-way exchanges: the persistent headers get one shared context carrying the
                // publisher's completion source and evaluation result. Each transient header gets
                // its own context without them. The send is transacted only when persistent
                // headers exist.
                case ExchangeTypeEnum.TwoWayRequestResponse:
                case ExchangeTypeEnum.TwoWayAckRequestResponse:
                    // Persistent Subscribers
                    if (persistentRoutingHeaders.Count > 0)
                    {
                        // Example: two persistent headers and one transient header produce one
                        // persistent context holding both headers plus one transient context, all
                        // sent on the transacted path.
                        hasTransaction = true;

                        #region Persistent - Async: TCS only on persistentMessageContextForProcessing

                        // We want to return the results of persistentMessageContextForProcessing though, so pass in TCS
                        persistentMessageContextForProcessing = MessageFactory.CreatePersistentMessageContext(processingData,
                                                                    requestMessage,
                                                                    transaction,
                                                                    persistentRoutingHeaders,
                                                                    processingTcs,
                                                                    evalutationResultToSetOnTcsCompletion,
                                                                    receivePortInfo);
                        persistentMessageContextForProcessing.ProcessingData.MessageDirection = MessageDirectionEnum.InboundRequest;

                        #endregion
                    }

                    #region Transient - Async: NO TCS on any subscriber

                    // Handle Transient subscribers
                    foreach (var routingHeader in transientRoutingHeaders)
                    {
                        var transientMessageContext = MessageFactory.CreateTransientMessageContext(processingData,
                                                                        requestMessage,
                                                                        routingHeader,
                                                                        null,
                                                                        null,
                                                                        receivePortInfo);
                        transientMessageContext.ProcessingData.MessageDirection = MessageDirectionEnum.OutboundRequest;
                        messageContexts.Add(transientMessageContext);
                    }

                    #endregion

                    break;

                // TwoWayAck and OneWay never set hasTransaction, so the original context is always
                // discarded alongside the new ones, and no context gets the completion source.
                case ExchangeTypeEnum.TwoWayAck:
                case ExchangeTypeEnum.OneWay:
                    #region Persistent - Sync or Async

                    // When any persistent header is request-response, an extra fanout context is
                    // built with no routing headers and no completion source but with the
                    // evaluation result.
                    if (hasPersistentTcs)
                    {
                        persistentFanoutSubscribers = MessageFactory.CreatePersistentMessageContext(processingData,
                                                                        requestMessage,
                                                                        transaction,
                                                                        null,
                                                                        null,
                                                                        evalutationResultToSetOnTcsCompletion,
                                                                        receivePortInfo);
                        persistentFanoutSubscribers.ProcessingData.MessageDirection = MessageDirectionEnum.InboundRequest;
                    }
                    // Persistent
                    if (persistentRoutingHeaders.Count > 0)
                    {
                        persistentMessageContextForProcessing = MessageFactory.CreatePersistentMessageContext(processingData,
                                                                        requestMessage,
                                                                        transaction,
                                                                        persistentRoutingHeaders,
                                                                        null,
                                                                        null,
                                                                        receivePortInfo);
                        persistentMessageContextForProcessing.ProcessingData.MessageDirection = MessageDirectionEnum.InboundRequest;
                    }
                    // Handle Transient subscribers
                    foreach (var routingHeader in transientRoutingHeaders)
                    {
                        var transientMessageContext = MessageFactory.CreateTransientMessageContext(processingData,
                                                                        requestMessage,
                                                                        routingHeader,
                                                                        null,
                                                                        null,
                                                                        receivePortInfo);
                        transientMessageContext.ProcessingData.MessageDirection = MessageDirectionEnum.OutboundRequest;
                        messageContexts.Add(transientMessageContext);
                    }
                    #endregion
                    break;

                // Transacted whenever any header, persistent or transient, is request-response.
                case ExchangeTypeEnum.OneWayRequestResponse:
                    if (hasPersistentTcs || hasTransientTcs)
                    {
                        hasTransaction = true;
                    }

                    // A persistent request-response header gives the completion source to the
                    // fanout context, which keeps every transient context from receiving it.
                    if (hasPersistentTcs)
                    {
                        #region Persistent - Transaction and TCS on persistentFanoutSubscribers

                        persistentFanoutSubscribers = MessageFactory.CreatePersistentMessageContext(processingData,
                                                                        requestMessage,
                                                                        transaction,
                                                                        null, // Only want fanout subscribers
                                                                        processingTcs,
                                                                        evalutationResultToSetOnTcsCompletion,
                                                                        receivePortInfo);
                        persistentFanoutSubscribers.ProcessingData.MessageDirection = MessageDirectionEnum.InboundRequest;

                        #endregion
                    }

                    if (persistentRoutingHeaders.Count > 0)
                    {
                        #region Persistent - Transaction only on persistentMessageContextForProcessing

                        persistentMessageContextForProcessing = MessageFactory.CreatePersistentMessageContext(processingData,
                                                                        requestMessage,
                                                                        transaction,
                                                                        persistentRoutingHeaders,
                                                                        null,
                                                                        null,
                                                                        receivePortInfo);
                        persistentMessageContextForProcessing.ProcessingData.MessageDirection = MessageDirectionEnum.InboundRequest;

                        #endregion
                    }
                    foreach (var routingHeader in transientRoutingHeaders)
                    {
						
                        #region Transient - TCS only if not already set on persistentFanoutSubscribers

                        // TcsCompletion is already set on persistentFanoutSubscribers when a persistent subscriber is request-response, so we don't want to set it here as well
                        var tcs = !hasPersistentTcs && routingHeader.IsRequestResponse && !transientTcsAssigned ? processingTcs : null;
                        transientTcsAssigned |= tcs != null;
                        // Only one context may complete the publisher's completion source: the
                        // persistent fanout context when present, otherwise the first
                        // request-response transient context gets it.
                        var evaluationResult = tcs != null ? evalutationResultToSetOnTcsCompletion : null;

                        var transientMessageContext = MessageFactory.CreateTransientMessageContext(processingData,
                                                                    requestMessage,
                                                                    routingHeader,
                                                                    tcs,
                                                                    evaluationResult,
                                                                    receivePortInfo);
                        transientMessageContext.ProcessingData.MessageDirection = MessageDirectionEnum.OutboundRequest;
                        messageContexts.Add(transientMessageContext);

                        #endregion
                    }
                    break;
            }

            // Untransacted: the original context is marked Discard and queued first, then the
            // fanout, persistent and transient contexts in that order.
            if (!hasTransaction)
            {
                #region Async Sends

                messageContext.ProcessingData.MessageDirection = MessageDirectionEnum.Discard;
                QueueManager.ProcessMessage(messageContext);

                if (persistentFanoutSubscribers != null)
                {
                    QueueManager.ProcessMessage(persistentFanoutSubscribers);
                }

                if (persistentMessageContextForProcessing != null)
                {
                    QueueManager.ProcessMessage(persistentMessageContextForProcessing);
                }

                foreach (var mcxt in messageContexts)
                {
                    QueueManager.ProcessMessage(mcxt);
                }

                #endregion
            }
            else
            {
                #region Transacted Sends

                // Transacted: the original context is not queued again; only the new contexts go
                // out, in the same order as the untransacted path.
                if (persistentFanoutSubscribers != null)
                {
                    QueueManager.ProcessMessage(persistentFanoutSubscribers);
                }

                if (persistentMessageContextForProcessing != null)
                {
                    QueueManager.ProcessMessage(persistentMessageContextForProcessing);
                }

                foreach (var mcxt in messageContexts)
                {
                    QueueManager.ProcessMessage(mcxt);
                }

                #endregion
            }
            
        }
    }
}
