/*
 * Sends a message through a one-way client on a background task. StartTransportMessage queues
 * TransportMessage, which opens a scope from the given TransactionInfo, logs the action and the
 * transaction, calls the client and then completes the scope. There is no reply, so the task's
 * result is always null.
 */
using System.Reflection;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using System.Transactions;
using PririRio.Logging.Interfaces;
using PririRio.Transport.Interfaces;

namespace PririRio.Transport.Wcf
{
    public class TransportOneWaySync : ITransport
    {
        public TransportOneWaySync(ILogger logger, IOneWaySync client, MessageVersion messageVersion)
        {
            Logger = logger;
            Client = client;
            MessageVersion = messageVersion;
        }

        private ILogger Logger { get; set; }
        private IOneWaySync Client { get; set; }

        #region ITransport Members

        public MessageVersion MessageVersion { get; private set; }

        public Task<Message> StartTransportMessage(Message message, TransactionInfo transactionInfo)
        {
            // Returning null keeps the Task<Message> signature that ITransport requires. An
            // exception from the client faults the returned task rather than throwing here.
            return Task.Factory.StartNew(() => { TransportMessage(message, transactionInfo); return (Message)null; });
        }

        #endregion

        private void TransportMessage(Message message, TransactionInfo transactionInfo)
        {
            using (var scope = transactionInfo.CreateTransactionScope())
            {
                try
                {
                    Logger.LogDebug(MethodBase.GetCurrentMethod(), "Transporting message with action {0}",
                                    message.Headers.Action);
                    Logger.Log(MethodBase.GetCurrentMethod(), LogLevelEnum.Verbose, transactionInfo.Transaction);

                    Client.ProcessMessage(message);
                    // Complete is reached only after the client call returns; on an exception the
                    // scope is disposed without being completed.
                    scope.Complete();
                }
                catch (System.Exception ex)
                {
                    Logger.Log(MethodBase.GetCurrentMethod(), ex);
                    throw;
                }
            }
        }
    }
}
