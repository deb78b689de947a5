/*
 * Takes a publisher's message in and gives the answer back later. The first ProcessMessage buffers
 * the message and finds its receive port, either from the message properties or through the
 * receive port evaluators. It then runs the inbound pipeline, wraps the result in a persistent
 * context holding a new TaskCompletionSource, and hands it to the queue manager. The caller gets
 * that task right away. When the context later reaches this class as the receive port step, the
 * second ProcessMessage completes the task. A reader-writer lock keeps lookups from running while
 * a configuration change reinitializes the evaluators.
 */
using System;
using System.Linq;
using System.Reflection;
using System.ServiceModel.Channels;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;
using PririRio.DataContracts;
using PririRio.Logging.Interfaces;
using PririRio.Messages;
using PririRio.Messages.Interfaces;
using PririRio.Routing.Interfaces;
using PririRio.ServiceModel;
using PririRio.Subscription.Interfaces;
using PririRio.Transport.Interfaces;

namespace PririRio.Routing
{
    /// <summary>
    /// Entry and exit of the bus for a publisher: takes a message in, queues it for evaluation
    /// and returns the task that gives the publisher its answer; as the receive port step it
    /// completes that task once the answer is known.
    /// </summary>
    public class ReceivePort : IMessageProcessor, IReceivePort
    {
        /// <summary>
        /// Largest size, in bytes, that the buffered copies made here accept. It is the same figure
        /// MessageFactory uses.
        /// </summary>
        private const int MaxBufferSize = 4194304;

        /// <summary>
        /// Readers are messages looking up their receive port; the writer is a publisher
        /// configuration change reinitializing the receive port evaluators.
        /// </summary>
        private readonly ReaderWriterLockSlim _reInitializationLockObject = new ReaderWriterLockSlim();

        public ReceivePort(ILogger logger,
            IMessageFactory messageFactory,
            IQueueManager queueManager,
            IPipelineManager pipelineManager,
            ISubscriptionConfigurationManager subscriptionConfigurationManager,
            IEvaluator<PublisherConfiguration>[] receivePortEvaluators)
        {
            Logger = logger;
            MessageFactory = messageFactory;
            QueueManager = queueManager;
            PipelineManager = pipelineManager;
            SubscriptionConfigurationManager = subscriptionConfigurationManager;
            ReceivePortEvaluators = receivePortEvaluators;
            // The evaluators are reinitialized on each configuration change raised after
            // construction. The constructor itself does not initialize them.
            subscriptionConfigurationManager.OnSubscriptionConfigurationChanged += subscriptionConfigurationManager_OnSubscriptionConfigurationChanged;
        }

        private ILogger Logger { get; set; }
        private IMessageFactory MessageFactory { get; set; }
        private IQueueManager QueueManager { get; set; }
        private IPipelineManager PipelineManager { get; set; }
        private ISubscriptionConfigurationManager SubscriptionConfigurationManager { get; set; }
        private IEvaluator<PublisherConfiguration>[] ReceivePortEvaluators { get; set; }

        public MessageProcessorEnum ProcessingStep
        {
            get { return MessageProcessorEnum.ReceivePort; }
        }

        private void subscriptionConfigurationManager_OnSubscriptionConfigurationChanged(object sender, SubscriptionConfigurationChangedEventArgs e)
        {
            // The write lock waits until in-flight lookups leave and blocks new ones. No message
            // is then evaluated against a partly reinitialized set of evaluators.
            _reInitializationLockObject.EnterWriteLock();
            try
            {
                foreach (var receivePortEvaluator in ReceivePortEvaluators)
                {
                    receivePortEvaluator.Initialize(e.PublisherConfiguration);
                }
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown. Evaluators after the failing one keep
                // their old state for this change.
                Logger.LogError(MethodBase.GetCurrentMethod(), ex.ToString());
            }
            finally
            {
                // Released in finally: a held write lock would block every later lookup.
                _reInitializationLockObject.ExitWriteLock();
            }
        }

