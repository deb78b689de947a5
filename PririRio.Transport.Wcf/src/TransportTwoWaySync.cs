/*
 * Sends a request through a two-way client on a background task and yields the reply.
 * TransportMessage opens a scope from the given TransactionInfo, logs the action at debug level
 * and the transaction at verbose level, and calls ProcessRequest. It then completes the scope and
 * returns the reply, which the task carries as its result.
 */
using System.Reflection;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using System.Transactions;
using PririRio.Logging.Interfaces;
using PririRio.Transport.Interfaces;

namespace PririRio.Transport.Wcf
{
    public class TransportTwoWaySync : ITransport
    {
        public TransportTwoWaySync(ILogger logger, ITwoWaySync client, MessageVersion messageVersion)
        {
            Logger = logger;
            Client = client;
            MessageVersion = messageVersion;
        }

        private ILogger Logger { get; set; }
        private ITwoWaySync Client { get; set; }

        #region ITransport Members

        public MessageVersion MessageVersion { get; private set; }

        public Task<Message> StartTransportMessage(Message message, TransactionInfo transactionInfo)
        {
            // Runs on a background task; the returned task carries the reply message.
            return Task.Factory.StartNew(() => TransportMessage(message, transactionInfo));
        }

        #endregion

        private Message TransportMessage(Message message, TransactionInfo transactionInfo)
        {
            using (var scope = transactionInfo.CreateTransactionScope())
            {
                try
                {
                    Logger.LogDebug(MethodBase.GetCurrentMethod(), "Transporting message with action {0}",
                                    message.Headers.Action);
                    Logger.Log(MethodBase.GetCurrentMethod(), LogLevelEnum.Verbose, transactionInfo.Transaction);

                    var returnMessage = Client.ProcessRequest(message);
                    // The scope is marked complete only after a reply has come back; the using
                    // block then disposes it as the method returns.
                    scope.Complete();
                    return returnMessage;
                }
                catch (System.Exception ex)
                {
                    Logger.Log(MethodBase.GetCurrentMethod(), ex);
                    // A plain throw keeps the original stack trace after logging, and the
                    // exception then faults the task returned by StartTransportMessage.
                    throw;
                }
            }
        }
    }
}
