/*
 * Sends a request over a two-way client and hands back the reply as a task. StartTransportMessage
 * wraps the client's Begin and End request pair with Task.Factory.FromAsync, passing a CallContext
 * that holds the client's contract as the async state. EndProcessRequest reads that state back to
 * finish the call, so the request and its reply share one contract.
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
  public class TransportTwoWay : ITransport, IDisposable
  {
    public TransportTwoWay(ILogger logger, ITwoWay client, MessageVersion messageVersion)
    {
      this.Logger = logger;
      this.Client = client;
      this.MessageVersion = messageVersion;
    }

    private ILogger Logger { get; set; }

    private ITwoWay Client { get; set; }

    public System.ServiceModel.Channels.MessageVersion MessageVersion { get; private set; }

    public Task<Message> StartTransportMessage(Message message, TransactionInfo transactionInfo = null)
    {
      // The cast means this transport only works with a TwoWayClient.
      var callContext = new CallContext<ITwoWay>
      {
        Client = ((TwoWayClient)Client).Contract,
      };

      Logger.LogDebug(MethodBase.GetCurrentMethod(), "Transporting message with action {0}", message.Headers.Action);
            
      Logger.Log(MethodBase.GetCurrentMethod(), LogLevelEnum.Verbose, Transaction.Current);

      // The reply from EndProcessRequest becomes the task result. AttachedToParent makes an
      // enclosing parent task wait until this reply arrives or the call faults.
      var task = Task<Message>.Factory.FromAsync(
        this.Client.BeginProcessRequest, EndProcessRequest, message, callContext, TaskCreationOptions.AttachedToParent);

      return task;
    }

    private Message EndProcessRequest(IAsyncResult asyncResult)
    {
        Logger.Log(MethodBase.GetCurrentMethod(), LogLevelEnum.Verbose, Transaction.Current);
        Message response = null;

        try
        {
            // The async state is the CallContext that StartTransportMessage passed to FromAsync,
            // so the call ends on the same contract that began it.
            var callContext = asyncResult.AsyncState as CallContext<ITwoWay>;
            // Any fault is logged and rethrown so the task faults and the caller sees the original
            // exception.
            response = callContext.Client.EndProcessRequest(asyncResult);
        }
        catch (Exception ex)
        {
            Logger.LogError(MethodBase.GetCurrentMethod(), ex.ToString());
            throw;
        }
      return response;
    }

    /// <summary>
    /// Closes the client, which ends its session with the service.
    /// </summary>
    public void Dispose()
    {
      ((TwoWayClient)Client).Close();
    }
  }
}