        /// <summary>
        /// A message that came through a publisher's own receive port carries it in its
        /// properties; any other is matched against the receive port filters.
        /// </summary>
        private ReceivePortInfo FindReceivePortInfo(IMessage message)
        {
            object property;
            ReceivePortInfo receivePortInfo;
            // A property that is not a PublisherReceivePortInfo counts as absent.
            var publisherReceivePortInfo = message.Properties.TryGetValue(MessagePropertiesExtensions.PublisherReceivePortInfoPropertyName, out property)
                ? property as PublisherReceivePortInfo
                : null;
            if (publisherReceivePortInfo != null)
            {
                // Looked up by publisher and receive port id in the current publisher
                // configuration. No evaluator runs for such a message.
                SubscriptionConfigurationManager.PublisherConfiguration.TryFindReceivePortInfo(publisherReceivePortInfo.PublisherId, publisherReceivePortInfo.ReceivePortId, out receivePortInfo);
                return receivePortInfo;
            }

            // All evaluators add their matches to this one result.
            var evaluationResult = new EvaluationResult(Logger);
            // The read lock lets many messages evaluate at once, but never during a
            // reinitialization.
            _reInitializationLockObject.EnterReadLock();
            try
            {
                foreach (var receivePortEvaluator in ReceivePortEvaluators)
                {
                    receivePortEvaluator.Evaluate(message, evaluationResult);
                }
            }
            finally
            {
                _reInitializationLockObject.ExitReadLock();
            }
            // The first match wins. For example, if ports A and B both match and A is first in the
            // result, A is used. With no match the result is null, and a null detail goes to the
            // pipelines.
            return evaluationResult.ReceivePortInfos.FirstOrDefault();
        }

        public Task<Message> ProcessMessage(Message message, Transaction transaction, ExchangeTypeEnum exchangeType = ExchangeTypeEnum.OneWay)
        {
            Logger.LogDebug(MethodBase.GetCurrentMethod(), "Action {0}; ExchangeType {1}", message.Headers.Action, exchangeType);

            // Buffered so the evaluators can read the message and a fresh copy can still go to the
            // pipeline.
            var received = new BufferedMessage(message, MaxBufferSize);
            var receivePortInfo = FindReceivePortInfo(received);
            var request = PipelineManager.ProcessInboundRequest(received.Message, receivePortInfo == null ? null : receivePortInfo.Detail);

            var publisherTcs = new TaskCompletionSource<Message>();
            // New ids for each received message. The version comes from the pipeline's output, not
            // from the incoming message.
            var processingData = new ProcessingData(Guid.NewGuid(), Guid.NewGuid(), exchangeType, request.Version);
            // The pipeline's output is buffered again. Routing headers and the evaluation result
            // stay null here, to be filled in by later steps.
            var messageContext = MessageFactory.CreatePersistentMessageContext(processingData,
                new BufferedMessage(request, MaxBufferSize),
                transaction,
                null,
                publisherTcs,
                null,
                receivePortInfo);

            QueueManager.ProcessMessage(messageContext);
            // Returned before any answer exists; the second ProcessMessage completes it.
            return publisherTcs.Task;
        }

        /// <summary>
        /// Answers the publisher: with the response in the publisher's message version when there
        /// is one, with an acknowledgement when the publisher waits for none or its receive port
        /// generates a default response; otherwise the answer is still to come.
        /// </summary>
        public void ProcessMessage(IMessageContext messageContext)
        {
            var publisherTcs = messageContext.PublisherTcs;
            // A missing task, or one already completed (for example by Abort), is left untouched.
            if (publisherTcs == null || publisherTcs.Task.IsCompleted)
            {
                return;
            }

            var receivePortInfo = messageContext.ReceivePortInfo;
            var publisherMessageVersion = messageContext.ProcessingData.PublisherMessageVersion;
            if (messageContext.ResponseMessage != null)
            {
                Logger.LogDebug(MethodBase.GetCurrentMethod(), "Responding to publisher for {0}", messageContext);
                var response = PipelineManager.ProcessOutboundResponse(messageContext.ResponseMessage.Message, receivePortInfo == null ? null : receivePortInfo.Detail);
                // The response goes through the outbound pipeline and is marshalled into the
                // publisher's own message version.
                publisherTcs.TrySetResult(response.MarshalMessage(null, publisherMessageVersion));
            }
            else if (!messageContext.ProcessingData.IsPublisherRequestResponse || (receivePortInfo != null && receivePortInfo.GenerateDefaultResponse))
            {
                publisherTcs.TrySetResult(PririRioAck.CreateMessage(publisherMessageVersion));
            }
        }
    }
}
