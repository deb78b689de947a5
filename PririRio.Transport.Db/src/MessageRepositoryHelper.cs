/*
 * Adapts the pipeline's message, routing header and queue operations to the message repository,
 * filling in configuration defaults and this process's identity. Storing a message creates its
 * record first to obtain an id. It then serializes the message as XML into a
 * WritableChunkingStream, whose callback writes each fragment and tallies count and size; that
 * tally is what CompleteMessage later records. Reading goes the other way through
 * GetMessageFragment, with fragment indexes starting at 0 on both sides.
 */
namespace PririRio.Transport.Db
{
    using System;
    using System.Reflection;
    using System.Threading.Tasks;
    using System.Xml;

    using BufferManager.Interfaces;
    using DataContracts;
    using Logging.Interfaces;
    using MessageRepository.Interfaces;
    using Messages.Interfaces;
    using ServiceModel;

    public class MessageRepositoryHelper : IMessageRepositoryHelper
    {
        public MessageRepositoryHelper(ILogger logger, IMessageRepository messageRepository, IDbTransportConfiguration configuration, IBufferManager bufferManager)
        {
            Logger = logger;
            MessageRepository = messageRepository;
            Configuration = configuration;
            BufferManager = bufferManager;

            // Only a warning: a fragment size larger than the buffer manager's largest buffer is
            // accepted but logged.
            if (BufferManager.Configuration.MaxBufferSize < Configuration.MessageFragmentSize)
            {
                Logger.LogWarning(MethodBase.GetCurrentMethod(), "BufferManager uses {0} for MaxBufferSize; Yet MessageFragmentSize is {1}. Check the configuration settings to make sure settings are optimal.", BufferManager.Configuration.MaxBufferSize, Configuration.MessageFragmentSize);
            }
        }

        private ILogger Logger { get; set; }
        private IMessageRepository MessageRepository { get; set; }
        private IDbTransportConfiguration Configuration { get; set; }
        private IBufferManager BufferManager { get; set; }

        public MessageData StoreMessage(IMessage message, Guid correlationId)
        {
            var receiveAddress = message.Properties.GetReceiveAddress();
            if (null == receiveAddress)
            {
                receiveAddress = string.Empty;
            }
            // The lambda below captures this local, so the fragment count and size it updates are
            // the values returned.
            var messageData = default(MessageData);
            messageData.messageId = MessageRepository.CreateMessage(
                correlationId.ToString(),
                message.GetMessageVersionAsString(),
                message.Action,
                DateTime.UtcNow,
                receiveAddress);

            using (var stream = new WritableChunkingStream(Logger, BufferManager, Configuration.MessageFragmentSize, (buffer, offset, count, index) =>
            {
                MessageRepository.CreateMessageFragment(messageData.messageId, index, buffer, count);
                // Indexes start at 0, so the last index plus one is the fragment count. For
                // example, 10 bytes at fragment size 4 arrive as 4, 4 and 2 bytes at indexes 0 to
                // 2, giving fragmentCount 3 and size 10.
                messageData.fragmentCount = index + 1;
                messageData.size += count;
            }))
            {
                // The writer is disposed before the stream, flushing buffered XML into it; the
                // stream's own disposal then writes the last partial fragment.
                using (var writer = XmlWriter.Create(stream))
                {
                    message.Message.WriteMessage(writer);
                }
            }

            // DbMessageProcessor passes this result to CompleteMessage after enqueuing its
            // entries.
            return messageData;
        }

        public int PollingIntervalMs
        {
            get { return Configuration.PollingIntervalMs; }
        }

        public void CompleteMessage(MessageData messageData)
        {
            MessageRepository.CompleteMessage(
                messageData.messageId,
                messageData.fragmentCount,
                messageData.size);
        }

        public void EnqueueEntry(long messageId, RoutingHeader routingHeader)
        {
            // The stored header carries the entry's attempt limit, so the last failed attempt can
            // be told when the entry comes back.
            routingHeader.SubscriptionDetail.MaxDeliveryAttemptCount = routingHeader.SubscriptionDetail.MaxDeliveryAttemptCount ?? Configuration.DefaultMaxDeliveryAttemptCount;
            // The max attempt count was filled in just above, so its fallback here does not apply.
            // Validity and retry interval fall back to configuration, where the validity default
            // may itself be null.
            MessageRepository.EnqueueEntry(
                messageId,
                routingHeader.GetByteArray(),
                0,
                false,
                routingHeader.ProcessorInfo.MachineName,
                routingHeader.ProcessorInfo.ProcessId,
                routingHeader.ProcessorInfo.AppDomainId,
                routingHeader.SubscriptionDetail.MessageValidityDurationSecs ?? Configuration.DefaultMessageValidityDurationSecs,
                routingHeader.SubscriptionDetail.DeliveryAttemptIntervalSecs ?? Configuration.DefaultDeliveryAttemptIntervalSecs,
                routingHeader.SubscriptionDetail.MaxDeliveryAttemptCount ?? Configuration.DefaultMaxDeliveryAttemptCount,
                routingHeader.ProcessingData.IsResponse);
        }

        public void RollbackEntry(long queueEntryId, Exception exception)
        {
            MessageRepository.RollbackEntry(queueEntryId, exception);
        }

        public void CompleteEntry(long queueEntryId)
        {
            MessageRepository.CompleteEntry(queueEntryId);
        }

        public void CreateErrorMessage(long messageId, byte[] routingHeaderByteArray, int deliveryAttemptCount, Exception exception)
        {
            // Machine, process and app domain come from this process's ProcessorInfo defaults, not
            // from the routing header.
            MessageRepository.CreateErrorMessage(
                messageId,
                routingHeaderByteArray,
                ProcessorInfo.DefaultMachineName,
                ProcessorInfo.DefaultProcessId,
                ProcessorInfo.DefaultAppDomainId,
                deliveryAttemptCount,
                exception);
        }

        public Task<DequeueResult> StartDequeueEntries()
        {
            // Passes PollingBatchSize as the batch size, along with this machine, process, app
            // domain and processor identity.
            return MessageRepository.StartDequeueEnties(
                Configuration.PollingBatchSize,
                ProcessorInfo.DefaultMachineName,
                ProcessorInfo.DefaultProcessId,
                ProcessorInfo.DefaultAppDomainId,
                ProcessorInfo.DefaultProcessorId);
        }

        public byte[] GetMessageFragment(long messageId, int partIndex)
        {
            // partIndex counts from 0, matching the indexes written by StoreMessage.
            return MessageRepository.GetMessageFragment(messageId, partIndex);
        }
    }
}
