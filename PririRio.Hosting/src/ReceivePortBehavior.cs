/*
 * Endpoint behavior that attaches a ReceivePortAddingMessageInspector carrying this behavior's
 * PublisherReceivePortInfo when its endpoint's dispatcher is built; only the service side is
 * affected.
 */
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using PririRio.DataContracts;

namespace PririRio.Hosting
{
    public class ReceivePortBehavior : IEndpointBehavior
    {
        #region Properties

        public PublisherReceivePortInfo PublisherReceivePortInfo { get; private set; }

        #endregion

        #region Constructors

        public ReceivePortBehavior(PublisherReceivePortInfo publisherReceivePortInfo)
        {
            PublisherReceivePortInfo = publisherReceivePortInfo;
        }

        #endregion

        #region IEndpointBehavior implementation

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        /// <summary>
        /// No client-side work, so adding this behavior to a client endpoint changes nothing.
        /// </summary>
        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
        }

        /// <summary>
        /// One inspector per endpoint dispatcher is appended to the existing list, so inspectors
        /// already registered stay in place and run alongside it.
        /// </summary>
        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            var receivePortAddingMessageInspector = new ReceivePortAddingMessageInspector(PublisherReceivePortInfo);
            endpointDispatcher.DispatchRuntime.MessageInspectors.Add(receivePortAddingMessageInspector);
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }

        #endregion
    }
}
