/*
 * Exposes the request-reply channel as an ITwoWay client, forwarding the Begin/End pair unchanged
 * to the base class's Contract so EndProcessRequest returns the reply Message.
 */
using System;
using System.ServiceModel.Channels;
using System.ServiceModel;
using PririRio.Transport.Interfaces;
using PririRio.ServiceModel;

namespace PririRio.Transport.Wcf
{
  public class TwoWayClient : ClientBaseEx<ITwoWay>, ITwoWay
  {
    public TwoWayClient(ClientBaseArgs args)
      : base(args)
    {
    }

    public IAsyncResult BeginProcessRequest(Message message, AsyncCallback callback, object state)
    {
      return Contract.BeginProcessRequest(message, callback, state);
    }

    public Message EndProcessRequest(IAsyncResult result)
    {
      return Contract.EndProcessRequest(result);
    }
  }
}
