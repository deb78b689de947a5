#region Using Directives

using System.Threading.Tasks;
using System.ServiceModel.Channels;


#endregion

namespace PririRio.Transport.Interfaces
{
    /// <summary>
    /// Defines one half of an outbound transport.
    /// </summary>
    public interface ITransport
    {
        /// <summary>
        /// Gets the MessageVersion that the transport uses to send and receive messages.
        /// </summary>
        MessageVersion MessageVersion { get; }

        /// <summary>
        /// Starts transporting a message in the background.
        /// </summary>
        /// <param name="message">Message to send.</param>
        /// <param name="transactionInfo">Transaction options to use during transport.</param>
        /// <returns>A task that represents the asynchronous transport job and gives the reply, if any.</returns>
        Task<Message> StartTransportMessage(
            Message message,
            TransactionInfo transactionInfo = null);
    }
}
