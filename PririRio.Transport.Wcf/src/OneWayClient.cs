/*
 * Exposes the one-way channel as an IOneWay client. The Begin/End pair passes straight to the base
 * class's Contract, so TransportOneWay can drive it with the asynchronous Begin/End pattern.
 */
using System;
using PririRio.Transport.Interfaces;
using System.ServiceModel;
using System.ServiceModel.Channels;
using PririRio.ServiceModel;

namespace PririRio.Transport.Wcf
{
  public class OneWayClient : ClientBaseEx<IOneWay>, IOneWay
  {
    public OneWayClient(ClientBaseArgs args)
      : base(args)
    {
    }


    public IAsyncResult BeginProcessMessage(System.ServiceModel.Channels.Message message, AsyncCallback callback, object state)
    {
      return Contract.BeginProcessMessage(message, callback, state);
    }

    public void EndProcessMessage(IAsyncResult result)
    {
      Contract.EndProcessMessage(result);
    }
  }
}
