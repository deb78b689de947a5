namespace PririRio.ServiceBus
{
    using System.ServiceModel.Channels;
    using System.Threading.Tasks;
    using System.Transactions;

    /// <summary>
    /// Provides the contract for PririRio message handling.
    /// Identifies callback for consumers/subscribers on the <see cref="ServiceBus" />.
    /// </summary>
    public interface IMessageHandler
    {
        /// <summary>
        /// Gets the subscriber instance identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        string Id { get; }

        /// <summary>
        /// Processes the message asynchronously.
        /// </summary>
        /// <param name="request">The <see cref="Message"/> request.</param>
        /// <param name="transaction">The transaction. May be <c>NULL</c>.</param>
        /// <returns>
        /// The awaitable <see cref="Task" />.
        /// </returns>
        Task ProcessMessageAsync(Message request, Transaction transaction);

        /// <summary>
        /// Processes the request/reply message asynchronously.
        /// </summary>
        /// <param name="request">The <see cref="Message"/> request.</param>
        /// <param name="transaction">The transaction. May be <c>NULL</c>.</param>
        /// <returns>The <see cref="Task{Message}"/>.</returns>
        Task<Message> ProcessRequestAsync(Message request, Transaction transaction);
    }
}
