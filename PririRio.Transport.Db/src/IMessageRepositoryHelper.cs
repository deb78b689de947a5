namespace PririRio.Transport.Db
{
    using System;
    using System.Threading.Tasks;
    using PririRio.DataContracts;
    using PririRio.MessageRepository.Interfaces;
    using PririRio.Messages.Interfaces;

    /// <summary>
    /// The message repository helper.
    /// </summary>
    public interface IMessageRepositoryHelper
    {
        /// <summary>
        /// Gets the value of the transport's PollingIntervalMs setting.
        /// </summary>
        int PollingIntervalMs { get; }

        /// <summary>
        /// Stores the message based on the specified <paramref name="message" />.
        /// </summary>
        /// <param name="message">The message to be stored in the repository.</param>
        /// <param name="correlationId">The correlationId.</param>
        /// <returns>The stored message data.</returns>
        MessageData StoreMessage(IMessage message, Guid correlationId);

        /// <summary>
        /// Marks a single message as being completed in the repository.
        /// </summary>
        /// <param name="md">The message data.</param>
        void CompleteMessage(MessageData md);

        /// <summary>
        /// Enqueues a single entry in the repository.
        /// </summary>
        /// <param name="messageId">The entry id.</param>
        /// <param name="routingHeader">The routing header.</param>
        void EnqueueEntry(long messageId, RoutingHeader routingHeader);

        /// <summary>
        /// Rolls backs a specific entry in the repository.
        /// </summary>
        /// <param name="queueEntryId">The id of the item in the queue to update.</param>
        /// <param name="exception">The exception on why the rollback is being executed.</param>
        void RollbackEntry(long queueEntryId, Exception exception);

        /// <summary>
        /// Completes a specific entry in the repository.
        /// </summary>
        /// <param name="queueEntryId">The id of the item in the queue to complete.</param>
        void CompleteEntry(long queueEntryId);

        /// <summary>
        /// Creates the error message.
        /// </summary>
        /// <param name="messageId">Id of the message.</param>
        /// <param name="routingHeaderByteArray">The routing header byte array.</param>
        /// <param name="deliveryAttemptCount">The delivery attempt count.</param>
        /// <param name="exception">The exception.</param>
        void CreateErrorMessage(long messageId, byte[] routingHeaderByteArray, int deliveryAttemptCount, Exception exception);

        /// <summary>
        /// Starts a new dequeue operation.
        /// </summary>
        Task<DequeueResult> StartDequeueEntries();

        /// <summary>
        /// Gets the message fragment.
        /// </summary>
        /// <param name="messageId">The message Id.</param>
        /// <param name="chunkIndex">The chunk index.</param>
        /// <returns>A byte[] array.</returns>
        byte[] GetMessageFragment(long messageId, int chunkIndex);
    }
}
