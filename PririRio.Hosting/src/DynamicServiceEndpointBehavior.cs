using System;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Dispatcher;

namespace PririRio.Hosting
{
    /// <summary>
    /// This class acts as a simple flag, letting the host know which endpoints will be dynamically created.
    /// </summary>
    public class DynamicServiceEndpointBehavior : IEndpointBehavior
    {
        #region IEndpointBehavior implementation

        /// <summary>
        /// This operation is not used.
        /// </summary>
        /// <param name="endpoint"></param>
        /// <param name="bindingParameters"></param>
        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        /// <summary>
        /// This operation is not used.
        /// </summary>
        /// <param name="endpoint"></param>
        /// <param name="clientRuntime"></param>
        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
        }

        /// <summary>
        /// This operation is not used.
        /// </summary>
        /// <param name="endpoint"></param>
        /// <param name="endpointDispatcher"></param>
        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        /// <summary>
        /// This operation is not used.
        /// </summary>
        /// <param name="endpoint"></param>
        public void Validate(ServiceEndpoint endpoint)
        {
        }
        #endregion
    }

    /// <summary>
    /// Configuration element that lets a config file attach DynamicServiceEndpointBehavior to an
    /// endpoint by name, marking it as one to be built at run time.
    /// </summary>
    public class DynamicServiceEndpointBehaviorExtensionElement : BehaviorExtensionElement
    {
        public DynamicServiceEndpointBehaviorExtensionElement()
        {
            
        }

        /// <summary>
        /// Tells the configuration system which behavior type this element produces.
        /// </summary>
        public override Type BehaviorType
        {
            get 
            {
                return typeof(DynamicServiceEndpointBehavior);
            }
        }

        /// <summary>
        /// Each call yields a fresh marker instance; the marker holds no state, so only its type
        /// matters to ClearStaticEndpoints and ClearDynamicEndpoints.
        /// </summary>
        protected override object CreateBehavior()
        {
            return new DynamicServiceEndpointBehavior();
        }
    }
}
