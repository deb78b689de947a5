/*
 * Stamps the receive-port identity held by this inspector onto the message properties of each
 * request its endpoint dispatches, before the service operation sees it.
 */
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using PririRio.DataContracts;
using PririRio.ServiceModel;
using System.ServiceModel;

namespace PririRio.Hosting
{
    public class ReceivePortAddingMessageInspector : IDispatchMessageInspector
    {
        #region Properties

        public PublisherReceivePortInfo PublisherReceivePortInfo { get; private set; }

        #endregion

        #region Constructors

        public ReceivePortAddingMessageInspector(PublisherReceivePortInfo publisherReceivePortInfo)
        {
            PublisherReceivePortInfo = publisherReceivePortInfo;
        }

        #endregion

        #region IDispatchMessageInspector implementation

        /// <summary>
        /// Runs once per incoming message, and every message gets the same PublisherReceivePortInfo
        /// instance; returning null gives BeforeSendReply no correlation state, and it has nothing
        /// to do.
        /// </summary>
        public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
        {
            request.Properties.SetPublisherReceivePortInfo(PublisherReceivePortInfo);
            return null;
        }

        public void BeforeSendReply(ref Message reply, object correlationState)
        {
        }

        #endregion
    }
}
