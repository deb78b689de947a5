/*
 * Reads the request and response endpoint settings from the service bus configuration section
 * once, at construction; the response setting becomes ReplyEndpoint.
 */
using PririRio.DataContracts;
using PririRio.Configuration;

namespace PririRio.Routing.SendPorts
{
	public class PersistenceSendPortConfiguration : IPersistenceSendPortConfiguration
	{
		public PersistenceSendPortConfiguration()
		{
			RequestEndpoint = ServiceBusConfigurationSection.Instance.PersistenceConfiguration
				                            	.RequestEndpoint.CreateEndpointInfo();
			ReplyEndpoint = ServiceBusConfigurationSection.Instance.PersistenceConfiguration
				                            	.ResponseEndpoint.CreateEndpointInfo();
		}

		/// <summary>
		/// The setters let these values be replaced after construction.
		/// </summary>
		public EndpointInfo RequestEndpoint { get; set; }

		public EndpointInfo ReplyEndpoint { get; set; }
	}
}
