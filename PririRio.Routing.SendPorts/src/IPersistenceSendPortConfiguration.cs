/*
 * Supplies the store endpoints that persistence sending selects by message direction.
 */
using PririRio.DataContracts;

namespace PririRio.Routing.SendPorts
{
	public interface IPersistenceSendPortConfiguration
	{
		EndpointInfo RequestEndpoint { get; set; }
		EndpointInfo ReplyEndpoint { get; set; }
	}
}
