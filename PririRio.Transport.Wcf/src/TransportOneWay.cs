/*
 * Sends one-way messages through a OneWayClient as a Task. StartTransportMessage wraps the
 * client's Begin/End pair with Task.Factory.FromAsync. It passes a CallContext holding the channel
 * contract as async state, so EndProcessMessage finishes the call on that same object. The task's
 * result is always null because one-way calls carry no reply. Dispose closes the client.
 */
using System;
using System.Reflection;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using PririRio.Logging.Interfaces;
using System.Transactions;
using PririRio.Transport.Interfaces;

namespace PririRio.Transport.Wcf
{
  public class TransportOneWay : ITransport, IDisposable
  {
    public TransportOneWay(ILogger logger, IOneWay client, MessageVersion messageVersion)
    {
      this.Logger = logger;
      this.Client = client;
      this.MessageVersion = messageVersion;
    }

    #region ITransport Members

    private ILogger Logger { get; set; }

    private IOneWay Client { get; set; }

    public System.ServiceModel.Channels.MessageVersion MessageVersion { get; private set; }

    public Task<Message> StartTransportMessage(Message message, TransactionInfo transactionInfo = null)
    {
      // The cast requires the injected IOneWay to be a OneWayClient; any other implementation
      // makes this throw InvalidCastException.
      var callContext = new CallContext<IOneWay>
      {
        Client = ((OneWayClient)Client).Contract,
      };

      Logger.LogDebug(MethodBase.GetCurrentMethod(), "Transporting message with action {0}", message.Headers.Action);
      Logger.Log(MethodBase.GetCurrentMethod(), LogLevelEnum.Verbose, Transaction.Current);

      // AttachedToParent makes an enclosing parent task, if this runs inside one, wait for this
      // send to complete.
      var task = Task<Message>.Factory.FromAsync(
        this.Client.BeginProcessMessage, EndProcessMessage, message, callContext, TaskCreationOptions.AttachedToParent);

      return task;
    }

    private Message EndProcessMessage(IAsyncResult asyncResult)
    {
      Logger.Log(MethodBase.GetCurrentMethod(), LogLevelEnum.Verbose, Transaction.Current);
      var callContext = asyncResult.AsyncState as CallContext<IOneWay>;

      callContext.Client.EndProcessMessage(asyncResult);

      return null;
    }

    #endregion

    /// <summary>
    /// Closes the client, which ends its session with the service.
    /// </summary>
    public void Dispose()
    {
      ((OneWayClient)Client).Close();
    }
  }
}
