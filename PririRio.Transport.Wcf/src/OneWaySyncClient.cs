/*
 * Client-side WCF proxy for the one-way contract: ProcessMessage hands each message to the base
 * class's Contract and expects no reply message back.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using PririRio.ServiceModel;
using PririRio.Transport.Interfaces;

namespace PririRio.Transport.Wcf
{
    public class OneWaySyncClient : ClientBaseEx<IOneWaySync>, IOneWaySync
    {
        public OneWaySyncClient(ClientBaseArgs args)
            : base(args)
        {
        }

        #region IOneWaySync Members

        public void ProcessMessage(Message message)
        {
            Contract.ProcessMessage(message);
        }

        #endregion
    }
}
