using System.Collections.Generic;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

namespace PririRio.ServiceModel
{
    /// <summary>
    /// What a <see cref="ClientBaseEx{T}"/> is built from: a configured client endpoint name or a
    /// binding, the remote address, and the endpoint behaviors to add.
    /// </summary>
    public class ClientBaseArgs
    {
        public ClientBaseArgs(string endpointConfigurationName, string remoteAddress)
        {
            EndpointConfigurationName = endpointConfigurationName;
            RemoteAddress = remoteAddress;
            EndpointBehaviors = new List<IEndpointBehavior>();
        }

        public ClientBaseArgs(Binding binding, string remoteAddress)
            : this((string)null, remoteAddress)
        {
            Binding = binding;
        }

        public string EndpointConfigurationName { get; private set; }

        public Binding Binding { get; private set; }

        public string RemoteAddress { get; private set; }

        public IList<IEndpointBehavior> EndpointBehaviors { get; private set; }

        public void AppendEndpointBehavior(IEndpointBehavior behavior)
        {
            EndpointBehaviors.Add(behavior);
        }
    }
}
