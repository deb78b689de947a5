/*
 * Takes both endpoints from the persistence section of the shared service bus configuration, read
 * once when the object is built. Later changes to that configuration are not picked up unless the
 * properties are reassigned.
 */
using PririRio.Configuration;
using PririRio.DataContracts;

namespace PririRio.Routing.SendPorts
{
    public class StaticSendPortPersistenceConfiguration : IStaticSendPortConfiguration
    {
        public StaticSendPortPersistenceConfiguration()
        {
            RequestEndpoint = ServiceBusConfigurationSection.Instance.PersistenceConfiguration.RequestEndpoint.CreateEndpointInfo();
            ReplyEndpoint = ServiceBusConfigurationSection.Instance.PersistenceConfiguration.ResponseEndpoint.CreateEndpointInfo();
        }

        public EndpointInfo RequestEndpoint { get; set; }

        public EndpointInfo ReplyEndpoint { get; set; }
    }
}
