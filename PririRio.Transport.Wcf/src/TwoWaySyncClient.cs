/*
 * Client-side WCF proxy for the request-reply contract: ProcessRequest passes the message to the
 * base class's Contract and returns the reply it gives back.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using PririRio.ServiceModel;
using PririRio.Transport.Interfaces;

namespace PririRio.Transport.Wcf
{
    public class TwoWaySyncClient : ClientBaseEx<ITwoWaySync>, ITwoWaySync
    {
        public TwoWaySyncClient(ClientBaseArgs args)
            : base(args)
        {
        }

        #region ITwoWaySync Members

        public Message ProcessRequest(Message message)
        {
            return Contract.ProcessRequest(message);
        }

        #endregion
    }
}
